/*
 * Shows a ball-unlock button that offers a rewarded video while the ball is still locked and
 * resets the ball once it is unlocked, and during the Christmas mode swaps in a firework button
 * instead. The unlock is stored in the "HaveBuyBall" preference. Unity Ads is tried first and
 * MobileAdsManager is the fallback, and both paths end in AdsFinishedCall. Show and Hide can be
 * called from outside to switch between the ball button and the firework button.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CanShowButton : MonoBehaviour {
    public GameObject Button;
    public GameObject ButtonPoint;
    public GameObject UpgradeLight;
    public GameObject UnLockPanel;
    public ChristmasSet ChrisSet;
    public GameObject ButtonFire;

    /// <summary>
    /// In Christmas mode the ball button and its badge are hidden and the firework button is shown.
    /// Otherwise Show picks the state.
    /// </summary>
    void OnEnable()
    {
        if (PlayerPrefsKey.IsInChristmas)
        {
            if (ButtonFire)
            {
                ButtonFire.SetActive(true);
            }
            if (Button)
            {
                ButtonPoint.SetActive(false);
                Button.SetActive(false);
            }
        }
        else
        {
            Show();
        }
    }

    void Start()
    {
        // ClickFireButton needs ChrisSet, so when none is assigned in the Inspector the first
        // ChristmasSet found in the scene is used.
        if (ChrisSet == null)
        {
            ChrisSet = FindObjectOfType<ChristmasSet>();
        }
    }

    /// <summary>
    /// After the unlock the click resets the ball through UIOutDoor. Before the unlock it only
    /// opens the unlock panel, where WatchVideoAds or Cancel take over.
    /// </summary>
    public void ClickButton()
    {
        if (PlayerPrefs.GetInt("HaveBuyBall", 0) != 0) 
        {
            UIOutDoor.instance.ResetBall();
        } 
        else
        {
            if (!UnLockPanel.activeSelf)
            {
                UnLockPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only a Finished Unity Ads result grants the ball. If neither ad source is ready, nothing
    /// happens.
    /// </summary>
    public void WatchVideoAds()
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
            // The handler is subscribed before the ad is shown so that the close event reaches
            // RewardAdCall.
            MobileAdsManager.Instance.RewardAdClosed += RewardAdCall;
            MobileAdsManager.Instance.ShowRewardedAd();
        }

        
    }

    void RewardAdCall()
    {
        // Unsubscribing first means a later ad shown for another feature does not call back here.
        MobileAdsManager.Instance.RewardAdClosed -= RewardAdCall;
        if (MobileAdsManager.Instance.IsRewardFinished)
        {
            AdsFinishedCall();
        }
    }

    /// <summary>
    /// The unlock flag is saved even when UIOutDoor.instance is missing. Only the UI update depends
    /// on it. The highlight is hidden by HideLight three seconds later through Invoke.
    /// </summary>
    void AdsFinishedCall()
    {
        PlayerPrefs.SetInt("HaveBuyBall", 1);
        if (UIOutDoor.instance != null)
        {
            UIOutDoor.instance.ResetBall();
            ButtonPoint.SetActive(false);
            UpgradeLight.SetActive(true);
            UnLockPanel.SetActive(false);
            Invoke("HideLight", 3f);
        }
    }

    public void Cancel()
    {
        UnLockPanel.SetActive(false);
    }

    void HideLight()
    {
        UpgradeLight.SetActive(false);
    }

    public void ClickFireButton()
    {
        ChrisSet.ShowFireWork();
    }

    /// <summary>
    /// While the ball is locked, the button and its badge appear only if a Unity rewarded video is
    /// ready, and otherwise the button is hidden. Once the ball is unlocked, the button shows
    /// without the badge.
    /// </summary>
    public void Show()
	{
        if (Button)
        {
            if (PlayerPrefs.GetInt("HaveBuyBall", 0) == 0)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    ButtonPoint.SetActive(true);
                    Button.SetActive(true);
                }
                else
                {
                    Button.SetActive(false);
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

        if (ButtonFire)
        {
            ButtonFire.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the ball and the ball button through UIOutDoor, and shows the firework button in their
    /// place.
    /// </summary>
    public void Hide()
    {
        if (Button && Button.activeSelf)
        {
            ButtonPoint.SetActive(false);
            Button.SetActive(false);
        }

        if(UpgradeLight && UpgradeLight.activeSelf)
        {
            UpgradeLight.SetActive(false);
        }

        if (ButtonFire)
        {
            ButtonFire.SetActive(true);
        }

        if (UIOutDoor.instance)
        {
            UIOutDoor.instance.HideBall();
        }
    }
}
