/*
 * Loads GameScene asynchronously behind a progress bar. The coroutine feeds _fillTarget from the
 * load progress, Update eases the bar toward it, and the scene is activated only once the bar has
 * reached 1. One interstitial ad is shown after the bar passes 0.2, provided an ad is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneManager : MonoBehaviour
{
	[Header("GameObjects")]
	public Text          LoadingText;
	public Image         LoadingProgressBar;
	
	[Header("Time")]
	public float         ProgressBarSpeed = 2f;

	protected string     _sceneToLoad     = "GameScene";
	
	protected AsyncOperation _asyncOperation;
	protected float      _fillTarget;
	private bool IsShowAds = false;
	
	protected virtual void Start()
	{
		LoadingProgressBar.fillAmount = 0.0f;
		if (_sceneToLoad != string.Empty)
		{
			StartCoroutine( LoadAsynchronously() );
		}
	}
	
	protected virtual void Update()
	{
		// With ProgressBarSpeed 2 and a 0.016 s frame, the bar moves by at most 0.032 per frame.
		LoadingProgressBar.fillAmount = Approach(LoadingProgressBar.fillAmount, _fillTarget, Time.deltaTime * ProgressBarSpeed);

		if (!IsShowAds && LoadingProgressBar.fillAmount >= 0.2f && MobileAdsManager.Instance.IsInterstitialReady) {
			IsShowAds = true;
			MobileAdsManager.Instance.ShowInterstitialAds (string.Empty);
			PlayerPrefsKey.changeRoomShowAdsNumber += 1;
			PlayerPrefsKey.IsShowAdsBefore = true;
		}
	}

	protected virtual IEnumerator LoadAsynchronously()
	{
		_asyncOperation = SceneManager.LoadSceneAsync(_sceneToLoad);
		_asyncOperation.allowSceneActivation = false;
		// While activation is held back, Unity's reported progress stops at 0.9, so this loop ends
		// there.
		while (_asyncOperation.progress < 0.9f)
		{
			_fillTarget = _asyncOperation.progress;
			yield return null;
		}
		
		_fillTarget = 1f;
		// Exact equality is reachable because Approach returns the target itself when it would
		// overshoot.
		while (LoadingProgressBar.fillAmount != _fillTarget)
		{
			yield return null;
		}
		_asyncOperation.allowSceneActivation = true;
	}

	/// <summary>
	/// Moves from toward to by amount without passing it: from 0.95, to 1 and amount 0.1 gives
	/// 1.05, which is returned as 1. Equal inputs come back unchanged.
	/// </summary>
	public static float Approach(float from, float to, float amount)
	{
		if ( from < to )
		{
			from += amount;
			if ( from > to )
			{
				return to;
			}
		}
		else
		{
			from -= amount;
			if ( from < to )
			{
				return to;
			}
		}
		return from;
	}
}
