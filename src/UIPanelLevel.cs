/*
 * Level panel: shows the pet's name, its level and size label, and a row of level buttons marked
 * by how far the stored level reaches. A static is_on flag stops _Show from reopening an open
 * panel. Hiding the panel brings the banner back. The top bar slides between the spot saved in
 * Start and panel_top_move by resetting and replaying one TweenPosition.
 */
using UnityEngine;

public class UIPanelLevel : MonoBehaviour {
	
	public static bool is_on;

	public static UIPanelLevel instance = null;

	public GameObject _game_obj;
	public UILabel input_text;

	public UILabel current_level;

	public UILabel current_size;

	public Transform panel_top;
	public Transform panel_top_move;
	private Vector3 last_position = Vector3.zero;
	public GameObject[] buttonlevel;
	public GameObject scrollview;
	public GameObject buttonhide;

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		SureName();
		// This saved resting spot is where the hide tween returns panel_top to.
		last_position = panel_top.localPosition;
	}

	void PlayAnimation (bool _ishide=false)
	{
		if(PlayerStateManager.instance)
		{
			current_level.text = PlayerStateManager.instance.CurrentLevel.ToString();
			// The size label comes from the level: 1 or below gives Baby, 2 to 10 gives Child, 11
			// to 18 gives Big Child, and 19 or more gives Adult.
			if(PlayerStateManager.instance.CurrentLevel <= 1)
			{
				current_size.text = "Baby";
			}
			else if(PlayerStateManager.instance.CurrentLevel <= 10)
			{
				current_size.text = "Child";
			}
			else if(PlayerStateManager.instance.CurrentLevel <= 18)
			{
				current_size.text = "Big Child";
			}
			else
			{
				current_size.text = "Adult";
			}
		}
		TweenPosition _tweennode = panel_top.GetComponent<TweenPosition>();
		_tweennode.enabled = true;
		if(_ishide)
		{
			// Hiding tweens from wherever the bar is now, so a bar caught mid-slide goes back
			// smoothly.
			_tweennode.from = new Vector3(panel_top.localPosition.x,panel_top.localPosition.y,panel_top.localPosition.z);
			_tweennode.to = last_position;
		}
		else
		{
			_tweennode.from = new Vector3(last_position.x,last_position.y,last_position.z);
			_tweennode.to = panel_top_move.localPosition;
		}
		// Rewinding first lets the same tween replay every time with its new from and to.
		_tweennode.ResetToBeginning();
		_tweennode.PlayForward();
	}

	public static void Show()
	{
		instance._Show();
	}
	
	public void _Show()
	{		
		if(_game_obj != null && !is_on)
		{
			if(MobileAdsManager.Instance)
				MobileAdsManager.Instance.HideBannerAds();
			
			_game_obj.SetActive(true);
			input_text.text = PlayerPrefsKey.GetGamePetNameData();
			is_on= true;
			ButtonLevelVisible();
		}
	}
	
	public static void Hide()
	{
		instance._Hide();
	}
	
	public void _Hide()
	{
		if(MobileAdsManager.Instance)
		{
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
		}
		
		gameObject.SetActive(false);
		is_on = false;
		HideMiddlePanel();
	}

	void ButtonLevelVisible()
	{
		// Stored levels start at 1, so _curr is a 0-based button index. For stored level 3, _curr
		// is 2: buttons 0 and 1 get LevelUnLock, button 2 gets LevelSelect, and button 3 onward
		// stay LevelLock.
		int _curr = PlayerPrefsKey.GetGameCurrentLevelData()-1;
		// The scroll view is centred only from the fifth button on.
		if(_curr>=4)
		{
			scrollview.GetComponentInChildren<UICenterOnChild>().CenterOn(buttonlevel[_curr].transform);
		}

		for(int i=0;i<buttonlevel.Length;i++)
		{
			UIButton _button = buttonlevel[i].GetComponent<UIButton>();
			if(i>_curr)
			{
				_button.normalSprite ="LevelLock";
			}
			else if (i == _curr)
			{
				buttonlevel[i].transform.Find("Sprite").gameObject.SetActive(false);
				_button.normalSprite ="LevelSelect";
			}
			else
			{
				buttonlevel[i].transform.Find("Sprite").gameObject.SetActive(false);
				_button.normalSprite ="LevelUnLock";
			}
		}
	}

	public void ShowMiddlePanle()
	{
		// When buttonhide is already showing, a second tap opens the name panel instead of
		// replaying the slide.
		if(buttonhide  && buttonhide.activeSelf)
		{
			UIHUD.instance.LoadName.gameObject.SetActive(true);
		}
		else
		{
			if(buttonhide) buttonhide.SetActive(true);
			PlayAnimation(false);
		}
	}	

	public void HideMiddlePanel()
	{
		if(buttonhide)  buttonhide.SetActive(false);
		PlayAnimation(true);
	}

	public void ClosePanelLevel()
	{
		Hide();
	}

	public void SureName()
	{
		input_text.text = PlayerPrefsKey.GetGamePetNameData();
	}

	public void ButtonShowLevelInfo(UILabel _label)
	{
		// Levels of 1 or below open no upgrade info.
		if(int.Parse(_label.text) <= 1)
		{
			return;	
		}
		UIHUD.instance.UpGrade.gameObject.SetActive(true);
		UIHUD.instance.UpGrade._Show(false,int.Parse(_label.text));
	}
}
