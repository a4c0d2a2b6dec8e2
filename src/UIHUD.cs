/*
 * Drives the main in-game HUD. It keeps five stat bars, the level bar and the coin label in step
 * with PlayerStateManager, and it moves the player between rooms by switching which room camera
 * and room-specific panels are active. Start fills the bars without animation and opens the stored
 * room; later refreshes animate the bars with TweenFill and show a fading percentage label. Each
 * room change goes through OpenScene, which may first show an interstitial or video ad and only
 * then call ChangeRoom, so CurrentRoom is set before the ad and read after it. Button handlers
 * also open shops, the mini-game scenes and rewarded ads that give coins or sleep.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using CrossPromo = Area730.CrossPromo;
public class UIHUD : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake. The static Show and Hide reach the HUD through it, so they only work
    /// after this component has run Awake.
    /// </summary>
    public static UIHUD instance;
    /// <summary>
    /// In select mode ChangeRoom hides all five stat buttons and shows again only the button of the
    /// current room, and a stored room of -2 starts in SelectRoom.
    /// </summary>
    public bool IsSelectMode = false;
    /// <summary>
    /// Found once in Awake. It supplies the stat values, the level, the experience and the current
    /// room for every refresh.
    /// </summary>
    PlayerStateManager playerstatemanager;

    [HideInInspector]
    public ScreenShotControl ScreenShot;
    #region Public Property
    public GameObject _game_obj;//主面板
    public GameObject pro_current;//状态栏
    public Transform button_shop; //商店按钮
    public Transform button_outdoor;
    public Transform button_indoor; //游戏按钮
    public Transform button_bathroom; //洗手的图片
    public Transform button_kitchenroom;
    public Transform button_bedroom;
    public UILabel labelcoin;//金币文字
    public UILabel labelDeco;

    public UILabel current_level; //当前等级
    public UISprite pro_currentExp; //经验
    #endregion

    void Awake()
    {
        instance = this;
        playerstatemanager = FindObjectOfType<PlayerStateManager>();
        ScreenShot = GetComponent<ScreenShotControl>();

        // A stored room number of -2 is replaced before Start reads the current room: SelectRoom in
        // select mode, otherwise OutDoor.
        if (IsSelectMode && PlayerPrefsKey.CurrentRoomNumber == -2)
            PlayerPrefsKey.CurrentRoomNumber = (int)PlayerStateManager.Room.SelectRoom;
        else if (PlayerPrefsKey.CurrentRoomNumber == -2)
            PlayerPrefsKey.CurrentRoomNumber = (int)PlayerStateManager.Room.OutDoor;
    }

    void Start()
    {
        // Passing true sets every bar's fill directly instead of tweening from its previous fill.
        InitPanelData(true);
        // is_first_load set to true skips both the same-room shortcut and the ad logic in
        // OpenScene. The stored room is therefore built at once, even though it equals the current
        // room.
        OpenScene(playerstatemanager.GetCurrentRoom(), true);
    }

    void InitPanelData(bool _is_first = false)
    {
        // Refreshes in a fixed order: the level bar, the five stat bars with their header sprites,
        // the coin label and the shop button's header sprite. _is_first chooses between direct
        // fills and tweens.
        ChangeCurrentLevelData();

        ChangeValueOutDoor(_is_first);

        ChangevalueInDoor(_is_first);

        ChangevalueBathRoom(_is_first);

        ChangeValueBedRoom(_is_first);

        ChangeValuekithenRoom(_is_first);

        ChangeCurrentCoin();

        ChangeButtonBgFront(button_shop);;
    }


    /// <summary>
    /// 显示主面板
    /// </summary>
    public static void Show()
    {
        // Static entry point that forwards to the singleton. It fails with a null reference if no
        // UIHUD has run Awake yet.
        instance._Show();
    }

    public void _Show()
    {
        if (_game_obj != null)
            _game_obj.SetActive(true);

        // The more-apps button comes back only in the rooms where ChangeRoom also shows it: every
        // room except OutDoor, DressRoom and SelectRoom.
        if (CurrentRoom != PlayerStateManager.Room.OutDoor &&
            CurrentRoom != PlayerStateManager.Room.DressRoom &&
            CurrentRoom != PlayerStateManager.Room.SelectRoom)
        {
            if (MoreAppsHandler.Instance != null)
                MoreAppsHandler.Instance.ShowButton();
        }
    }

    /// <summary>
    /// 关闭主面板
    /// </summary>
    public static void Hide()
    {
        instance._Hide();
    }

    public void _Hide()
    {
        // Hiding the HUD also hides the more-apps button, whatever the room.
        if (_game_obj != null)
            _game_obj.SetActive(false);
        if (MoreAppsHandler.Instance != null)
            MoreAppsHandler.Instance.HideButton();
    }

    #region Value Set
    /// <summary>
    /// 设置当前的金币
    /// </summary>
    public void ChangeCurrentCoin()
    {
        // Reads the stored coin total, so this must be called after any coin change for the label
        // to match.
        labelcoin.text = PlayerPrefsKey.GetGameCoins().ToString();
    }

    public void ChangeCurrentLevelData()
    {
        // The level label and the level bar are each optional; a null reference just skips that
        // part.
        if (current_level != null)
            current_level.text = string.Empty + playerstatemanager.CurrentLevel.ToString();

        // The target is CurrentExp divided by GetLevelExp, the share of this level's experience
        // already earned. ChangeLevelValue compares it with the current fill to decide whether the
        // bar must wrap past a level-up.
        if (pro_currentExp != null)
            ChangeLevelValue(pro_currentExp.transform, pro_currentExp.fillAmount, playerstatemanager.CurrentExp / playerstatemanager.GetLevelExp());
    }

    public void ChangeValueOutDoor(bool _is_first = false)
    {
        // Each stat refresh first renews the button's header sprite, then updates its bars from
        // the matching PlayerStateManager value.
        ChangeButtonBgFront(button_outdoor);
        ChangePlayerStateValue(button_outdoor, playerstatemanager.PlayerValueHappy, _is_first);
    }

    public void ChangevalueInDoor(bool _is_first = false)
    {
        ChangeButtonBgFront(button_indoor);
        ChangePlayerStateValue(button_indoor, playerstatemanager.PlayerValueIntelligence, _is_first);
    }

    public void ChangevalueBathRoom(bool _is_first = false)
    {
        ChangeButtonBgFront(button_bathroom);
        ChangePlayerStateValue(button_bathroom, playerstatemanager.PlayerValueClean, _is_first);
    }

    public void ChangeValuekithenRoom(bool _is_first = false)
    {
        ChangeButtonBgFront(button_kitchenroom);
        ChangePlayerStateValue(button_kitchenroom, playerstatemanager.PlayerValueHunger, _is_first);
    }

    public void ChangeValueBedRoom(bool _is_first = false)
    {
        ChangeButtonBgFront(button_bedroom);
        ChangePlayerStateValue(button_bedroom, playerstatemanager.PlayerValueSleep, _is_first);
    }

    void ChangeButtonBgFront(Transform _button)
    {
        // The sprite name is "DownBgFront" followed by the player keyword from PlayerPrefsKey, so
        // each keyword needs a matching sprite. The button must have a child named SpriteFront.
        _button.Find("SpriteFront").GetComponent<UISprite>().spriteName = "DownBgFront" + PlayerPrefsKey.GetPlayerkeyWords();
    }


    /// <summary>
    /// 更改对应的数据
    /// </summary>
    void ChangePlayerStateValue(Transform _button, float _value, bool _is_first = false)
    {
        // Stat values are on a 0–100 scale. At 30 or below, the SpriteProgressBg child is turned
        // on as a warning. For example, a value of 25 shows the warning, fills SpriteProgress to
        // 0.25 and fills SpriteProgress1 to 0.27.
        if (_value <= 30)
        { 
            _button.Find("SpriteProgressBg").gameObject.SetActive(true);//对应属性值低于30%，就变成快要失去
        }
        else
        {
            _button.Find("SpriteProgressBg").gameObject.SetActive(false);
        }


        if (_is_first)
        {
            _button.Find("SpriteProgress").GetComponent<UISprite>().fillAmount = _value / 100;
            // The second bar sits 0.02 ahead of the main one, so it shows as a thin strip past the
            // main fill.
            _button.Find("SpriteProgress1").GetComponent<UISprite>().fillAmount = (_value / 100 + 0.02f);
        }
        else
        {
            // On later refreshes both bars tween from their present fill. Only the main bar
            // (false) starts the percentage label; the back bar (true) only animates.
            ChangeValue(_button.Find("SpriteProgress"), _button.Find("SpriteProgress").GetComponent<UISprite>().fillAmount, _value / 100,false);
            ChangeValue(_button.Find("SpriteProgress1"), _button.Find("SpriteProgress1").GetComponent<UISprite>().fillAmount, _value / 100 + 0.02f,true);
        }
    }
    /// <summary>
    /// 更改数值大小
    /// </summary>
    /// <param name="_progress_bar"></param>
    /// <param name="_current_value"></param>
    /// <param name="_next_value"></param>
    void ChangeValue(Transform _progress_bar, float _current_value, float _next_value,bool _is_back_bar = false)
    {
        // Reuses the bar's TweenFill. Calling ResetToBeginning before PlayForward restarts it,
        // even if an earlier tween was still running.
        var _tween = _progress_bar.GetComponent<TweenFill>();
        _tween.enabled = true;
        _tween.from = _current_value;
        _tween.to = _next_value;
        // The duration grows with the distance moved. Going from 0.50 to 0.30 takes 0.2 × 10 = 2 s
        // for the main bar and 0.2 × 5 = 1 s for the back bar, so the back bar reaches its target
        // first.
        if (_is_back_bar)
            _tween.duration = Mathf.Abs(_current_value - _next_value) * 5;
        else
            _tween.duration = Mathf.Abs(_current_value - _next_value) * 10;
        _tween.style = UITweener.Style.Once;
        _tween.ResetToBeginning();
        _tween.PlayForward();

        // Only the main bar drives the percentage label, so each stat refresh starts one label
        // coroutine.
        if (!_is_back_bar)
            StartCoroutine(ChangeLabelValue(_progress_bar,_next_value));
    }
    /// <summary>
    /// 设置等级值
    /// </summary>
    /// <param name="_progress_bar"></param>
    /// <param name="_current_value"></param>
    /// <param name="_next_value"></param>
    void ChangeLevelValue(Transform _progress_bar, float _current_value, float _next_value)
    {
        // The tween and the target are stored in LevelFill and value_next so that DelayLevelValue
        // can finish a wrap-around later.
        var _tween = _progress_bar.GetComponent<TweenFill>();
        _tween.enabled = true;
        LevelFill = _tween;
        value_next = _next_value;
        // A target below the current fill means a level was gained. With a fill of 0.8 and a new
        // ratio of 0.2, the bar first runs from 0.8 to 1 over 0.2 × 5 = 1 s. DelayLevelValue is
        // scheduled after that 1 s and runs the bar from 0 to 0.2.
        if (_current_value > _next_value && _current_value < 1)
        {
            _tween.from = _current_value;
            _tween.to = 1;
            _tween.duration = Mathf.Abs(1 - _current_value) * 5;

            // Cancelling a pending DelayLevelValue stops a quick second level-up from triggering
            // two refills. The latest value_next is the one used.
            if (IsInvoking("DelayLevelValue"))
                CancelInvoke("DelayLevelValue");
            Invoke("DelayLevelValue", _tween.duration);
 
        }
        else if (_current_value < 1)
        {
            // Same level: the bar tweens straight from the current fill to the new ratio, up or
            // down.
            _tween.from = _current_value;
            _tween.to = _next_value;

            _tween.duration = Mathf.Abs(_current_value - _next_value) * 5;
            
        }
        else
        {
            // A fill already at 1 or more is treated as full from the previous level, so the bar
            // restarts from 0. A target of 0.4 then takes 2 s.
            _tween.from = 0;
            _tween.to = _next_value;
            _tween.duration = _next_value * 5;
        }

        _tween.style = UITweener.Style.Once;
        _tween.ResetToBeginning();
        _tween.PlayForward();

    }
    /// <summary>
    /// Target ratio saved by ChangeLevelValue for the second half of a level-up animation.
    /// </summary>
    float value_next;
    /// <summary>
    /// Level bar tween saved by ChangeLevelValue for DelayLevelValue to reuse.
    /// </summary>
    TweenFill LevelFill;
    void DelayLevelValue()
    {
        // Runs through Invoke once the fill-to-full tween has had time to finish. It then refills
        // from empty to the saved ratio at 5 s per full bar.
        LevelFill.from = 0;
        LevelFill.to = value_next;
        LevelFill.duration = value_next * 5;
        LevelFill.style = UITweener.Style.Once;
        LevelFill.ResetToBeginning();
        LevelFill.PlayForward();
        
    }

    /// <summary>
    /// A single cached 0.2 s wait is shared by every label coroutine, so polling does not create a
    /// new object at each step.
    /// </summary>
    WaitForSeconds waitsecond = new WaitForSeconds(0.2f);
    /// <summary>
    /// 显示数值
    /// </summary>
    /// <param name="_progress_bar"></param>
    /// <param name="_next_value"></param>
    /// <returns></returns>
    IEnumerator ChangeLabelValue(Transform _progress_bar,float _next_value)
    {
        // The label is the CurrentValue sibling of the bar under the same button. It is made
        // visible at full opacity before counting starts.
        UILabel _label = _progress_bar.parent.Find("CurrentValue").GetComponent<UILabel>();
        _label.gameObject.SetActive(true);
        _label.alpha = 1;
        UISprite _sprite = _progress_bar.GetComponent<UISprite>();
        TweenFill _tween = _progress_bar.GetComponent<TweenFill>();
        // The label follows the animated fill, polled every 0.2 s and truncated, so 0.456 shows
        // "45%". The loop ends once the fill tween has finished, also after a later refresh
        // retargeted it.
        while (true)
        {
            _label.text = (int)(_sprite.fillAmount * 100) + "%";
            if (!_tween.enabled)
                break;
            yield return waitsecond;
        }
        // After counting stops, the label stays for 0.5 s. Its TweenAlpha is then restarted from
        // the beginning to fade it.
        yield return new WaitForSeconds(0.5f);
        var _tweenalpha = _label.GetComponent<TweenAlpha>();
        _tweenalpha.enabled = true;
        _tweenalpha.style = UITweener.Style.Once;
        _tweenalpha.ResetToBeginning();
        _tweenalpha.PlayForward();
    }


    #endregion

    public void OnFinshTextValueChange(GameObject _obj)
    {
        // Deactivates whatever object it is given.
        _obj.SetActive(false);
    }


    #region Change Room

    /// <summary>
    /// 打开皮肤选择场景
    /// </summary>
    public void OpenSelectScene()
    {
        // Room buttons ignore clicks while PlayerPrefsKey reports the pointer over a UGUI element,
        // so a tap on an overlay does not also change the room.
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        Debug.Log("OpenSelectScene");
        OpenScene(PlayerStateManager.Room.SelectRoom, false);
    }

    /// <summary>
    /// 打开房间外的场景
    /// </summary>
    public void OpenOutDoorScene()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        OpenScene(PlayerStateManager.Room.OutDoor, false);
    }
    /// <summary>
    /// 打开客厅
    /// </summary>
    public void OpenLivingRoomScene()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        OpenScene(PlayerStateManager.Room.LivingRoom, false);
    }
    /// <summary>
    /// 打开厨房
    /// </summary>
    public void OpenKitchenScene()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        OpenScene(PlayerStateManager.Room.Kitchenroom, false);
    }
    /// <summary>
    /// 打开卧室
    /// </summary>
    public void OpenBedRoomScene()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        OpenScene(PlayerStateManager.Room.BedRoom, false);
    }

      


    /// <summary>
    /// 打开换衣间
    /// </summary>
    public void OpenDressScene()
    {
        
        // The room being left is stored in BeforeRoom before the switch, while GetCurrentRoom
        // still returns it.
        PlayerPrefsKey.BeforeRoom = playerstatemanager.GetCurrentRoom();
        OpenScene(PlayerStateManager.Room.DressRoom, false);
        

    }


    /// <summary>
    /// 打开浴室
    /// </summary>
    public void OpenBathScene()
    {

        // As for the dress room, BeforeRoom keeps the room being left.
        PlayerPrefsKey.BeforeRoom = playerstatemanager.GetCurrentRoom();
        OpenScene(PlayerStateManager.Room.BathRoom, false);

    }

    /// <summary>
    /// Per-room cameras and panels. ChangeRoom turns them off, then turns on the ones for the
    /// target room.
    /// </summary>
    public GameObject select_panel;
    public GameObject select_camera;
    public GameObject outdoor_camera;
    public GameObject livingroom_camera;
    public GameObject kitchen_camera;
    public GameObject bedroom_camera1;
    public GameObject bedroom_camera2;
    public GameObject dress_camera;
    public GameObject bath_camera;
    public GameObject _panelfoodcount;
    public GameObject _buttonsleep;
    public GameObject _buttonsleepAds;
    public GameObject _buttonsnapsleepfood;

    //当前场景
    PlayerStateManager.Room CurrentRoom;

    //切换场景

    void OpenScene(PlayerStateManager.Room _room, bool is_first_load = false)
    {

        // Choosing the room that is already active only refreshes the HUD with animated bars, with
        // no ad and no room change.
        if (_room == playerstatemanager.GetCurrentRoom() && !is_first_load)
        {
            InitPanelData(false);
            return;
        }
        // CurrentRoom is set now because ChangeRoom may run later from an ad callback and reads
        // the target from this field.
        CurrentRoom = _room;

        #region Ads And CrossPromo

        //ads
        if (!is_first_load)
        {

            // changeRoomNumber counts room changes since the last ad. Each branch that shows an ad
            // resets it and increments changeRoomShowAdsNumber.
            PlayerPrefsKey.changeRoomNumber++;

            // The first choice is the interstitial from MobileAdsManager. ChangeRoom is deferred
            // to AdsCallBack, so the room changes only when the ad's close event fires.
            if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && PlayerPrefsKey.CanShowAds)
            {
                PlayerPrefsKey.changeRoomShowAdsNumber++;
                PlayerPrefsKey.changeRoomNumber = 0;
                MobileAdsManager.Instance.InterstitialClosed += AdsCallBack;
                MobileAdsManager.Instance.ShowInterstitialAds(string.Empty);
            }
            else if (Advertisement.IsReady("video") && PlayerPrefsKey.CanShowAds)
            {
                // The video placement is shown at most once per 10 s, measured from PreviousTime,
                // which the callback updates. Within those 10 s the room changes at once. The
                // callback changes the room whatever the ShowResult is.
                if (Time.time - PlayerPrefsKey.PreviousTime >= 10.0f)
                {
                    PlayerPrefsKey.changeRoomShowAdsNumber++;
                    PlayerPrefsKey.changeRoomNumber = 0;
                    Advertisement.Show("video", new ShowOptions()
                    {
                        resultCallback = delegate (ShowResult result)
                      {
                          PlayerPrefsKey.PreviousTime = Time.time;
                          ChangeRoom();
                      }
                    });
                }
                else
                {
                    ChangeRoom();
                }
                //缓存视频广告
                if (MobileAdsManager.Instance && !MobileAdsManager.Instance.IsInterstitialReady)
                    MobileAdsManager.Instance.RequestInterstitial();
            }
            else
            {
                // With no ad available, the cross-promotion window opens while IsFirstMore holds.
                // An interstitial is requested for next time, and the room changes without
                // waiting.
                if (PlayerPrefsKey.IsFirstMore)
                    CrossPromo.CrossPromoController.Instance.ShowPromoWindow();
                if (MobileAdsManager.Instance && !MobileAdsManager.Instance.IsInterstitialReady)
                    MobileAdsManager.Instance.RequestInterstitial();
                ChangeRoom();
            }
        }
        else ChangeRoom();
        #endregion
    }

    /// <summary>
    /// Unsubscribes before changing the room, which makes it a one-shot handler: a later
    /// interstitial close does not change the room again.
    /// </summary>
    void AdsCallBack()
    {
        MobileAdsManager.Instance.InterstitialClosed -= AdsCallBack;
        ChangeRoom();
    }

    /// <summary>
    /// Applies CurrentRoom in three stages. It first turns off every room camera and room-specific
    /// control, then records the room in PlayerStateManager, and finally turns on the camera and
    /// controls of the new room.
    /// </summary>
    void ChangeRoom()
    {
        #region 更多按键
        //////显示获取隐藏更多按键
        if (CurrentRoom == PlayerStateManager.Room.OutDoor ||
            CurrentRoom == PlayerStateManager.Room.DressRoom ||
            CurrentRoom == PlayerStateManager.Room.SelectRoom)
        {
            if (MoreAppsHandler.Instance != null)
                MoreAppsHandler.Instance.HideButton();
        }
        else
        {
            if (MoreAppsHandler.Instance != null)
                MoreAppsHandler.Instance.ShowButton();
        }
        #endregion
        // The target is copied into a local before the cameras are reset; this local is the value
        // passed to SetCurrentRoom.
        PlayerStateManager.Room _current = CurrentRoom;
        //关闭掉当前屋子的
        #region Hide Camera
        if (outdoor_camera.activeSelf)
            outdoor_camera.SetActive(false);

        if (livingroom_camera.activeSelf)
            livingroom_camera.SetActive(false);

        if (kitchen_camera.activeSelf)
            kitchen_camera.SetActive(false);

        if (bedroom_camera1.activeSelf)
            bedroom_camera1.SetActive(false);

        if (bedroom_camera2.activeSelf)
            bedroom_camera2.SetActive(false);

        if (dress_camera.activeSelf)
            dress_camera.SetActive(false);

        if (bath_camera.activeSelf)
            bath_camera.SetActive(false);

        // The select camera is reset only in select mode, but the SelectRoom branch below turns it
        // on in either mode.
        if (IsSelectMode && select_camera.activeSelf)
            select_camera.SetActive(false);
        #endregion

        // In select mode all five stat buttons are hidden here, and the room branch below turns on
        // only the button of the room being entered.
        if (IsSelectMode)
        {
     
            if (button_outdoor.gameObject.activeSelf)
                button_outdoor.gameObject.SetActive(false);

            if (button_indoor.gameObject.activeSelf)
                button_indoor.gameObject.SetActive(false);

            if (button_bathroom.gameObject.activeSelf)
                button_bathroom.gameObject.SetActive(false);

            if (button_kitchenroom.gameObject.activeSelf)
                button_kitchenroom.gameObject.SetActive(false);

            if (button_bedroom.gameObject.activeSelf)
                button_bedroom.gameObject.SetActive(false);

        }

        if (IsSelectMode)
        {
             select_panel.SetActive(false);
        }
        #region 变更主界面UI
        // The kitchen food counter and the three sleep buttons start hidden; only the kitchen and
        // bedroom branches turn theirs back on.
        _panelfoodcount.SetActive(false);
        _buttonsleep.SetActive(false);
        _buttonsnapsleepfood.SetActive(false);
        _buttonsleepAds.SetActive(false);
        #endregion
        //设置当前房间编号
        playerstatemanager.SetCurrentRoom(_current);

        //更改相机和创建新的地图
        if (_current == PlayerStateManager.Room.OutDoor)
        {
            // Outdoors shows the outdoor scene's common panel and hides the living room's. The
            // other rooms hide the outdoor panel.
            if(UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(true);

            if (UILivingRoom.instance)
                UILivingRoom.instance.HideCommon();

            outdoor_camera.SetActive(true);

            if (IsSelectMode)
            {
               
                if (!button_outdoor.gameObject.activeSelf)
                    button_outdoor.gameObject.SetActive(true);

            }
            // labelDeco is given the room's name only when that label is already active.
            if (labelDeco.gameObject.activeSelf)
                labelDeco.text = "OutDoor";
        }
        else if (_current == PlayerStateManager.Room.LivingRoom)
        {
            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

            if (UILivingRoom.instance)
                UILivingRoom.instance.ShowCommon();
            livingroom_camera.SetActive(true);

            if (IsSelectMode)
            {
           
                if (!button_indoor.gameObject.activeSelf)
                    button_indoor.gameObject.SetActive(true);
            }


            if (labelDeco.gameObject.activeSelf)
            {
                labelDeco.text = "LivingRoom";
            }
        }
        else if (_current == PlayerStateManager.Room.Kitchenroom)
        {
            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

            if (UILivingRoom.instance)
                UILivingRoom.instance.HideCommon();

            kitchen_camera.SetActive(true);
            _panelfoodcount.SetActive(true);

            if (IsSelectMode)
            {
           
                if (!button_kitchenroom.gameObject.activeSelf)
                    button_kitchenroom.gameObject.SetActive(true);

            }
            if (labelDeco.gameObject.activeSelf)
            {
                labelDeco.text = "Kitchen";
            }
        }
        else if (_current == PlayerStateManager.Room.BedRoom)
        {
            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

            if (UILivingRoom.instance)
                UILivingRoom.instance.HideCommon();

            // Which of the two bedroom cameras is used depends on Application.productName. The
            // three listed names get bedroom_camera2, and any other name gets bedroom_camera1.
            switch (Application.productName)
            {
                case "Talking Puppy":
                case "Talking Husky Dog":
                case "Talking PuppyAndChick":
                    bedroom_camera2.SetActive(true);
                    break;
                default:
                    bedroom_camera1.SetActive(true);
                    break;

            }

            _buttonsleep.SetActive(true);
            if (IsSelectMode)
            {
           
                if (!button_bedroom.gameObject.activeSelf)
                    button_bedroom.gameObject.SetActive(true);

            }

            // With at least one SyrupEnergy and sleep at 60 or below, the food button is shown.
            // Otherwise the ad button appears only when a reward ad can be shown and sleep is 30
            // or below. With sleep at 45 and no SyrupEnergy, neither button appears.
            if (PlayerPrefsKey.GetCurrentFoodNum("SyrupEnergy") >= 1 && PlayerPrefsKey.GetStateSleepData() <= 60)
            {
                _buttonsnapsleepfood.SetActive(true);
                _buttonsleepAds.SetActive(false);
            }
            else
            {
                _buttonsnapsleepfood.SetActive(false);
                if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward && PlayerPrefsKey.GetStateSleepData() <= 30)
                {
                    _buttonsleepAds.SetActive(true);
                }
                else
                {
                    _buttonsleepAds.SetActive(false);
                }
            }


            if (labelDeco.gameObject.activeSelf)
            {
                labelDeco.text = "BedRoom";
            }
        }
        else if (_current == PlayerStateManager.Room.DressRoom)
        {

            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);
            if (UILivingRoom.instance)
                UILivingRoom.instance.HideCommon();

            if (UIDressUp.instance)
                UIDressUp.instance.ShowCommon();

            // The dress room closes the shop, hides the whole HUD and shows UIFurnitureInfo. _Show
            // would also keep the more-apps button hidden in this room.
            ButtonShopHide();
            Hide();
            dress_camera.SetActive(true);
            if (labelDeco.gameObject.activeSelf)
            {
                labelDeco.text = "DressRoom";
            }
            UIFurnitureInfo.Show();
        }

        else if (_current == PlayerStateManager.Room.BathRoom)
        {
            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

            if (UILivingRoom.instance)
                UILivingRoom.instance.HideCommon();

            if (UIDressUp.instance)
                UIDressUp.instance.HideCommon();

            bath_camera.SetActive(true);
            if (IsSelectMode)
            {
           
                if (!button_bathroom.gameObject.activeSelf)
                    button_bathroom.gameObject.SetActive(true);
            }

            if (labelDeco.gameObject.activeSelf)
            {
                labelDeco.text = "BathRoom";
            }
        }
        else if (_current == PlayerStateManager.Room.SelectRoom)
        {
            // SelectRoom only switches the outdoor panel, the select camera and the selection
            // panel; it does not touch the living-room or dress-up panels.
            if (UIOutDoor.instance)
                UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

            select_camera.SetActive(true);

            select_panel.SetActive(true);
        }
    }

    #endregion



    #region Button

    public GameObject _panelshop;
    public GameObject _buttonshop;

    /// <summary>
    /// 商店按钮
    /// </summary>
    public void ButtonShop()
    {
        // Toggles the shop panel. While the panel is open, the shop button's sprite and its two
        // children get depths 10, 11 and 12; ButtonShopHide sets them back to 1, 2 and 3.
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        if (_panelshop.activeSelf)
            ButtonShopHide();
        else
        {
           
            _panelshop.SetActive(true);
        }

        if (!_panelshop.activeSelf) return;
        _buttonshop.GetComponent<UISprite>().depth = 10;
        _buttonshop.transform.Find("Sprite").GetComponent<UISprite>().depth = 11;
        _buttonshop.transform.Find("SpriteFront").GetComponent<UISprite>().depth = 12;
    }

    public void ButtonShopHide()
    {
        if (_panelshop.activeSelf)
        {
            _panelshop.SetActive(false);
        }

        // The depths are reset even when the panel was already closed, so other handlers call this
        // unconditionally.
        _buttonshop.GetComponent<UISprite>().depth = 1;
        _buttonshop.transform.Find("Sprite").GetComponent<UISprite>().depth = 2;
        _buttonshop.transform.Find("SpriteFront").GetComponent<UISprite>().depth = 3;
    }



    public UIPanelLevel panellevel;
    public UIUpgrade UpGrade;
    public UIPanelLoadName LoadName;
    public UIFoodShop FoodShop;
    /// <summary>
    /// 打开食物商店
    /// </summary>
    public void ButtonFood()
    {
        // Opening the food shop sets the animal's state to Stop, closes the shop panel, and hides
        // the HUD and the common panels of both scenes.
        FoodShop.gameObject.SetActive(true);
        FoodShop._Show();
        RepeatStateMachine animal = FindObjectOfType<RepeatStateMachine>();
        if (animal)
        {
            animal.currentState = RepeatStateMachine.AnimalsStates.Stop;
        }
        SoundsManager.Instance.ButtonClick();
        ButtonShopHide();

        Hide();

        if(UIOutDoor.instance)
            UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);

        if (UILivingRoom.instance)
            UILivingRoom.instance.transform.Find("Panel_Common").gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开装饰窗口
    /// </summary>
    public void ButtonDecoration()
    {
        // Follows the same steps as ButtonFood, but ends by showing UIFurnitureInfo.
        RepeatStateMachine animal = FindObjectOfType<RepeatStateMachine>();
        if (animal)
        {
            animal.currentState = RepeatStateMachine.AnimalsStates.Stop;
        }
        SoundsManager.Instance.ButtonClick();
        ButtonShopHide();

        Hide();
        UIFurnitureInfo.Show();
    }


    public void ButonCoin()
    {
    }





    /// <summary>
    /// 打开装扮界面
    /// </summary>
    public void ButtonDress()
    {
        // Goes through OpenDressScene, so BeforeRoom is recorded and an ad may show before the
        // dress room opens.
        SoundsManager.Instance.ButtonClick();
        OpenDressScene();
        ButtonShopHide();

        Hide();
    }

    /// <summary>
    /// 打开小游戏
    /// </summary>
    public void SmallGames()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        // The active scene's name is stored under PreviousScene, and the banner is hidden before
        // the scene is left.
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
        if(MobileAdsManager.Instance)
            MobileAdsManager.Instance.HideBannerAds();

        // While IsFirstGameAds is set, it is cleared and Games loads with no ad. After that, the
        // integer Random.Range(0, 3) returns 0, 1 or 2, so a ready interstitial is tried on about
        // one visit in three. That branch does not call LoadScene; it passes "Games" to
        // ShowInterstitialAds.
        if (PlayerPrefsKey.IsFirstGameAds)
        {
            PlayerPrefsKey.IsFirstGameAds = false;
            SceneManager.LoadScene("Games");
        }
        else
        {
            int _ads_roll = Random.Range(0, 3);

            if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsInterstitialReady && _ads_roll == 1)
            {
                MobileAdsManager.Instance.ShowInterstitialAds("Games");
            }
            else
            {
                SceneManager.LoadScene("Games");
            }
        }


    }

    /// <summary>
    /// 打开行走场景
    /// </summary>
    public void WalkScene()
    {
        // Follows the same steps as SmallGames, but always loads LoadingWalk, with no ad.
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
        if(MobileAdsManager.Instance)
            MobileAdsManager.Instance.HideBannerAds();

        SceneManager.LoadScene("LoadingWalk");
    }


    #endregion


    #region SleepPanel及操作

    /// <summary>
    /// 食用睡眠食物加速睡眠
    /// </summary>
    public void ButtonSnapSleepFood()
    {
        //设置睡眠满值
        PlayerPrefsKey.AddCurrentFood("SyrupEnergy", -1, 5);
        // After the SyrupEnergy call above, sleep is set with ChangeValueSleep(100, true), and
        // MouseZoon.Start is called again for the particle effect.
        if (PlayerStateManager.instance)
            PlayerStateManager.instance.ChangeValueSleep(100, true);
        //设置粒子动画
        if (MouseZoon.instance)
            MouseZoon.instance.Start();
        //刷新面板
        if (PlayerPrefsKey.GetCurrentFoodNum("SyrupEnergy") >= 1 && PlayerPrefsKey.GetStateSleepData() <= 60)
        {
            // The food button stays visible only while SyrupEnergy is still at least 1 and sleep
            // is at or below 60. The else branch leaves the ad button as it was.
            _buttonsnapsleepfood.SetActive(true);
            _buttonsleepAds.SetActive(false);//播放视频满足多少败
        }
        else
        {
            _buttonsnapsleepfood.SetActive(false);
        }
    }



    /// <summary>
    /// 看视频加速睡眠
    /// </summary>
    public void ButtonAdsGetSleep()
    {
        // The "rewardedVideo" placement is tried first and rewards only a Finished result.
        // Otherwise the MobileAdsManager rewarded ad is used with a one-shot close handler. If
        // neither ad is ready, nothing happens.
        if (Advertisement.IsReady("rewardedVideo"))
        {

            Advertisement.Show("rewardedVideo", new ShowOptions()
            {
                resultCallback = delegate (ShowResult result)
                {
                    if (result == ShowResult.Finished)
                        SleepAdsFished();
                }
            });
        }
        else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady)
        {
            MobileAdsManager.Instance.RewardAdClosed += SleedRewardAdCall;
            MobileAdsManager.Instance.ShowRewardedAd();
        }
    }

    void SleedRewardAdCall()
    {
        // Removing the handler before the check keeps one close event from granting sleep twice.
        // The reward also needs IsRewardFinished.
        MobileAdsManager.Instance.RewardAdClosed -= SleedRewardAdCall;
        if (MobileAdsManager.Instance.IsRewardFinished)
        {
            SleepAdsFished();
        }

    }

    void SleepAdsFished()
    {
        // Both ad paths add sleep with ChangeValueSleep(50, true) and start the particle effect
        // again.
        if (PlayerStateManager.instance)
            PlayerStateManager.instance.ChangeValueSleep(50, true);
        //设置粒子动画
        if (MouseZoon.instance)
            MouseZoon.instance.Start();

        // The ad button stays visible only while sleep is still 30 or below after the reward.
        if (PlayerPrefsKey.GetStateSleepData() <= 30)
        {
            _buttonsleepAds.SetActive(true);//播放视频满足多少败
        }
        else
        {
            _buttonsleepAds.SetActive(false);
        }
    }



    #endregion

    /// <summary>
    /// 等级升级图标
    /// </summary>
    public void ButtonLevelShow()
    {
        // The panel's _Show runs before its object is activated.
        panellevel._Show();
        panellevel.gameObject.SetActive(true);
    }

    #region Ads

    public GameObject AdsPanel;

    public void ShowAdsPanel()
    {
        // Only opens the prompt; WatchAds and CloseAdsPanel close it.
        AdsPanel.SetActive(true);
    }
    /// <summary>
    /// 观看广告
    /// </summary>
    public void WatchAds()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {

            // While the "rewardedVideo" ad plays, the animal is set to Stop. The callback grants
            // 50 coins only on Finished, but always sets the animal back to Idle.
            RepeatStateMachine repeat = FindObjectOfType<RepeatStateMachine>();
       
            if (repeat)
            {
                repeat.currentState = RepeatStateMachine.AnimalsStates.Stop;
            }
            Advertisement.Show("rewardedVideo", new ShowOptions()
            {
                resultCallback = delegate (ShowResult result)
                {
                   

                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefsKey.AddGameCoins(50);
                        labelcoin.text = PlayerPrefsKey.GetGameCoins().ToString();
                    }

                    if (repeat)
                    {
                        repeat.currentState = RepeatStateMachine.AnimalsStates.Idle;
                    }
                }
            });
        }
        else if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady)
        {
            // This path does not stop the animal first. RewardAdCall pays 50 coins and sets the
            // animal to Idle only when the reward finished.
            MobileAdsManager.Instance.RewardAdClosed += RewardAdCall;
            MobileAdsManager.Instance.ShowRewardedAd();
        }

        // The prompt closes right away, even when no ad was ready.
        AdsPanel.SetActive(false);
    }
    void RewardAdCall()
    {
        // Removing itself first means each rewarded ad pays out at most once through this handler.
        MobileAdsManager.Instance.RewardAdClosed -= RewardAdCall;
        if (MobileAdsManager.Instance.IsRewardFinished)
        {
            PlayerPrefsKey.AddGameCoins(50);
            labelcoin.text = PlayerPrefsKey.GetGameCoins().ToString();

            RepeatStateMachine animal = FindObjectOfType<RepeatStateMachine>();
            if (animal)
            {
                animal.currentState = RepeatStateMachine.AnimalsStates.Idle;
            }
        }
    }

    public void CloseAdsPanel()
    {
        // Declining the prompt sets any RepeatStateMachine found back to Idle.
        AdsPanel.SetActive(false);
        RepeatStateMachine animal = FindObjectOfType<RepeatStateMachine>();
        if (animal)
        {
            animal.currentState = RepeatStateMachine.AnimalsStates.Idle;
        }
    }
    #endregion


    #region MoreApp
    //显示更多app面板
    public GameObject MoreAppPanel2;

    //开看更多按钮
    public void ShowMoreApp()
    {
        if (PlayerPrefsKey.IsMouseOverUGUI) return;
        // The more-apps panel does not open while a screenshot is being taken or while the
        // screenshot panel is open.
        if (ScreenShot.IsTakeShot || ScreenShot.ScreenShotPanel.activeSelf) return;

        MoreAppPanel2.SetActive(true);
    }
    public GameObject DownLoadPanel;
    //关闭更多
    public void CloseMoreApp()
    {
        // Closing also hides DownLoadPanel if it was left open.
        if(DownLoadPanel.activeSelf)
            DownLoadPanel.SetActive(false);

        MoreAppPanel2.SetActive(false);
    }

    #endregion

}
