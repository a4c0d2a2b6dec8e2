/*
 * Drives the on-screen buttons of the walk scene: entering and leaving a vehicle, riding a wheel,
 * picking up and throwing a basketball or soccer ball, and pausing or exiting. Other components
 * call the Show and Hide methods as the player nears an object, and the target is kept in
 * CurrentVehicle, ThemeControl or BallSet for the button handlers. The first wheel ride,
 * basketball pick-up and soccer pick-up can be gated behind a rewarded ad. In that case ActionName
 * records which action was requested, and DelayAction carries it out once the ad is rewarded.
 * Control of the car is handed over through the InputSystem on the same object.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using InControl;

public class UIWalkScene : MonoBehaviour
{
    public static UIWalkScene Instance;

    [Header("UI Panel")]
    public GameObject PausePanel;
    public GameObject AdsPanel;

    [Header("UI Buttons")]
    public GameObject CarButton;
    public GameObject   GetOffButton;
    public GameObject   WhellButton;
    public GameObject   ExitWhellButton;
    public GameObject   PickButton;
    public GameObject   ThrowButton;
    public GameObject   ExitSoccerButton;
    /// <summary>
    /// Set just before AdsPanel opens, to "Wheel", "Basket" or "Soccer", and read by DelayAction.
    /// </summary>
    string              ActionName = string.Empty;
    
    [Header("Variable")]
    Transform PlayerTrans;

    [Header("Scripts")]
    VehicleController   CurrentVehicle;
    InputSystem         InputSet;
    ThemeEnterControl   ThemeControl;
    PlayerMove          PlayerSet;
    Animator            PlayerAni;
    BallControl         BallSet;
    SoccerControl       SoccerSet;

    [Header("Audios")]
    public AudioSource  AudioSet;
    public AudioClip    ClickClip;

    void Awake()
    {
        Instance = this;
        // The InputSystem must sit on this same GameObject.
        InputSet = GetComponent<InputSystem>();
    }

    // Use this for initialization
    void Start ()
    {
        PlayerSet = FindObjectOfType<PlayerMove>();
        SoccerSet = FindObjectOfType<SoccerControl>();

        // PlayerAni and PlayerTrans are set only when a PlayerMove is found.
        if(PlayerSet != null)
        {
            PlayerAni = PlayerSet.GetComponentInChildren<Animator>();
            PlayerTrans = PlayerSet.transform;
        }
    }

    #region ========== Car Part ==========
    public void ShowEnterButton(VehicleController vehicle)
    {
        CarButton.SetActive(true);
        // HideEnterButton clears this, so EnterCar does nothing after the player has walked away.
        CurrentVehicle = vehicle;
    }

    public void HideEnterButton()
    {
        CarButton.SetActive(false);
        CurrentVehicle = null;
    }

    public void EnterCar()
    {
        PlayAudio(ClickClip);

        if(CurrentVehicle != null)
        {
            PlayerSet.SetState(true);
            CarButton.SetActive(false);
            GetOffButton.SetActive(true);

            // A player in a Jump-tagged animator state gets the Land trigger before being seated.
            if(PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Jump")) { PlayerAni.SetTrigger("Land"); }
            PlayerSet.SetSkinState(true);
            InputSet.EnterCar(CurrentVehicle, PlayerTrans, PlayerSet);
        }
    }

    public void GetOffCar()
    {
        PlayAudio(ClickClip);

        // Requires both a stored vehicle and the player being in the car.
        if (CurrentVehicle != null && PlayerSet.IsInCar)
        {
            GetOffButton.SetActive(false);
            PlayerSet.SetSkinState(false);
            InputSet.GetOffCar(CurrentVehicle, PlayerTrans, PlayerSet);
        }
    }

    /// <summary>
    /// Same as GetOffCar, but without the click sound.
    /// </summary>
    public void GetOffCarWater()
    {
        if (CurrentVehicle != null && PlayerSet.IsInCar)
        {
            GetOffButton.SetActive(false);
            PlayerSet.SetSkinState(false);
            InputSet.GetOffCar(CurrentVehicle, PlayerTrans, PlayerSet);
        }
    }
    #endregion

    #region ========== Wheel Part ==========
    public void ShowEnterWheel(ThemeEnterControl theme)
    {
        // Wheel prompts are ignored while the player is in a car.
        if(PlayerSet.IsInCar) { return; }

        ThemeControl = theme;
        WhellButton.SetActive(true);
    }

    public void HideEnterWheel()
    {
        ThemeControl = null;
        WhellButton.SetActive(false);
    }

    public void HideExitWheel()
    {
        ExitWhellButton.SetActive(false);
    }

    public void EnterWheel()
    {
        PlayAudio(ClickClip);

        // While the wheel is still locked and an ad is ready, the ad panel opens instead of the
        // ride. With no manager or no ready ad, the ride goes ahead and the flag stays unset.
        if (PlayerPrefs.GetInt("ActionWheel", 0) == 0 && MobileAdsManager.Instance)
        {
            if (MobileAdsManager.Instance.IsRewardedVideoReady || MobileAdsManager.Instance.IsRewardedAdReady)
            {
                ActionName = "Wheel";
                AdsPanel.SetActive(true);
                return;
            }
        }

        if (PlayerAni.GetCurrentAnimatorStateInfo(0).IsTag("Jump")) { PlayerAni.SetTrigger("Land"); }
        WhellButton.SetActive(false);
        ExitWhellButton.SetActive(true);
        ThemeControl.Enter();
    }

    public void GetOffWheel()
    {
        PlayAudio(ClickClip);
        ThemeControl.Exit();
    }
    #endregion

    #region ========== Ball Part ==========
    public void ShowPickBall(BallControl ball)
    {
        BallSet = ball;
        PickButton.SetActive(true);
    }

    public void HidePickBall()
    {
        PickButton.SetActive(false);
    }

    /// <summary>
    /// Each ball type is gated by its own preference and only while an ad is ready. Otherwise the
    /// ball is picked up right away. Any type other than Basket uses the soccer hold position.
    /// </summary>
    public void PickBall()
    {
        if (BallSet != null)
        {
            if (MobileAdsManager.Instance)
            {
                if (MobileAdsManager.Instance.IsRewardedVideoReady || MobileAdsManager.Instance.IsRewardedAdReady)
                {
                    if (BallSet.CurrentType == BallControl.BallType.Basket && PlayerPrefs.GetInt("ActionBasket", 0) == 0)
                    {
                        ActionName = "Basket";
                        AdsPanel.SetActive(true);
                        return;
                    }

                    if (BallSet.CurrentType == BallControl.BallType.Soccer && PlayerPrefs.GetInt("ActionSoccer", 0) == 0)
                    {
                        ActionName = "Soccer";
                        AdsPanel.SetActive(true);
                        return;
                    }
                }
            }

            PickButton.SetActive(false);
            ThrowButton.SetActive(true);

            if(BallSet.CurrentType == BallControl.BallType.Basket)
            {
                BallSet.Pick(PlayerTrans, PlayerSet.BasketBallPos);
            }
            else
            {
                BallSet.Pick(PlayerTrans, PlayerSet.SoccerBallPos);
            }
        }
    }

    public void HideThrowButton()
    {
        ThrowButton.SetActive(false);
    }

    public void ThrowBall()
    {
        if (BallSet != null)
        {
            ThrowButton.SetActive(false);
            BallSet.Throw(PlayerTrans);
        }
    }
    #endregion

    #region ========== Soccer Part ==========
    public void ShowExitSoccer()
    {
        ExitSoccerButton.SetActive(true);
    }

    public void HideExitSoccer()
    {
        ExitSoccerButton.SetActive(false);
    }
    #endregion

    #region ========== Game Part ==========
    public void PauseGame()
    {
        PlayAudio(ClickClip);

        // A time scale of zero freezes scaled time, and disabled touch controls stop input behind
        // the pause panel.
        Time.timeScale = 0f;
        TouchManager.ControlsEnabled = false;
        PausePanel.SetActive(true);
    }

    public void ResumeGame()
    {
        PlayAudio(ClickClip);

        Time.timeScale = 1f;
        PausePanel.SetActive(false);
        // Touch controls come back only if the player is currently allowed to move.
        if (PlayerSet.IsCanControl) TouchManager.ControlsEnabled = true;
    }

    public void ExitGame()
    {
        PlayAudio(ClickClip);

        // Random.Range with integers excludes the upper bound, so the value is 0, 1 or 2. That
        // gives a one-in-three chance of the interstitial, which is passed the scene name.
        // Otherwise the scene loads directly.
        int RandomNumPopAds = Random.Range(0, 3);
        if (RandomNumPopAds == 1 && MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
        }
    }
    
    public void PlayAudio(AudioClip clip)
    {
        AudioSet.PlayOneShot(clip);
    }
    
    public void PlayAudio(AudioClip clip, float volume)
    {
        AudioSet.PlayOneShot(clip, volume);
    }
    #endregion

    #region ========== Ads Part ==========
    public void HideAdsPanel()
    {
        PlayAudio(ClickClip);
        AdsPanel.SetActive(false);
    }

    public void WatchAds()
    {
        PlayAudio(ClickClip);
        // MobileAdsManager is tried first here and Unity Ads is the fallback. If neither is ready,
        // the panel stays open.
        if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady)
        {
            MobileAdsManager.Instance.RewardAdClosed += RewardAdCall;
            MobileAdsManager.Instance.ShowRewardedAd();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = (result) =>
            {
                if (result == ShowResult.Finished)
                {
                    DelayAction();
                }
            }});
        }
    }

    void RewardAdCall()
    {
        // Unsubscribes first so the handler fires at most once per ad.
        MobileAdsManager.Instance.RewardAdClosed -= RewardAdCall;
        if (MobileAdsManager.Instance.IsRewardFinished)
        {
            DelayAction();
        }
    }

    /// <summary>
    /// Saves the action's flag so later attempts skip the ad, then does what the original click
    /// would have done. It uses the BallSet or ThemeControl stored when the panel opened. An
    /// unmatched ActionName only closes the panel.
    /// </summary>
    void DelayAction()
    {
        AdsPanel.SetActive(false);

        switch (ActionName)
        {
            case "Basket":
                PlayerPrefs.SetInt("ActionBasket", 1);
                PickButton.SetActive(false);
                ThrowButton.SetActive(true);
                BallSet.Pick(PlayerTrans, PlayerSet.BasketBallPos);
                break;
            case "Soccer":
                PlayerPrefs.SetInt("ActionSoccer", 1);
                PickButton.SetActive(false);
                ThrowButton.SetActive(true);
                BallSet.Pick(PlayerTrans, PlayerSet.SoccerBallPos);
                break;
            case "Wheel":
                PlayerPrefs.SetInt("ActionWheel", 1);
                WhellButton.SetActive(false);
                ExitWhellButton.SetActive(true);
                ThemeControl.Enter();
                break;
        }
    }
    #endregion
}
