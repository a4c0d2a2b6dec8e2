// The more-apps button, shown or hidden by the screens.
using UnityEngine;

public class MoreAppsHandler : MonoBehaviour {

    public static MoreAppsHandler Instance;

    public GameObject Button;

    void Awake()
    {
        Instance = this;
    }

    public void ShowButton()
    {
        Button.SetActive(true);
    }

    public void HideButton()
    {
        Button.SetActive(false);
    }
}
