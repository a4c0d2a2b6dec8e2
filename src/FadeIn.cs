/*
 * Draws a full-screen texture from OnGUI and changes its alpha each frame. While IsFadeIn is set,
 * alpha rises from 0 to 1 over FadeInTime. It then falls from 1 to 0 over Duration, after which
 * Done is set and, with AutoDestroy, the component removes itself. StartFadeIn and StartFadeOut
 * reset the timing fields that OnGUI reads.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
	public Texture BackGround;
	public Color BaseColor = Color.black;
	
	public bool AutoDestroy = true;
	public bool IsFadeIn = true; 
	public bool Done;
	
	public bool IsAutoStart;
	public float FadeInTime = 0.5f;
	public float Duration = 2f;   
	
	float EndTime;
	float StartTime;
	
	public static FadeIn Instance;

	void Awake()
	{
		// Only the newest FadeIn stays registered; Destroy on the older one removes that
		// component, not its GameObject.
		if (Instance != null)
			Destroy (Instance);
		Instance = this;
	}
	private void Start()
	{
		if (BackGround == null)
		{
			BackGround = Texture2D.whiteTexture;
		}
		else
		{
			// A supplied texture is drawn untinted, while the default white texture takes
			// BaseColor.
			BaseColor = Color.white;
		}
		
		if (IsAutoStart)
		{
			StartFadeOut(Duration);
		}
	}
	
	void OnGUI()
	{
		if (Done)
		{
			if (AutoDestroy)
				Destroy(this);
			
			return;
		}
		
		float alpha = 0f;
		
		if (IsFadeIn)
		{
			alpha = (Time.time - StartTime) / FadeInTime;
			if (alpha >= 1)
			{
				alpha = 1;
				IsFadeIn = false;
				EndTime = Time.time + Duration;
			}
		}
		else
		{
			// Example: Duration 2 with EndTime 1.5 s away gives alpha 0.75.
			alpha = (EndTime - Time.time) / Duration;
			if (alpha <= 0)
			{
				alpha = 0;
				Done = true;
			}
		}
		
		GUI.color = new Color(BaseColor.r, BaseColor.g, BaseColor.b, alpha);
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width,Screen.height), BackGround);
	}

	public void StartFadeIn(float duration)
	{
		IsFadeIn = true;
		StartTime = Time.time;
		Duration = duration;
		Done = false;
	}
	
	public void StartFadeOut(float duration)
	{
		IsFadeIn = false;
		Duration = duration;
		EndTime = Time.time + Duration;
		Done = false;
	}

	void OnDestroy(){

	}
}
