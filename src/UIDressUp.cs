// The dress room screen: switches its common panel as the other room screens do.
using UnityEngine;

public class UIDressUp : MonoBehaviour
{
	public static UIDressUp instance;
	
	private Transform CommonPanel;
	
	private void Awake()
	{
		instance = this;
		CommonPanel = transform.Find("Panel_Common");
	}
	
	public void HideCommon()
	{
		if(CommonPanel!=null)
		{
			CommonPanel.gameObject.SetActive(false);
		}
	}
	
	public void ShowCommon()
	{
		if(CommonPanel!=null)
		{
			CommonPanel.gameObject.SetActive(true);
		}
	}
}
