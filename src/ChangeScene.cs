/*
 * Clicking this object's collider hides any banner ad and loads SceneName, unless the pointer is
 * over UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {

	public string SceneName=string.Empty;
	void OnMouseDown(){
		if (PlayerPrefsKey.IsMouseOverUGUI)
			return;
		if (PlayerPrefsKey.IsMouseOverUI) {
			return;
		}
		if (MobileAdsManager.Instance) {
			MobileAdsManager.Instance.HideBannerAds ();
		}
		SceneManager.LoadScene (SceneName);
	}
}
