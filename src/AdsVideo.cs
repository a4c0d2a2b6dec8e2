/*
 * Shows a reward box in the scene only while MobileAdsManager reports a rewarded ad ready, and
 * grants coins after a rewarded ad finishes. Start picks one of three modes from the inspector
 * flags: IsLoad polls for an ad that isn't ready yet, IsReward hides the object when no reward is
 * available, and otherwise a Unity Ads "video" may play at once. A tap on the box opens the HUD
 * ads panel; OnClickBox plays the ad, and both reward paths end in AdFinishedCall.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsVideo : MonoBehaviour {

    /// <summary>
    /// When set, activating this object replaces the direct 50-coin grant in AdFinishedCall.
    /// </summary>
    public GameObject GiveCoinAni;
    public UILabel CoinText;
    public bool IsReward;
    public bool IsLoad;
    public GameObject ChildBox;
    /// <summary>
    /// Counts LoadDelay ticks so polling stops after the fourth.
    /// </summary>
    private int LoadNumber;
    /// <summary>
    /// Read only in the plain mode, where neither IsLoad nor IsReward is set.
    /// </summary>
    public bool IsShowImmediately = true;

    void Start () {
		if(IsLoad)
        {
            // The box is shown only if no earlier step has already activated it; otherwise it is
            // hidden and polling starts.
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward && !ChildBox.activeSelf)
            {
                ChildBox.SetActive(true);
                SetAni();
            }
            else
            {
                ChildBox.SetActive(false);
                LoadNumber = 0;
                // First check after 1 s, then every 2 s, at 1, 3, 5 and 7 seconds.
                InvokeRepeating("LoadDelay", 1f, 2f);
            }
        }
        else if(IsReward)
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
            {
                
            }
            else
            {
                gameObject.SetActive(false);
            }
            if(CoinText)
            {
                // Refreshes the balance label on start so it matches the stored coins.
                CoinText.text = PlayerPrefsKey.GetGameCoins().ToString();
            }
        }
        else
        {
            if (IsShowImmediately && Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
        }
    }

    private void SetAni()
    {
        Animator MyAni = ChildBox.GetComponent<Animator>();
        // Triggers are skipped on an inactive animator.
        if (MyAni.isActiveAndEnabled)
        {
            // A state tagged "Move" on layer 0 is left running rather than restarted by "Enter".
            if (!MyAni.GetCurrentAnimatorStateInfo(0).IsTag("Move"))
                MyAni.SetTrigger("Enter");
        }
    }

    void OnEnable()
    {
        // Each enable resets the box to its parent's origin with no rotation.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
        {
            ChildBox.SetActive(true);
            SetAni();
        }
        else
        {
            ChildBox.SetActive(false);
        }
    }

    private void LoadDelay()
    {
        LoadNumber++;
        if(LoadNumber >= 4)
        {
            // On the fourth tick the repeat is cancelled, but this tick still does its
            // availability check below.
            CancelInvoke();
        }
        if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
        {
            if (!ChildBox.activeSelf)
            {
                ChildBox.SetActive(true);
                SetAni();
                // Once the box is shown, polling stops early.
                CancelInvoke();
            }
        }
    }

    void OnMouseDown()
    {
        // Unity calls OnMouseDown through this object's collider, so a tap on a UI element that
        // also falls over the collider is ignored here.
        if (PlayerPrefsKey.IsMouseOverUI) return; //UI上點擊不執行遊戲ClickObject
        if (!ChildBox.activeSelf) return;
        // No ads panel opens while either of these two HUD panels is already open.
        if(UIHUD.instance.MoreAppPanel2.activeSelf || UIHUD.instance.ScreenShot.ScreenShotPanel.activeSelf)
        {
            return;
        }
        UIHUD.instance.ShowAdsPanel();
    }

    public void OnClickBox()
    {
        if (PlayerPrefsKey.IsMouseOverUI) return; //UI上點擊不執行遊戲ClickObject
        // The Unity Ads rewarded placement is tried first; AdMob is the fallback, and only while
        // the box is visible.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = delegate (ShowResult result) {
                    // Skipped or failed results grant nothing.
                    if (result == ShowResult.Finished)
                    {
                        AdFinishedCall();
                    }
                }
            };
            Advertisement.Show("rewardedVideo", options);
        }
        else if (MobileAdsManager.Instance.IsRewardedAdReady && ChildBox.activeSelf)
        {
            // Subscribes before showing, because MobileAdsManager raises RewardAdClosed from its
            // Update after the ad closes.
            MobileAdsManager.Instance.RewardAdClosed += new MobileAdsManager.EventHandler(RewardedAdCall);
            MobileAdsManager.Instance.ShowRewardedAd();
        }
    }

    private void RewardedAdCall()
    {
        // Unsubscribes first so the next click adds one fresh handler and the reward is checked
        // once per close.
        MobileAdsManager.Instance.RewardAdClosed -= new MobileAdsManager.EventHandler(RewardedAdCall);
        // Set by the earned-reward callback and reset on every show, so closing early leaves it
        // false.
        if(MobileAdsManager.Instance.IsRewardFinished)
        {
            AdFinishedCall();
        }
    }

    private void AdFinishedCall()
    {
        if (GiveCoinAni)
        {
            GiveCoinAni.SetActive(true);
        }
        else
        {
            PlayerPrefsKey.AddGameCoins(50);
        }
        if (CoinText)
        {
            // Refreshes the balance label after the grant.
            CoinText.text = PlayerPrefsKey.GetGameCoins().ToString();
        }
    }
}
