/*
 * Drives the furniture-change panel. _Show opens the panel and activates the button panel for the
 * current room, and ShowFurnitureInfo binds a ReplacFurnitureReaction and puts the cursor
 * current_tag on its selected entry. ButtonLeft and ButtonRight move the cursor with wrap-around,
 * and ReplaceFurniture refreshes the lock, buy and select controls, the preview and the name.
 * ButtonOk and ButtonBuy commit the entry through the reaction, and _Hide restores the room's
 * common UI and releases the reaction. The cursor methods read replacefurniture without a null
 * check, so a reaction must be bound first.
 */
using UnityEngine;
using Supermarket;

public class UIFurnitureInfo : MonoBehaviour {
	public static UIFurnitureInfo instance;

	public GameObject _game_obj;

	public GameObject panelfurniture;
	public UILabel label_name;
	public GameObject label_current;
	public GameObject buttonbuy;
	public GameObject buttonselect;
	public GameObject buttonlock;
	public GameObject[] scenebuttonpanel;
	public GameObject panelgoldnotenough;
	public GameObject panelgoldnotunlock;

	private ReplacFurnitureReaction replacefurniture;
	/// <summary>
	/// Index into replacefurniture.furnituredatas of the entry being previewed.
	/// </summary>
	private int current_tag;

	void Awake(){
		// The last instance to wake becomes the one that the static Show and Hide forward to.
		instance = this;
	}

	public static void Show(){
		instance._Show ();
	}

	public void _Show(){
		if (_game_obj != null) {
			_game_obj.SetActive (true);
		}

		PlayerStateManager.Room _currentroom = PlayerStateManager.instance.GetCurrentRoom ();
		// Rooms not listed below keep 0, so they share the bed-room panel used for non-puppy
		// players.
		int scene_type = 0;
		if (_currentroom == PlayerStateManager.Room.BedRoom) {
			switch(UIOutDoor.instance.playerSet.CurrentPlayerType){
			case PlayerAniController.PlayerType.Puppy:
				scene_type = 1;
				break;
			default:
				scene_type = 0;
				break;
			}
		} else if (_currentroom == PlayerStateManager.Room.Kitchenroom) {
			scene_type = 2;
		} else if (_currentroom == PlayerStateManager.Room.LivingRoom) {
			scene_type = 3;
		} else if (_currentroom == PlayerStateManager.Room.OutDoor) {
			scene_type = 4;
		} else if (_currentroom == PlayerStateManager.Room.DressRoom) {
			scene_type = 5;
		} else if (_currentroom == PlayerStateManager.Room.BathRoom) {
			scene_type = 6;
		}

		// Only the panel whose index equals scene_type is activated; if scene_type is past the end
		// of the array, every panel is turned off.
		for (int i = 0;i<scenebuttonpanel.Length;i++) {
			if (scene_type == i) {
				scenebuttonpanel [i].SetActive (true);
				UIButton[] uibuttons = scenebuttonpanel[i].GetComponentsInChildren<UIButton> ();
				foreach (UIButton _uibutton in uibuttons) {
					// Every button in the panel is reset to the unselected sprite, so no earlier
					// highlight is left.
					_uibutton.GetComponent<UIButton> ().normalSprite = "ButtonDown";
				}
				if(scene_type == 5){
					// In the dress room, builds whose product name contains "Cat" get the eye
					// button hidden.
					if(Application.productName.Contains("Cat")){
						Transform _eyebutton = scenebuttonpanel[i].transform.Find("FunitureButton(Eye)");
						if(_eyebutton != null)
						if(_eyebutton.gameObject.activeSelf){
							_eyebutton.gameObject.SetActive(false);
						}
					}
				}
			} else {
				scenebuttonpanel [i].SetActive (false);
			}
		}

		// Outdoors and in the living room the common UI is hidden while the panel is open, and
		// _Hide shows it again.
		if (PlayerStateManager.instance)
		if (PlayerStateManager.instance.GetCurrentRoom () == PlayerStateManager.Room.OutDoor) {
			if(UIOutDoor.instance)
				UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(false);
		}else if(PlayerStateManager.instance.GetCurrentRoom() == PlayerStateManager.Room.LivingRoom){
			if(UILivingRoom.instance)
				UILivingRoom.instance.HideCommon();
		}
	}

	public static void Hide(){
		instance._Hide ();
	}

	public void _Hide(){
		if (_game_obj != null) {
			_game_obj.SetActive (false);
		}
		
		if (PlayerStateManager.instance)
		if (PlayerStateManager.instance.GetCurrentRoom () == PlayerStateManager.Room.OutDoor) {
			if(UIOutDoor.instance)
				UIOutDoor.instance.transform.Find("Panel_Common").gameObject.SetActive(true);
		}else if(PlayerStateManager.instance.GetCurrentRoom() == PlayerStateManager.Room.LivingRoom){
			if(UILivingRoom.instance)
				UILivingRoom.instance.ShowCommon();
		}

		// HideFurnitureInfo also calls ShowSelecttagObj on the bound reaction and unbinds it.
		HideFurnitureInfo ();
	}

	public void Buttonback(){
		SoundsManager.Instance.ButtonClick ();
		Hide ();
		UIHUD.Show ();
		// Puts the animal state machine back to Idle.
		RepeatStateMachine _repeattatemachine = FindObjectOfType<RepeatStateMachine> ();
		if(_repeattatemachine)
			_repeattatemachine.currentState = RepeatStateMachine.AnimalsStates.Idle;

		PlayerStateManager.Room _currentroom = PlayerStateManager.instance.GetCurrentRoom ();
		// Leaving from the dress room returns to the room stored in PlayerPrefsKey.BeforeRoom,
		// with OutDoor for any value not listed.
		if (_currentroom == PlayerStateManager.Room.DressRoom) {
			switch(PlayerPrefsKey.BeforeRoom){
			case PlayerStateManager.Room.OutDoor:
				UIHUD.instance.OpenOutDoorScene ();
				break;
			case PlayerStateManager.Room.LivingRoom:
				UIHUD.instance.OpenLivingRoomScene ();
				break;
			case PlayerStateManager.Room.Kitchenroom:
				UIHUD.instance.OpenKitchenScene();
				break;
			case PlayerStateManager.Room.BedRoom:
				UIHUD.instance.OpenBedRoomScene();
				break;
			case PlayerStateManager.Room.BathRoom:
				UIHUD.instance.OpenBathScene();
				break;
			case PlayerStateManager.Room.SelectRoom:
				UIHUD.instance.OpenSelectScene();
				break;
			default:
				UIHUD.instance.OpenOutDoorScene ();
				break;
			}

		}
	}

	public void ShowFurnitureInfo(ReplacFurnitureReaction _replacefurniture){
		if (panelfurniture != null) {
			panelfurniture.SetActive(true);
		}
		
		// A reaction that is already bound gets ShowSelecttagObj before it is replaced, as in
		// HideFurnitureInfo.
		if (replacefurniture) {
			replacefurniture.ShowSelecttagObj ();
			replacefurniture = null;
		}
		
		replacefurniture = _replacefurniture;
		
		current_tag = 0;
		int _maxi = 0;
		// Outdoor reactions use only the first half of furnituredatas: with 6 entries, that is
		// indices 0 to 2.
		if(replacefurniture.is_outdoor)
			_maxi = replacefurniture.furnituredatas.Length/2;
		else
			_maxi = replacefurniture.furnituredatas.Length;
		
		for (int i=0; i<_maxi; i++) {
			// If several entries are flagged as selected, the last one wins; if none is, the
			// cursor stays at 0.
			if (replacefurniture.furnituredatas [i].furniture_is_slelect) {
				current_tag = i;
			}
		}
		
		ReplaceFurniture ();
	}

	public void HideFurnitureInfo(){
		if (panelfurniture != null) {
			panelfurniture.SetActive(false);
		}

		if (replacefurniture) {
			replacefurniture.ShowSelecttagObj();
			replacefurniture = null;
		}
		// Buy and select are hidden so the next opening starts without leftover controls.
		if(buttonbuy && buttonbuy.activeSelf)
			buttonbuy.SetActive(false);
		if(buttonselect && buttonselect.activeSelf)
			buttonselect.SetActive(false);
	}

	public void ButtonLeft(){
		SoundsManager.Instance.ButtonClick ();
		current_tag--;
		if(replacefurniture.is_outdoor){
			// Wraps to the last index: an outdoor reaction with 6 entries, moving left from 0,
			// lands on 2.
			if(current_tag < 0)
				current_tag = replacefurniture.furnituredatas.Length/2-1;
		}else{
			if(current_tag < 0)
				current_tag = replacefurniture.furnituredatas.Length-1;
		}
	
		ReplaceFurniture ();
	}

	public void ButtonRight(){
		SoundsManager.Instance.ButtonClick ();
		current_tag++;
		if(replacefurniture.is_outdoor){
			// Moving past the last index wraps to 0: outdoors with 6 entries, right from 2 gives
			// 0.
			if(current_tag > replacefurniture.furnituredatas.Length/2-1)
				current_tag = 0;
		}else{
			if(current_tag > replacefurniture.furnituredatas.Length-1)
				current_tag = 0;
		}
		
		ReplaceFurniture ();
	}

	private void ReplaceFurniture(){
		// An empty array leaves every control as it was.
		if (replacefurniture.furnituredatas.Length <= 0)
			return;

		// There are three states. Unlocked and bought shows the select button and the
		// current-entry label. Unlocked but unbought shows the buy button with the price. Locked
		// shows the lock with its unlock level plus the buy button.
		if (replacefurniture.furnituredatas [current_tag].GetFurnitreIsUnlock ()) {
			if (buttonlock)
				buttonlock.SetActive (false);

			if (replacefurniture.furnituredatas [current_tag].GetFurnitreIsBuy ()) {
				if (buttonbuy && buttonbuy.activeSelf)
					buttonbuy.SetActive (false);

				if (buttonselect && !buttonselect.activeSelf)
					buttonselect.SetActive (true);

				if(replacefurniture.furnituredatas[current_tag].GetFurnitreIsSelect()){
					label_current.SetActive(true);
				}else{
					label_current.SetActive(false);
				}
			} else {
				if (buttonbuy) {
					buttonbuy.SetActive (true);
					buttonbuy.transform.Find ("Label").GetComponent<UILabel> ().text = replacefurniture.furnituredatas [current_tag].furniture_price.ToString ();
					// SpriteBg is shown only when the price exceeds the coins: a price of 300 with
					// 250 coins shows it, and with 300 coins hides it.
					if (replacefurniture.furnituredatas [current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins ()) {
						buttonbuy.transform.Find ("SpriteBg").gameObject.SetActive (false);
					} else {
						buttonbuy.transform.Find ("SpriteBg").gameObject.SetActive (true);
					}
				}
				if (buttonselect )
					buttonselect.SetActive (false);

				label_current.SetActive(false);
			}

		} else {
			if (buttonlock ) {
				buttonlock.SetActive (true);
				buttonlock.transform.Find("LabelNum").GetComponent<UILabel>().text = replacefurniture.furnituredatas[current_tag].furniture_unlocklevel.ToString();
			}
			if (buttonbuy) {
				buttonbuy.SetActive (true);
				buttonbuy.transform.Find ("Label").GetComponent<UILabel> ().text = replacefurniture.furnituredatas [current_tag].furniture_price.ToString ();
				if (replacefurniture.furnituredatas [current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins ()) {
					buttonbuy.transform.Find ("SpriteBg").gameObject.SetActive (false);
				} else {
					buttonbuy.transform.Find ("SpriteBg").gameObject.SetActive (true);
				}
			}
			if (buttonselect)
				buttonselect.SetActive (false);

			label_current.SetActive(false);
		}

		if(replacefurniture != null){
			// The reaction displays the entry under the cursor.
			replacefurniture.ShowCurrentTagObj(current_tag);
		}

		if (label_name != null) {
			label_name.text = replacefurniture.furnituredatas [current_tag].GetFurnitureName ();
		}
	}

	public void ButtonOk(){
		SoundsManager.Instance.ButtonClick ();
		if (replacefurniture != null) {
			// Only unlocked entries can be committed; the reaction selects the entry and the panel
			// closes.
			if (replacefurniture.furnituredatas [current_tag].GetFurnitreIsUnlock ()) {
				replacefurniture.SelectCurrentTag (current_tag);
				HideFurnitureInfo ();
			}
		}
	}

	public void ButtonBuy(){
		// A locked entry opens the not-unlocked panel regardless of coins.
		if (replacefurniture != null && replacefurniture.furnituredatas [current_tag].GetFurnitreIsUnlock ()) {

			if (replacefurniture.furnituredatas [current_tag].furniture_price <= PlayerPrefsKey.GetGameCoins ()) {
				SoundsManager.Instance.BuyFoodClick ();
				// The entry is marked bought, the price is deducted and the entry is selected: a
				// price of 300 with 500 coins leaves 200.
				replacefurniture.furnituredatas [current_tag].SetFurntureIsBuy ();
				PlayerPrefsKey.AddGameCoins (-replacefurniture.furnituredatas [current_tag].furniture_price);

				replacefurniture.SelectCurrentTag (current_tag);

				HideFurnitureInfo ();
			} else {
				SoundsManager.Instance.ButtonClick ();
				// Coins stay untouched when short, and the panel stays up until
				// ButtonCloseNotEnoughGold.
				panelgoldnotenough.SetActive (true);
			}
		}else{
			SoundsManager.Instance.ButtonClick ();
			panelgoldnotunlock.SetActive(true);
		}
	}

	public void ButtonCloseNotEnoughGold(){
		SoundsManager.Instance.ButtonClick ();
		panelgoldnotenough.SetActive (false);
	}

	public void ButtonCloseNotUnlock(){
		SoundsManager.Instance.ButtonClick ();
		panelgoldnotunlock.SetActive (false);
	}
}
