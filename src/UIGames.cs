/*
 * Mini-game selection screen that gates entry on the stored sleep value used as energy.
 * SelectGames loads the chosen scene when energy is above 30. Otherwise it remembers the scene and
 * opens the no-energy panel, which offers a rewarded video or a 100-coin purchase. Both paths add
 * 50 energy, capped at 100, and retry the remembered scene. ExitGames returns to "GameScene",
 * sometimes through an interstitial ad.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class UIGames : MonoBehaviour {
    public GameObject ScrowllView;
    public GameObject ScrowllViewFull;
	public GameObject TopBanner;
	public GameObject LoadingPanel;
    public GameObject LoadAniPanel;
    /// <summary>
    /// Set by SelectGames so the reward and purchase paths can retry the same scene.
    /// </summary>
    string SmallGameScene;
    public GameObject NoEnergyPanel;
    public UILabel Content;
    public GameObject Video;
    public GameObject CostCoin;

    // Use this for initialization
    void Start () 
	{
        if (MobileAdsManager.Instance)
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);

        // Time.timeScale carries across scene loads, so it is reset here to run this screen at
        // normal speed.
        Time.timeScale = 1;
    }

    public void ExitGames()
    {    
        if (MobileAdsManager.Instance)
            MobileAdsManager.Instance.HideBannerAds();
		// Besides showing the loading animation, this panel stops Update from starting another
		// exit.
		LoadAniPanel.SetActive(true);
        if(MobileAdsManager.Instance != null)
        {
			// For this product, changeGameNumber counts exits and is reset when CanShowGameAds
			// lets an ad show; other products always go through ShowInterstitialAds.
			if (Application.productName.CompareTo ("Talking Unicorn") == 0) 
			{
				PlayerPrefsKey.changeGameNumber++;
				if(PlayerPrefsKey.CanShowGameAds)
				{
					PlayerPrefsKey.changeGameNumber = 0;   
					PlayerPrefsKey.changeGameShowAdsNumber++;
					MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
				}
				else
				{
					SceneManager.LoadScene("GameScene");
				}
			}
            else
                MobileAdsManager.Instance.ShowInterstitialAds("GameScene");
			
		}else{
			SceneManager.LoadSceneAsync("GameScene");
		}
    }   

	public void SelectGames(string sceneName)
	{        
        SmallGameScene = sceneName;

        // 30 or less blocks entry, so 30 is refused and 31 proceeds.
        if (PlayerPrefsKey.GetStateSleepData() <= 30)
        {
            ShowNoEnergy();
            return;
        }

        if (MobileAdsManager.Instance)
            MobileAdsManager.Instance.HideBannerAds();
		LoadingPanel.SetActive(true);
		SceneManager.LoadSceneAsync(sceneName);
    }

	public void OpenGameLink(string indexSet)
	{
	}
	
	public void OpenGameLinkInstall(string indexSet)
	{
	}

    public void ShowNoEnergy()
    {
        NoEnergyPanel.SetActive(true);
        Content.text = PlayerPrefsKey.GetGamePetNameData() + " is too tired to play.";
        // The video option is offered when a rewarded ad can show, the coin option otherwise.
        if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
        {
            CostCoin.SetActive(false);
            Video.SetActive(true);
        }
        else
        {
            CostCoin.SetActive(true);
            Video.SetActive(false);
        }
    }

    public void CloseEnergy()
    {
        NoEnergyPanel.SetActive(false);
    }

    public void WatchTv()
    {
        // Tries the Unity Ads placement first, and only a finished view grants energy. Otherwise
        // it falls back to MobileAdsManager, subscribing the handler before showing.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = result => {
                if (result==ShowResult.Finished)
                {
                    AdsFishedCall();
                }
            } });
        }
        else
        {
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady)
            {
                MobileAdsManager.Instance.RewardAdClosed += RewardAdCall;
                MobileAdsManager.Instance.ShowRewardedAd();
            }
        }
        
    }

    void RewardAdCall()
    {
        // Unsubscribes first so the handler runs once per ad shown.
        MobileAdsManager.Instance.RewardAdClosed -= RewardAdCall;
        if(MobileAdsManager.Instance.IsRewardFinished)
        {
            AdsFishedCall();
        }
    }

    void AdsFishedCall()
    {
        CloseEnergy();
        // Energy 20 becomes 70, and 80 becomes 130 capped to 100; either way SelectGames then
        // passes its above-30 check.
        float energy = PlayerPrefsKey.GetStateSleepData();
        energy += 50;
        if (energy > 100)
            energy = 100;
        PlayerPrefsKey.SetStateSleepData(energy);
        SelectGames(SmallGameScene);
    }

    public void BuyEnergy()
    {
        // With fewer than 100 coins nothing happens and the panel stays open.
        if (PlayerPrefsKey.GetGameCoins() >= 100)
        {
            PlayerPrefsKey.AddGameCoins(-100);
            CloseEnergy();
            float energy = PlayerPrefsKey.GetStateSleepData();
            energy += 50;
            if (energy > 100)
                energy = 100;
            PlayerPrefsKey.SetStateSleepData(energy);
            SelectGames(SmallGameScene);
        }
    }  
    // Update is called once per frame
	void Update () {
		// The Android back button arrives as Escape.
		// Not again while the exit started by a press before is loading.
		if (Input.GetKeyDown (KeyCode.Escape) && !LoadAniPanel.activeSelf) {
            ExitGames ();
		}
	}
}
