/*
 * Outdoor-scene UI controller reached through the static instance. It caps the frame rate, starts
 * banner ads unless the promo popup flag is set, and sends button clicks to animations, store
 * links, rating, sharing, the mini-games scene and quitting. Most click handlers return early
 * while PlayerPrefsKey.IsMouseOverUGUI is set, so a touch on a UGUI element does not also fire
 * them. The rate and exit panels pause the game by setting Time.timeScale to 0, and their close
 * methods set it back to 1. Update turns the Escape key into closing the open panel that ranks
 * first, or opening the exit panel when none is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Area730.CrossPromo;

/// <summary>
/// With this attribute, Awake, Start and Update also run in the editor while not playing.
/// </summary>
[ExecuteInEditMode()]
public class UIOutDoor : MonoBehaviour
{
	public static UIOutDoor instance;
	
	public PlayerAniController playerSet;
	
	public GameObject RatePanel;
	
	public GameObject ExitPanel;

    public GameObject UnlockPanel;

    public GameObject AdsIcon;

    public GameObject ButtonPoint;

    /// <summary>
    /// Full store URLs, picked by the number in the clicked button's name. Parsed names must stay
    /// within these entries.
    /// </summary>
    private string[] moreApp = new string[]
	{
		"market://details?id=com.talkingpuppy.bubbles",//talking Puppy Bubble shoot
		"market://details?id=com.talkingpuppy.runner",//talking Puppy Dash
		"market://details?id=com.pet.mania.puzzle",//Petmania Puzzle
		"market://details?id=com.lily.times.monkey1.all",//monkey
		"market://details?id=com.lily.times.tiger1.all",//tiger
		"market://details?id=com.lily.times.chick1.all",//chick
		"market://details?id=com.lily.times.dragon1.all",//dragon
		"market://details?id=com.lily.times.pony1.all",//pony
		"market://details?id=com.lily.times.calf1.all",//calf
		"market://details?id=com.lily.times.sheep1.all",//sheep
		"market://details?id=com.lily.times.snake1.all",//snake
		"market://details?id=com.lily.times.mouse1.all",//mouse
		"market://details?id=com.lily.times.rabbit1.all",//rabbit
		"market://details?id=com.lily.times.piggy1.all",//piggy
		"market://details?id=com.lily.times.dog1.all",//dog
		"market://details?id=com.talkingpet.pop",//Miss Pet Pop
		"market://details?id=com.pet.go",//Miss Pet GO
		"market://details?id=com.lily.talking.puppy",//Baby Talking Puppy
		"market://details?id=com.talking.pony.dash",//Pony Dash
		"market://details?id=com.talking.monkey.run",//Talking Monkey Run
		"market://details?id=com.talking.petpinball",//Pet PinBall
		"market://details?id=com.talking.chick.run",//Talking Chick Run
	};
	
	private void Awake()
	{
		instance = this;
		// Caps rendering at 30 frames per second for every scene after this one loads.
		Application.targetFrameRate = 30;
	}
	
	private void Start()
	{
		Time.timeScale = 1;
		ShowBannerAds();
	}

	/// <summary>
	/// The banner is requested only while the promo popup flag is clear, and only when an ads
	/// manager exists.
	/// </summary>
	private void ShowBannerAds()
	{
		if(PlayerPrefsKey.IsShowNativeMore)
		{
			
		}
		else
		{
			if(MobileAdsManager.Instance!=null)
			{
				MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
			}
		}
	}
	
	public void ClickPlayerAni(string name)
	{
		if(PlayerPrefsKey.IsMouseOverUGUI)
			return;
		
		// The button name must be a plain integer, or int.Parse throws and nothing plays.
		int action = int.Parse(name);
        // Action 4 is the only action gated by a rewarded video. It asks for the video only while
        // AdsIcon is active.
        if (action == 4)
        {
            if (AdsIcon != null && AdsIcon.activeSelf)
            {
                // The video is offered only once per action. After a finished view, the key
                // "Action_4" is stored as 1 and later taps fall through to playing the animation.
                if (Advertisement.IsReady("rewardedVideo") && PlayerPrefs.GetInt("Action_" + name, 0) == 0)
                {
                    // Only a Finished result unlocks the action. A skipped or failed video leaves
                    // the key at 0, so the next tap offers the video again.
                    var options = new ShowOptions { resultCallback = result =>
                        {
                            if (result == ShowResult.Finished)
                            {
                                PlayerPrefs.SetInt("Action_" + name, 1);
                                AdsIcon.SetActive(false);
                                // The button's marker is hidden only when no further rewarded
                                // video is ready to show.
                                if (ButtonPoint != null && !Advertisement.IsReady("rewardedVideo"))
                                {
                                    ButtonPoint.SetActive(false);
                                }
                            }
                        } };

                    Advertisement.Show("rewardedVideo", options);
                }
                else
                {
                    // When IsFirstMore is set, each animation click also opens the cross-promo
                    // window before the animation plays.
                    if (PlayerPrefsKey.IsFirstMore)
                    {
                        CrossPromoController.Instance.ShowPromoWindow();
                    }
                    playerSet.ClickAniButton(name);
                }
            }
            else
            {
                if (PlayerPrefsKey.IsFirstMore)
                {
                    CrossPromoController.Instance.ShowPromoWindow();
                }
                playerSet.ClickAniButton(name);
            }
        }
        else
        {
            if (PlayerPrefsKey.IsFirstMore)
            {
                CrossPromoController.Instance.ShowPromoWindow();
            }
            playerSet.ClickAniButton(name);
        }
	}
	
	public void ClickMoreApp(string ButtonName)
	{
		if(PlayerPrefsKey.IsMouseOverUGUI)
			return;
		
		int appIndex = int.Parse(ButtonName);
		Application.OpenURL(moreApp[appIndex]);
	}
	
	/// <summary>
	/// Pausing here freezes time-scaled updates until CloseRatePanel sets timeScale back to 1.
	/// </summary>
	public void ShowRatePanel()
	{
		if(PlayerPrefsKey.IsMouseOverUGUI)
			return;
		Time.timeScale = 0;
		RatePanel.SetActive(true);
	}
	
	public void CloseRatePanel()
	{
		Time.timeScale = 1;
		RatePanel.SetActive(false);
	}
	
	public void Share()
	{
		// Closes the panel first so timeScale is back at 1 before the share dialog or store opens.
		CloseRatePanel();
		// The shared message carries this app's own store link, built from Application.identifier.
		DeadMosquito.AndroidGoodies.AGShare.ShareText("Share to Friends","I find a cool Talking Game, the link is market://details?id="+Application.identifier+" . Wish play with you.Come join me! ",true,"Share via...");
	}
	
	public void Rate()
	{
		CloseRatePanel();
		Application.OpenURL("market://details?id="+Application.identifier);
	}
	
	public void SmallGames()
	{
		if(PlayerPrefsKey.IsMouseOverUGUI)
			return;
		// Saves the current scene's name under PreviousScene before leaving for the Games scene.
		PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
		
		if(MobileAdsManager.Instance)
			MobileAdsManager.Instance.HideBannerAds();

		// The interstitial path is used only when the manager exists and reports an ad ready.
		// Otherwise the Games scene loads straight away.
		if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady)
		{
			// Only the build whose product name is "Talking Unicorn" counts scene changes. There
			// an ad is shown only when CanShowGameAds allows it, and the counter then resets to 0.
			if (Application.productName.CompareTo("Talking Unicorn") == 0)
			{
				PlayerPrefsKey.changeGameNumber += 1;
				if (PlayerPrefsKey.CanShowGameAds)
				{
					PlayerPrefsKey.changeGameNumber = 0;
					PlayerPrefsKey.changeGameShowAdsNumber += 1;
					MobileAdsManager.Instance.ShowInterstitialAds("Games");
				}
				else
				{
					SceneManager.LoadScene("Games");
				}
			}
			else
			{
				MobileAdsManager.Instance.ShowInterstitialAds("Games");
			}
		}
		else
		{
			SceneManager.LoadScene ("Games");
		}

	}
	
	public void ShowExitPanel()
	{
		Time.timeScale = 0;
		ExitPanel.SetActive(true);
	}
	
	public void HideExitPanel()
	{
		Time.timeScale = 1;
		ExitPanel.SetActive(false);
	}
	
	/// <summary>
	/// Restores timeScale and removes the banner before quitting.
	/// </summary>
	public void Exit()
	{
		Time.timeScale = 1;
		if(MobileAdsManager.Instance)
			MobileAdsManager.Instance.DestroyBanner();
		Application.Quit();
	}
	
	public void ResetBall()
	{
		playerSet.ResetBall();
	}
	
	public void HideBall()
	{
		playerSet.HideBall();
	}
	
	private void Update()
	{
		// Checks are ordered, and one press closes only the first open panel. For example, with
		// the rate and exit panels both open, the rate panel closes first and a second press hides
		// the exit panel.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(RatePanel.activeSelf)
			{
				CloseRatePanel();
			}
			else if(ExitPanel.activeSelf)
			{
				HideExitPanel();
			}
			else if((UnlockPanel != null) && UnlockPanel.activeSelf)
			{
				UnlockPanel.SetActive(false);
			}
			else if(UIHUD.instance.LoadName.gameObject.activeSelf)
			{
				UIHUD.instance.LoadName._Hide();
			}
			else if(UIHUD.instance.AdsPanel.activeSelf)
			{
				UIHUD.instance.CloseAdsPanel();
			}
			else if(UIHUD.instance.UpGrade.gameObject.activeSelf) 
			{
				UIHUD.instance.UpGrade._Hide();
			}
			else if(UIHUD.instance.panellevel.gameObject.activeSelf) 
			{
				UIHUD.instance.panellevel._Hide();
			}
			else if(UIHUD.instance.FoodShop.gameObject.activeSelf) 
			{
				UIHUD.instance.FoodShop.ButtonExit();
			}
			else if(UIFurnitureInfo.instance._game_obj.activeSelf) 
			{
				UIFurnitureInfo.instance._Hide();
				UIFurnitureInfo.instance.Buttonback();	
			}
			else if(UIHUD.instance.MoreAppPanel2.activeSelf) 
			{
				// The download panel sits inside the more-apps panel, so it closes before its
				// parent does.
				if(UIHUD.instance.DownLoadPanel.activeSelf)
				{
					UIHUD.instance.DownLoadPanel.SetActive(false);
				}
				else
				{
					UIHUD.instance.MoreAppPanel2.SetActive(false);
				}
			}
			else if(UIHUD.instance.ScreenShot.ScreenShotPanel.activeSelf)
			{
				UIHUD.instance.ScreenShot.CloseScreenShot();	
			}
			else
			{
				// With nothing open, Escape asks for confirmation through the exit panel instead
				// of quitting.
				ShowExitPanel();
			}
		}
	}
}
