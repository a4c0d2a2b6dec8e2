/*
 * Makes a shop food item clickable by adding an EventTrigger at runtime. A click either buys the
 * item with coins or, for free food while the ad point is shown, plays a rewarded ad and grants
 * the item once the ad completes. Both paths add one unit under the object's name through
 * PlayerPrefsKey and refresh the special-food count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class Food : MonoBehaviour {

	public int Coin = 0;
	public bool IsSpecialFood = false;
	public bool IsFreeFood = false;
	private string FoodName = string.Empty;
	public float EatValueAdd = 5.0f;

	void Awake () {
		// The GameObject name is cached as the key under which bought food is stored.
		FoodName = name;
		InitLableValue ();
	}

	void Start(){
		// The click listener is added in code, so the object needs no EventTrigger set up in the
		// scene.
		UnityAction<BaseEventData> _callback = new UnityAction<BaseEventData>(Click);
		EventTrigger.Entry _entry = new EventTrigger.Entry();
		_entry.eventID = EventTriggerType.PointerClick;
		_entry.callback.AddListener(_callback);
		
		EventTrigger _trigger = gameObject.AddComponent<EventTrigger>();
		_trigger.triggers.Add(_entry);
	}

	void Click(BaseEventData _data){
		if(IsSpecialFood)return;
		if(PlayerPrefsKey.IsMouseOverUI)
			return;
		// Free food never spends coins: one of two ad sources is tried, and the method returns
		// even when no ad is ready.
		if(IsFreeFood && UIFoodShop.instance.AdsFoodPoint.activeSelf){
			if (Advertisement.IsReady("rewardedVideo")) {
				Advertisement.Show("rewardedVideo", new ShowOptions {
					resultCallback = result => {
						if (result == ShowResult.Finished) {
							AdsFishedCall();
						} 
					}
				});
			} else if (MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady) {
				// The handler is subscribed only for this showing, and RewardAdCall removes it
				// again.
				MobileAdsManager.Instance.RewardAdClosed += new MobileAdsManager.EventHandler (RewardAdCall);
				MobileAdsManager.Instance.ShowRewardedAd ();
			}
			return;
		}
		if (PlayerPrefsKey.GetGameCoins () < Coin)
			return;
		BuyFood();
		if (UIHUD.instance.FoodShop)
			UIHUD.instance.FoodShop.AddSnapFood (gameObject);
	}

	private void RewardAdCall(){
		MobileAdsManager.Instance.RewardAdClosed -= new MobileAdsManager.EventHandler (RewardAdCall);
		// The reward is granted only if the ad reports that it finished.
		if (MobileAdsManager.Instance.IsRewardFinished) {
			AdsFishedCall();
		}
	}

	private void AdsFishedCall(){
		if (UIHUD.instance.FoodShop)
			UIHUD.instance.FoodShop.AddSnapFood (gameObject);
		SoundsManager.Instance.BuyFoodClick ();
		PlayerPrefsKey.AddCurrentFood (FoodName, 1,EatValueAdd);
		InitLableValue ();
	}
	public void ButtonBuy(){
		if (PlayerPrefsKey.GetGameCoins () < Coin)
			return;
		BuyFood();
	}

	private void BuyFood(){
		SoundsManager.Instance.BuyFoodClick ();
		PlayerPrefsKey.AddGameCoins (-Coin);
		PlayerPrefsKey.AddCurrentFood(FoodName,1,EatValueAdd);
		InitLableValue ();
	}

	private void InitLableValue() {
		// Only special food refreshes the shop's count label.
		if(IsSpecialFood)
			if (UIHUD.instance.FoodShop)
				UIHUD.instance.FoodShop.ChangeSpecialFoodNum ();
	}
}
