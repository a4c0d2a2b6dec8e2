/*
 * Living-room UI hub. Awake registers the static instance and finds the common panel, which
 * HideCommon and ShowCommon toggle. Animation clicks go to playerSet, and rate-panel calls pass to
 * UIOutDoor's instance.
 */
using UnityEngine;

public class UILivingRoom : MonoBehaviour
{
	public static UILivingRoom instance;
	
	public PlayerAniController playerSet;
	
	public Transform CommonPanel;
	
	private void Awake()
	{
		instance = this;
		if(CommonPanel == null)
		{
			CommonPanel = transform.Find("Panel_Common");
		}
	}
	
	public void HideCommon()
	{
		if(CommonPanel!=null)
		{
			CommonPanel.gameObject.SetActive(false);
		}
	}
	
	public void ShowCommon()
	{
		if(CommonPanel!=null)
		{
			CommonPanel.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Undoes any pause left behind, since UIOutDoor's panels set timeScale to 0.
	/// </summary>
	void OnEnable()
	{
		Time.timeScale = 1;
	}
	
	public void ClickPlayerAni(string name)
	{
		playerSet.ClickAniButton(name);
	}
	
	public void ShowRatePanel()
	{
		UIOutDoor.instance.ShowRatePanel();
	}
	
	public void CloseRatePanel()
	{
		UIOutDoor.instance.CloseRatePanel();
	}
}
