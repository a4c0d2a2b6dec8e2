/*
 * Shows the level-up panel. Depending on the call, it either celebrates reaching the current level
 * and pays its coin reward, or previews any other level without paying. Opening it hides the
 * banner ad and the more-apps button. It then lists, in up to four rows, the furniture that
 * unlocks at that level, taken from four room arrays of ReactionCollection. Closing it brings the
 * banner back and deactivates the panel. Awake must run before the static Show and Hide are
 * called, because they go through instance.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class UIUpgrade : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one the static Show and Hide use.
	/// </summary>
	public static UIUpgrade instance;
	PlayerStateManager playerstatemanager;
	public GameObject _game_obj;
	public ReactionCollection[] _replaceFurniturereaction_bedroom, _replaceFurniturereaction_livingroom, _replaceFurniturereaction_kitchenroom, _replaceFurniturereaction_dressroom;
	/// <summary>
	/// These four lists are parallel, one row per entry. Entry i of each list describes the same
	/// room. ShowPanelInfo clears them on every call.
	/// </summary>
	List<string> furinturetypename = new List<string>();
	List<string> furinturescenename = new List<string>();
	List<string> furinturename = new List<string>();
	/// <summary>
	/// Number of furniture items that matched the level in each row's room.
	/// </summary>
	List<int> furtnturenum = new List<int>();
	public GameObject[] unlocked;
	public GameObject BGDown;
	public AudioSource _audiosource;
	public AudioClip _audioclip;
	public UILabel _currentLevel, _currentLevelReward, _currentlock;

	void Awake() {
		instance = this;
		playerstatemanager = FindObjectOfType<PlayerStateManager>();
	}

	/// <summary>
	/// When is_current_level is true, _level is ignored and PlayerStateManager.CurrentLevel is used
	/// instead.
	/// </summary>
	public static void Show(bool is_current_level, int _level = 0)
	{
		instance._Show(is_current_level, _level);
	}

	public void _Show(bool is_current_level, int _level = 0)
    {
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds();
		}

		if (MoreAppsHandler.Instance != null) {
			MoreAppsHandler.Instance.HideButton();
		}

		if(_game_obj != null) { _game_obj.SetActive(true); }
		if (is_current_level) {
			// Any RepeatStateMachine in the scene is held in Stop and returned to Idle three
			// seconds later by DelaySetState, which runs on this panel.
			RepeatStateMachine _repeat_obj = FindObjectOfType<RepeatStateMachine>();
			if (_repeat_obj) {
				_repeat_obj.currentState = RepeatStateMachine.AnimalsStates.Stop;
				StartCoroutine(DelaySetState(_repeat_obj));
			}

			_audiosource.PlayOneShot(_audioclip);
			ShowPanelInfo(playerstatemanager.CurrentLevel, true);
		}
        else
        {
			ShowPanelInfo(_level, false);
		}
	}

	IEnumerator DelaySetState(RepeatStateMachine repeat) {
		yield return new WaitForSeconds(3f);
		repeat.currentState = RepeatStateMachine.AnimalsStates.Idle;
	}

	public static void Hide() {
		instance._Hide();
	}

	public void _Hide() {
		if (MobileAdsManager.Instance) {
			// The banner comes back anchored to the top center.
			MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
		}
		gameObject.SetActive(false);
		// The more-apps button comes back only outside the outdoor and dress rooms.
		if (MoreAppsHandler.Instance != null && PlayerPrefsKey.CurrentRoomNumber != (int)PlayerStateManager.Room.OutDoor && PlayerPrefsKey.CurrentRoomNumber != (int)PlayerStateManager.Room.DressRoom) {
			MoreAppsHandler.Instance.ShowButton();
		}
	}

	/// <summary>
	/// Fills the rows and labels for one level, and adds coins only when _is_add_coin is true. The
	/// reward is read at index _level - 1, so level 5 reads GetLevelReward(4).
	/// </summary>
	void ShowPanelInfo(int _level, bool _is_add_coin)
    {
		furinturetypename.Clear();
		furinturescenename.Clear();
		furinturename.Clear();
		furtnturenum.Clear();
		GetFurinTureList(_replaceFurniturereaction_bedroom, _level);
		GetFurinTureList(_replaceFurniturereaction_livingroom, _level);
		GetFurinTureList(_replaceFurniturereaction_kitchenroom, _level);
		GetFurinTureList(_replaceFurniturereaction_dressroom, _level);
		// GetFurinTureList adds at most one entry per room array, so row_count is between 0 and 4. The
		// four height cases cover every value.
		int row_count = furinturetypename.Count;
		// Rows past row_count are hidden. For example, with six unlocked slots and two matching
		// rooms, slots 0 and 1 are filled and slots 2 to 5 are hidden.
		for (int i = 0; i < unlocked.Length; i++)
		{
			if (i < row_count)
			{
				unlocked[i].SetActive(true);
				unlocked[i].transform.Find("SpriteIcon").GetComponent<UISprite>().spriteName = furinturetypename[i];
				unlocked[i].transform.Find("ButtonScene").GetComponent<UISprite>().spriteName = furinturescenename[i];
				unlocked[i].transform.Find("Label").GetComponent<UILabel>().text = furinturename[i];
			}
			else
			{
				unlocked[i].SetActive(false);
			}
			// BGDown sizing depends only on row_count, so it is the same on every pass; with no rows
			// BGDown is hidden.
			if (row_count == 0)
			{
				if (BGDown.activeSelf)
				{
					BGDown.SetActive(false);
				}
			}
			else if(!BGDown.activeSelf)
			{
				BGDown.SetActive(true);
			}
			if (row_count == 1)
			{
				BGDown.GetComponent<UI2DSprite>().height = 300;
				BGDown.transform.localPosition = new Vector3(0, 87, 0);
			}
			else if (row_count == 2)
			{
				BGDown.GetComponent<UI2DSprite>().height = 370;
				BGDown.transform.localPosition = new Vector3(0, 87, 0);
			}
			else if (row_count == 3)
			{
				BGDown.GetComponent<UI2DSprite>().height = 465;
				BGDown.transform.localPosition = new Vector3(0, 87, 0);
			}
			else if (row_count == 4)
			{
				BGDown.GetComponent<UI2DSprite>().height = 540;
				BGDown.transform.localPosition = new Vector3(0, 160, 0);
			}
		}
		if (_is_add_coin) {
			PlayerPrefsKey.AddGameCoins(playerstatemanager.GetLevelReward(_level - 1));
			_currentLevelReward.text = "+" + playerstatemanager.GetLevelReward(_level - 1);
		}
		else {
			// A preview pays nothing and shows the same reward as the paid path.
			_currentLevelReward.text = "+" + playerstatemanager.GetLevelReward(_level - 1);
		}
		// Levels at or below the saved current level read as unlocked.
		if(_level <= PlayerPrefsKey.GetGameCurrentLevelData()) {
			_currentlock.text = "UnLocked";
		}
		else {
			_currentlock.text = "Locked";
		}
		_currentLevel.text = string.Empty + _level;
	}

	/// <summary>
	/// Each non-null collection contributes its first reaction, cast to ReplacFurnitureReaction.
	/// Across the whole array, the first matching furniture supplies the type, scene and item
	/// names, and every match adds to the count. For example, two collections with one and two
	/// matches give one row with a count of 3 and names from the first match. SpecificInit runs on
	/// every furniture entry, matched or not.
	/// </summary>
	void GetFurinTureList(ReactionCollection[] _reaction_list, int _level)
    {
		string furtnture_type_name = string.Empty;
		string furtnture_scene_name = string.Empty;
		string furtnturename = string.Empty;
		int match_count = 0;
		foreach (ReactionCollection item in _reaction_list)
        {
			if(item == null)
            {
				continue;
            }
			ReplacFurnitureReaction recation_ = item.reactions[0] as ReplacFurnitureReaction;
			foreach (var item_ in recation_.furnituredatas)
			{
				if (item_.furniture_unlocklevel == _level)
				{
					if(furtnture_type_name == string.Empty)
                    {
						furtnture_type_name = recation_.GetFurntureTypeName();
					}
					if (furtnture_scene_name == string.Empty)
					{
						furtnture_scene_name = recation_.GetFurntureSceneName();
					}
					if (furtnturename == string.Empty)
					{
						furtnturename = item_.furniture_name;
					}
					match_count += 1;
				}

				item_.SpecificInit();
			}
		}
		// Rooms with no furniture at this level add no row.
		if (match_count != 0)
		{
			furinturetypename.Add(furtnture_type_name);
			furinturescenename.Add(furtnture_scene_name);
			furinturename.Add(furtnturename);
			furtnturenum.Add(match_count);
		}
	}

	public void ButtonClose()
	{
		Hide();
	}
}
