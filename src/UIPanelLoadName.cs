/*
 * Pet-name dialog. Start opens it once, on first run, and remembers that in PlayerPrefs.
 * Confirming the name, by button or by ending input, saves the typed text as the pet's name, hides
 * the dialog and refreshes the name shown on the level panel, if there is one.
 */
using UnityEngine;

public class UIPanelLoadName : MonoBehaviour {

	public static UIPanelLoadName instance = null;

	public GameObject _game_obj;
	public static bool is_on;
	public UILabel input_text;

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The key is set before showing, so the dialog never opens again by itself, even if it is
		// dismissed without a name.
		if(PlayerPrefs.GetInt("TheNameIsLoad",0)!=1)
		{
			PlayerPrefs.SetInt("TheNameIsLoad",1);
			Show();
		}
	}
	
	public static void Show()
	{
		instance._Show();
	}
	
	public void _Show()
	{
		if(_game_obj != null)
		{
			input_text.text = PlayerPrefsKey.GetGamePetNameData();
			_game_obj.SetActive(true);
			is_on = true;
		}
	}
	
	public static void Hide()
	{
		instance._Hide();
	}
	
	public void _Hide()
	{	
		gameObject.SetActive(false);
		is_on = false;
		if(UIPanelLevel.instance)
		{
			UIPanelLevel.instance.SureName();
		}
	}

	public void SureName()
	{
		PlayerPrefsKey.SetGamePetNameData(input_text.text);
		Hide();
	}

	public void InputTextEnd()
	{
		PlayerPrefsKey.SetGamePetNameData(input_text.text);
		Hide();
	}
}
