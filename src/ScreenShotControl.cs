// The screenshot state beside the HUD: a shot being taken, and the panel that shows it.
using UnityEngine;

public class ScreenShotControl : MonoBehaviour {

    public bool IsTakeShot;
    public GameObject ScreenShotPanel;

    public void CloseScreenShot()
    {
        ScreenShotPanel.SetActive(false);
    }
}
