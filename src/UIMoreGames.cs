using UnityEngine;

public class UIMoreGames : MonoBehaviour
{
	public GameObject[] MorePanel;
	
	public GameObject ClickButton;
	
	public GameObject CloseButton;
	
	private int CurrentIndex2;
	
	private string[] GameLink = new string[]{
	"com.friends.catbubble",
	"com.forestfruit.crush",
	"talking.myasia.girl",
	};
	
	private void OnEnable()
	{
		DelayShow();
	}
	
	private void DelayShow()
	{

	}
	
	public void ClickDownLoad()
	{
		Application.OpenURL("market://details?id="+GameLink[CurrentIndex2]);
	}
	
	public void CloseMore()
	{
		gameObject.SetActive(false);
		// Clearing the flag lets UIOutDoor show banner ads again the next time it starts.
		PlayerPrefsKey.IsShowNativeMore = false;
	}
}
