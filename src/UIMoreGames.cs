/*
 * Cross-promotion popup. Each time it is enabled, it shows one panel picked at random, holds back
 * its buttons for a second and raises the shared IsShowNativeMore flag. ClickDownLoad opens the
 * store page for the picked index. CloseMore hides the popup and clears the flag.
 */
using UnityEngine;

public class UIMoreGames : MonoBehaviour
{
	public GameObject[] MorePanel;
	
	public GameObject ClickButton;
	
	public GameObject CloseButton;
	
	private int CurrentIndex;
	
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
		// One panel at random; ClickDownLoad opens its link. The buttons come after a short delay.
		CurrentIndex = Random.Range(0, MorePanel.Length);
		// Only the panel at CurrentIndex stays active, and every other panel is switched off.
		for (int i = 0; i < MorePanel.Length; i++)
			MorePanel[i].SetActive(i == CurrentIndex);
		PlayerPrefsKey.IsShowNativeMore = true;
		ClickButton.SetActive(false);
		CloseButton.SetActive(false);
		Invoke("ShowButtons", 1f);
	}
	
	private void ShowButtons()
	{
		ClickButton.SetActive(true);
		CloseButton.SetActive(true);
	}
	
	public void ClickDownLoad()
	{
		Application.OpenURL("market://details?id="+GameLink[CurrentIndex]);
	}
	
	public void CloseMore()
	{
		gameObject.SetActive(false);
		PlayerPrefsKey.IsShowNativeMore = false;
	}
}
