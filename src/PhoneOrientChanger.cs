/*
 * Forces the screen to the target orientation (landscape left by default) while this object
 * exists, and restores the saved orientation when it is destroyed.
 */
using UnityEngine;

public class PhoneOrientChanger : MonoBehaviour
{
    public ScreenOrientation _OrientationSaved;
    public ScreenOrientation _OrientationTarget =
      ScreenOrientation.LandscapeLeft;

    private void Awake()
    {
        _OrientationSaved = Screen.orientation;
        Screen.orientation = _OrientationTarget;
    }

    // Update is called once per frame
    void Update()
    {
   

    }

    void OnDestroy()
    {
        Screen.orientation = _OrientationSaved;
    }
}
