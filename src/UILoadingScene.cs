using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Control Loading Scene UI
/// </summary>
public class UILoadingScene : MonoBehaviour
{
	/**********************************
	*
	* UI Overlay GameObjects
	*
	**********************************/
	[Header("GameObjects")]
	public Image LoadingProgressBar;			// Loading Scene Progress Bar

    protected AsyncOperation _asyncOperation;


	/**********************************
	*
	* Time
	*
	**********************************/
	[Header("Time")]
	public float ProgressBarSpeed = 2.0f;		// Progress Bar Speed
	
	private float _fillTarget;
	
	/**********************************
	*
	* Scene To Load with Setting the Default
	*
	**********************************/
	public string _sceneToLoad = "WalkScene";		// Select next scene will be loaded

	protected virtual void Start ()
	{
		// Reset Progress Bar in each scene loading
		LoadingProgressBar.fillAmount = 0.0f;

		if(_sceneToLoad != string.Empty)
		{
			StartCoroutine(LoadAsynchronously());
		}
	}
	
	protected virtual void Update()
	{
		LoadingProgressBar.fillAmount = Approach(LoadingProgressBar.fillAmount, _fillTarget, Time.deltaTime * ProgressBarSpeed);
	}
	
	protected virtual IEnumerator LoadAsynchronously()
	{
		_asyncOperation = SceneManager.LoadSceneAsync(_sceneToLoad);
		// Holds the loaded scene back so the bar can finish filling before the switch.
		_asyncOperation.allowSceneActivation = false;
		
		// While activation is held back, progress stops at 0.9, so waiting for 1.0 here would
		// never end.
		while(_asyncOperation.progress < 0.9f)
		{
			_fillTarget = _asyncOperation.progress;
			yield return null;
		}
		
		_fillTarget = 1.0f;
		
		// Exact equality is reached because Approach clamps to the target instead of overshooting
		// it.
		while(LoadingProgressBar.fillAmount != _fillTarget)
		{
			yield return null;
		}

		_asyncOperation.allowSceneActivation = true;
	}

	/// <summary>
	/// Moves from toward to by at most amount without passing it; e.g. Approach(0.8, 1, 0.3)
	/// returns 1, and Approach(0.2, 1, 0.3) returns 0.5.
	/// </summary>
	public static float Approach(float from, float to, float amount)
	{
		if(from < to)
		{
			from += amount;
			if(from > to) return to;
		}
		else
		{
			from -= amount;
			if(from < to) return to;
		}
		return from;
	}
}
