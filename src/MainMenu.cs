/*
 * Shows the start panel and a top banner ad on start, starts the playlist from the play button,
 * and returns to the Games scene on Escape or exit, through an interstitial ad when an ads manager
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


 public class MainMenu : MonoBehaviour {
   
	public GameObject play_panel;
	public GameObject finished_panel;
	// Use this for initialization
	void Start () {
		if(play_panel!=null)
			play_panel.SetActive(true);
		
		SmartBanner();
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame Escape is pressed, so one press exits once.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ExitLittleGame ();
		}
	}

	public void ShowFinishMenu(){
		if(finished_panel!=null)
		    finished_panel.SetActive (true);
	}

	public void EndLittleGame(){
		ExitLittleGame ();
	}

	public void ExitLittleGame(){

        // With an ads manager, the scene name goes to the interstitial call and the scene is not
        // loaded here.
        if (MobileAdsManager.Instance)
            MobileAdsManager.Instance.ShowInterstitialAds("Games");
        else
            SceneManager.LoadScene("Games");
	}
	
	public void RestartGame(){
		SceneManager.LoadScene("MusicGame");
	}
	
	public void PlayStartGame()
	{

		SongData[] playllist = gameObject.GetComponent<GuitarGameplay>().GetPlaylist();
		// StartPlaying runs once per index, from 0 up; an empty playlist starts nothing but still
		// hides the panel.
		for(int i=0;i<playllist.Length;i++)
		{
			gameObject.GetComponent<GuitarGameplay>().StartPlaying(i);
		}
		if(play_panel!=null)
		    play_panel.SetActive (false);
	}

	public void SmartBanner()
	{
		if (MobileAdsManager.Instance)
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
	}
    private void  OnDestroy()
    {
        
        // Hides the banner that Start showed.
        if (MobileAdsManager.Instance)
            MobileAdsManager.Instance.HideBannerAds();

    }
}
