/*
 * Runs the hit-ball feature, which is unlocked by a rewarded ad once the ball itself is unlocked.
 * It starts MoveItemRabbitBall and shows progress and reward UI while the move runs. MoveStart
 * hides the HUD and the other buttons, and MoveItemEnd brings them back. While the move runs,
 * SetProgress, SetRewardProgress and ShowRewardEffect are fed from outside. The reward is 10 or 20
 * coins, chosen by thresholds of 0.4 and 0.9. The player can take the reward with Cancel or double
 * it with WatchTvForReward.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CanShowReaction : MonoBehaviour
{
    public GameObject Button, ButtonPoint, UpgradeLight;
    public GameObject[] Buttons;
    public GameObject Progress;
    public UITexture ProgressTex;
    public GameObject PanelProgress;
    public UISprite RewardProgress;
    public GameObject SmallGray;
    public GameObject BigGray;
    public GameObject PanelEffect;
    public GameObject PanelReward;
    public UILabel CoinNumber;
    /// <summary>
    /// Coins paid by Cancel, or doubled by WatchTvForReward. ShowRewardEffect resets it to 10 or
    /// 20.
    /// </summary>
    public int GiveCoinNumber = 20;
	public AudioClip RewardAudio;

	/// <summary>
	/// The button stays hidden until "HaveBuyBall" is set. Between that and the hit-ball unlock,
	/// the badge appears only when MobileAdsManager reports IsCanShowReward.
	/// </summary>
	void OnEnable()
	{
		if (PlayerPrefs.GetInt("HaveBuyHitBall", 0) == 0)
		{
			if (PlayerPrefs.GetInt("HaveBuyBall", 0) == 0)
			{
				Button.SetActive(false);
			}
			else
			{
				if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
				{
					ButtonPoint.SetActive(true);
				}
				else
				{
					ButtonPoint.SetActive(false);
				}
				Button.SetActive(true);
			}
		}
		else
		{
			ButtonPoint.SetActive(false);
			Button.SetActive(true);
		}

		if (UpgradeLight.activeSelf)
		{
			UpgradeLight.SetActive(false);
		}
	}

	/// <summary>
	/// Once the feature is unlocked, a click starts a move unless one is already running or
	/// IsCanMove refuses. While it is locked, a ready ad is shown instead. If no ad is ready, the
	/// move still runs but the unlock flag is not set.
	/// </summary>
	public void ClickButton()
    {
        if (PlayerPrefs.GetInt("HaveBuyHitBall", 0) != 0)
        {
            if (MoveItemRabbitBall.Instance.IsMove) { return; }
            if (!MoveItemRabbitBall.Instance.IsCanMove()) { return; }

            MoveStart();
            MoveItemRabbitBall.Instance.StartMove();
        }
        else
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions
                {
                    resultCallback = (result) =>
                    {
                        if (result == ShowResult.Finished)
                        {
                            AdsFinishedCall();
                        }
                    }
                });

            }
            else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady)
            {
                MobileAdsManager.Instance.RewardAdClosed += RewardAdCall;
                MobileAdsManager.Instance.ShowRewardedAd();
            }
            else
            {
                if (MoveItemRabbitBall.Instance.IsMove)
                {
                    return;
                }

                if (!MoveItemRabbitBall.Instance.IsCanMove())
                {
                    return;
                }

                MoveStart();
                MoveItemRabbitBall.Instance.StartMove();
            }
        }
    }

    void RewardAdCall()
    {
        // Unsubscribes before checking, so each rewarded ad triggers this handler at most once.
        MobileAdsManager.Instance.RewardAdClosed -= RewardAdCall;
        if (MobileAdsManager.Instance.IsRewardFinished)
        {
            AdsFinishedCall();
        }
    }

    /// <summary>
    /// Only saves the unlock and plays the highlight. The move itself starts on the next click.
    /// </summary>
    void AdsFinishedCall()
    {
        PlayerPrefs.SetInt("HaveBuyHitBall", 1);
        if (UIOutDoor.instance != null)
        {
            ButtonPoint.SetActive(false);
            UpgradeLight.SetActive(true);
            Invoke("HideLight", 3f);
        }
    }

    void HideLight()
    {
        UpgradeLight.SetActive(false);
    }

    /// <summary>
    /// Takes a fill fraction from 0 to 1. MoveStart starts it at 1 and HideProgress resets it to 0.
    /// </summary>
    public void SetProgress(float value)
    {
        ProgressTex.fillAmount = value;
    }

    public void HideProgress()
    {
        Progress.SetActive(false);
        PanelProgress.SetActive(false);
        ProgressTex.fillAmount = 0;
    }

    /// <summary>
    /// Hides the HUD and every entry of Buttons, then shows a full progress bar and an empty reward
    /// bar with both gray overlays.
    /// </summary>
    void MoveStart()
    {
		UIHUD.instance._Hide();

        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }

        PanelProgress.SetActive(true);
        Progress.SetActive(true);
        ProgressTex.fillAmount = 1;
        ShowRewardProgress();
    }

    /// <summary>
    /// Shows all Buttons again except one: index 6 stays hidden in Christmas mode and index 8
    /// outside it. For example, with ten buttons outside Christmas mode, indices 0 to 7 and 9 are
    /// shown.
    /// </summary>
    public void MoveItemEnd()
    {
		UIHUD.instance._Show();

		for (int i = 0; i < Buttons.Length; i++)
        {
            if (PlayerPrefsKey.IsInChristmas && i == 6)
            {
                continue;
            }
            else if (!PlayerPrefsKey.IsInChristmas && i == 8)
            {
                continue;
            }

            Buttons[i].SetActive(true);
        }
    }


    public void ShowRewardProgress()
    {
        RewardProgress.fillAmount = 0;
        SmallGray.SetActive(true);
        BigGray.SetActive(true);
    }

    /// <summary>
    /// Each gray overlay is removed once its threshold is reached and stays off until
    /// ShowRewardProgress runs again. For example, a value of 0.5 hides only SmallGray.
    /// </summary>
    public void SetRewardProgress(float value)
    {
        RewardProgress.fillAmount = value;

        if (value >= 0.4f && SmallGray.activeSelf)
        {
            SmallGray.SetActive(false);
        }

        if (value >= 0.9f && BigGray.activeSelf)
        {
            BigGray.SetActive(false);
        }
    }

    /// <summary>
    /// Below 0.4 nothing happens. From 0.4 up to 0.9 the reward is 10 coins, and from 0.9 up it is
    /// 20. The effect panel changes to the reward panel after five seconds.
    /// </summary>
    public void ShowRewardEffect(float value, PlayerAniController playerSet)
    {
        if (value >= 0.4f)
        {
            playerSet.PlayAudio(RewardAudio, false, true);
            PanelEffect.SetActive(true);
            Invoke("ShowEndPanel", 5f);
            if (value >= 0.9f)
            {
                GiveCoinNumber = 20;
                CoinNumber.text = "+ 20";
            }
            else
            {
                GiveCoinNumber = 10;
                CoinNumber.text = "+ 10";
            }
        }
    }

    void ShowEndPanel()
    {
        PanelEffect.SetActive(false);
        PanelReward.SetActive(true);
    }

    /// <summary>
    /// Only Unity Ads is used here. A finished video doubles the reward before paying it, so 10
    /// becomes 20 and 20 becomes 40. If no video is ready, nothing happens.
    /// </summary>
    public void WatchTvForReward()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = (result) =>
                {
                    if (result == ShowResult.Finished)
                    {
                        GiveCoinNumber = GiveCoinNumber * 2;
                        PlayerPrefsKey.AddGameCoins(GiveCoinNumber);
                        PanelReward.SetActive(false);
                    }
                }
            });

        }
    }

    /// <summary>
    /// Pays the reward without doubling and closes both panels.
    /// </summary>
    public void Cancel()
    {
        PlayerPrefsKey.AddGameCoins(GiveCoinNumber);
        PanelEffect.SetActive(false);
        PanelReward.SetActive(false);
    }
}
