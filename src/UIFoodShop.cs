/*
 * Drives a two-level food shop: a shop page of category buttons, and a food page that flips
 * between category pages with DOTween slides. _Show opens the shop page. ButtonFood moves to the
 * food page for the picked category, and ButtonLeft/ButtonRight step current_panel_tag around
 * foodlist with wrap-around. ButtonExit steps back from the food page to the shop page, then from
 * the shop out to the HUD. current_panel_tag indexes foodlist, _down_label and _panel_lock
 * together, and ShowPanelShop indexes _panel_lock by buttonshop_list position. Items dropped into
 * the cart are cloned and kept in snap_food_list until the shop closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class UIFoodShop : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and the static Show/Hide go through it, so they work only once this component
    /// has woken.
    /// </summary>
    public static UIFoodShop instance;

    public GameObject _game_obj;

    public GameObject panelshop;    // 购物界面
    public GameObject panelfooddown;	// 食物界面
    public GameObject foodgameobj;	// 食物3D界面

    public GameObject[] buttonshop_list;	// 食物按钮组
    public GameObject[] foodlist;	// 食物内容组

    private string[] _down_label = new string[]{"Syrup", "Bread", "Fruit", "Vegetables", "Juice", "Hamburgers", "Can"};
    /// <summary>
    /// Minimum level for each category, in _down_label order; a category is open when the current
    /// level is at least its entry. At level 7, indices 0 to 2 are open and index 3 (needs 9) is
    /// locked.
    /// </summary>
    private int[] _panel_lock = new int[]{0, 0, 5, 9, 14, 18, 22};
    /// <summary>
    /// Page 0 is the syrup page, which uses its own layout in ShowPanelFoodList.
    /// </summary>
    private int current_panel_tag;	// 当前食物内容

    /// <summary>
    /// Clones made by AddSnapFood, destroyed together by CleanSnapFood when the shop is left.
    /// </summary>
    public List<GameObject> snap_food_list = new List<GameObject>();	// 点击的道具

    public UILabel _panelfoodlabel;	// 内容名称
    public GameObject panelfoodlist;	// 食物界面
    public GameObject AdsFoodPoint;	// 食物界面
    public GameObject panelfoodsyrup;	// 糖浆界面
    public GameObject panellock;	// 解锁界面
    public GameObject foodlistobj;	// 食物列表
    public GameObject foodsyrupobj;	// 糖浆列表
    public GameObject cart;	// 购物车

    // 特制零食数量
    public UILabel specialfoodA;
    public UILabel specialfoodB;
    public UILabel specialfoodC;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        instance._Show();
    }

    public void _Show()
    {
        // With _game_obj unset nothing happens, so the banner is also left showing.
        if(_game_obj != null)
        {
            _game_obj.SetActive(true);
            foodgameobj.SetActive(true);
            ShowPanelShop();
            if(MobileAdsManager.Instance)
                MobileAdsManager.Instance.HideBannerAds();
        }
    }

    public static void Hide()
    {
        instance._Hide();
    }

    public void _Hide()
    {
        // Turns off this component's own object and brings back the top banner that _Show hid.
        gameObject.SetActive(false);
        foodgameobj.SetActive(false);
        if(MobileAdsManager.Instance)
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
    }

	// 点击关闭按钮
	public void ButtonExit()
	{
        // Works as a back button: from the food page it returns to the shop page, and only from
        // the shop page does it leave the shop.
        if(panelfooddown.activeSelf)
        {
            HidePanelFood();
            ShowPanelShop();   
        }
        else if(panelshop.activeSelf)
        {
            // Cart clones are removed first so the next visit starts with an empty cart.
            CleanSnapFood();
            Hide();
            if(UIHUD.instance)
    			UIHUD.Show();

            // Only the outdoor and living room screens get their Panel_Common turned back on;
            // other rooms get nothing.
            if(PlayerStateManager.instance && PlayerStateManager.instance.GetCurrentRoom() == PlayerStateManager.Room.OutDoor)
            {
                if(UIOutDoor.instance)
                {
                    UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(true);
                }
            }

            if(PlayerStateManager.instance && PlayerStateManager.instance.GetCurrentRoom() == PlayerStateManager.Room.LivingRoom)
                if(UILivingRoom.instance)
                    UILivingRoom.instance.transform.Find("Panel_Common").gameObject.SetActive(true);

            if(MouseZoon.instance)
            {
                // Start is called directly here rather than waiting for Unity to call it.
                MouseZoon.instance.Start();
            }

            SoundsManager.Instance.ButtonClick();
            // Puts the first RepeatStateMachine found in the scene back into Idle.
            var repeatStateMachine = GameObject.FindObjectOfType<RepeatStateMachine>();
            if(repeatStateMachine)
                repeatStateMachine.currentState = RepeatStateMachine.AnimalsStates.Idle;
        }
        
	}

	// 显示购物界面
	void ShowPanelShop()
	{
		panelshop.SetActive(true);

		// Slides the background to x=0 after a 0.1 s delay, undoing HidePanelShop's move to -600.
		panelshop.transform.Find("Panel").transform.Find("FoodShopBg").transform.DOLocalMoveX(0, 0.4f, true).SetDelay (0.1f);
        // Each button object is active only while its category is still locked. At level 5,
        // entries 0 to 2 are off and 3 to 6 are on.
        for (int i = 0; i < buttonshop_list.Length; i++)
        {
            if(PlayerPrefsKey.GetGameCurrentLevelData() >= _panel_lock[i])
            {
                buttonshop_list[i].SetActive(false);
            }
            else
            {
                buttonshop_list[i].SetActive(true);
            }
        }
	}

	// 隐藏购物界面
	void HidePanelShop()
	{
		// panelshop is deactivated only when the 0.4 s slide-out ends.
		panelshop.transform.Find("Panel").transform.Find("FoodShopBg").transform.DOLocalMoveX (-600, 0.4f, true).OnComplete (()=>PanelShopMoveEnd(false));
	}
	// 购物界面移动回调
	void PanelShopMoveEnd(bool _is_active)
	{
		panelshop.SetActive(_is_active);
	}

	// 显示食物界面
	void ShowPanelFood()
	{
		panelfooddown.SetActive(true);
	}
	// 隐藏食物界面
	void HidePanelFood()
	{
		panelfooddown.SetActive(false);
	}

	// 左翻页
	public void ButtonLeft()
	{
		SoundsManager.Instance.ButtonClick();
        // Wraps around: with 7 pages, going left from 0 lands on 6.
        current_panel_tag--;
        if (current_panel_tag < 0)
        {
            current_panel_tag = foodlist.Length - 1;
        }
        ShowPanelFoodList(1);
	}
	// 右翻页
	public void ButtonRight()
	{
		SoundsManager.Instance.ButtonClick();
        current_panel_tag++;
        if (current_panel_tag > foodlist.Length - 1)
        {
            current_panel_tag = 0;
        }
        ShowPanelFoodList(2);
	}

	// 购物食物按钮
	public void ButtonFood(UILabel _label)
	{
        // The label's object name carries the 1-based category number, so "1" opens page 0
        // (syrup); a non-numeric name makes Parse throw.
        current_panel_tag = Int32.Parse(_label.name) - 1;
		HidePanelShop();
		ShowPanelFood ();
		ShowPanelFoodList(3);
	}

	// 食物内容切换
	void ShowPanelFoodList(int _move_tag)
	{
        // The syrup page shows the syrup list and special counts with no cart. Other pages show
        // the food list and cart, plus the ad point only when a rewarded ad can be shown.
        if(current_panel_tag != 0)
        {
    		foodlistobj.SetActive(true);
    		foodsyrupobj.SetActive(false);
    		panelfoodlist.SetActive(true);
            if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsCanShowReward)
            {
                AdsFoodPoint.SetActive(true);
            }
            else
            {
                AdsFoodPoint.SetActive(false);
            }
    		panelfoodsyrup.SetActive(false);
            cart.SetActive(true);
        }
        else
        {
            ChangeSpecialFoodNum();
            foodlistobj.SetActive(false);
            foodsyrupobj.SetActive(true);
            panelfoodlist.SetActive(false);
            panelfoodsyrup.SetActive(true);
            cart.SetActive(false);
        }
        
        // The lock overlay shows when the level is below the page's entry; for page 3 its text
        // reads "Level 9 Unlock".
        if(PlayerPrefsKey.GetGameCurrentLevelData() >= _panel_lock[current_panel_tag])
        {
            panellock.SetActive(false);
       }
        else
        {
            panellock.SetActive(true);
            panellock.transform.Find("Label").GetComponent<UILabel>().text = "Level " + _panel_lock[current_panel_tag] + " Unlock";
        }
		_panelfoodlabel.text = _down_label[current_panel_tag].ToString ();
		// Left move: the new page enters from x=-5 while the page it replaces (index+1, wrapped)
		// slides to x=5 and is turned off when its tween ends. Moving from 0 to 6 gives
		// previous_tag 7, which wraps to 0.
		if(_move_tag == 1)
		{
			foodlist [current_panel_tag].SetActive (true);
			foodlist [current_panel_tag].transform.localPosition = new Vector3(-5, 0, 0);
            foodlist [current_panel_tag].transform.DOLocalMoveX (0, 0.4f);
			int previous_tag = current_panel_tag + 1;
            if (previous_tag > foodlist.Length - 1)
            {
                previous_tag = 0;
            }
			foodlist [previous_tag].transform.DOLocalMoveX (5, 0.4f).OnComplete (() => FoodListMoveEnd (foodlist [previous_tag]));
            if (cart.activeSelf)
                cart.transform.DOShakePosition(0.4f, new Vector3(1, 0, 0), 1,90);
		}
		else if (_move_tag == 2)
		{
			// Mirror of the left move: the page enters from x=5, and the one replaced (index-1,
			// wrapped) leaves to x=-5.
			foodlist [current_panel_tag].SetActive (true);
			foodlist [current_panel_tag].transform.localPosition = new Vector3(5, 0, 0);
            foodlist [current_panel_tag].transform.DOLocalMoveX (0, 0.4f);
			int previous_tag = current_panel_tag - 1;
            if(previous_tag < 0)
            {
                previous_tag = foodlist.Length - 1;
            }
            foodlist[previous_tag].transform.DOLocalMoveX(-5, 0.4f).OnComplete(()=>FoodListMoveEnd(foodlist[previous_tag]));
            if (cart.activeSelf)
                cart.transform.DOShakePosition (0.4f, new Vector3 (-1, 0, 0), 1,90);
		}
		else
		{
			// Direct open from the shop page: only the current page stays active, centred with no
			// animation.
			for (int i = 0; i < foodlist.Length; i++) 
			{
				
				if (i == current_panel_tag) 
				{
					foodlist [i].SetActive (true);
					foodlist [i].transform.localPosition = new Vector3 (0, 0, 0);
				} 
				else 
				{
					foodlist [i].SetActive (false);
				}
			}
		}
	}
	// 食物列表移动结束回调
	void FoodListMoveEnd(GameObject _obj)
	{
		_obj.SetActive (false);
	}

	// 添加购物车食物
	public void AddSnapFood(GameObject _obj)
	{
		// The clone is parented to the cart and starts at the source's world position. It then
		// jumps in 0.6 s to a random spot above the cart, offset -0.5 to 0.5 in x and 1.2 to 1.7
		// in height.
		GameObject snap_food = Instantiate (_obj);
		snap_food.transform.parent = cart.transform;
		snap_food.transform.position = _obj.transform.position;
		snap_food.transform.DOJump(cart.transform.position + new Vector3 (UnityEngine.Random.Range (-0.5f, 0.5f), 1.2f + UnityEngine.Random.Range(0, 0.5f), 0), 3, 1, 0.6f);
		snap_food_list.Add(snap_food);
	}
    void CleanSnapFood ()
    {
        foreach (var item in snap_food_list)
        {
            Destroy(item);
        }
        snap_food_list.Clear();
    }

    /// <summary>
    /// Refreshes the three special syrup counts shown on the syrup page.
    /// </summary>
    public void ChangeSpecialFoodNum ()
    {
        FoodNum(specialfoodA, PlayerPrefsKey.GetCurrentFoodNum("SyrupRecoverAll"));
        FoodNum(specialfoodB, PlayerPrefsKey.GetCurrentFoodNum("SyrupEnergy"));
        FoodNum(specialfoodC, PlayerPrefsKey.GetCurrentFoodNum("SyrupHungry"));
    }

    void FoodNum (UILabel _lable, int _num)
    {
        // A zero or negative count hides the label's parent, so items the player lacks don't
        // appear.
        if(_num <= 0)
        {
            _lable.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _lable.transform.parent.gameObject.SetActive(true);
            _lable.text = _num.ToString();
        }
    }
}
