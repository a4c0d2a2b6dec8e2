// A car in the walk scene: offers itself when the player comes near, and drives by the left stick.
using UnityEngine;
using InControl;

public class VehicleController : MonoBehaviour
{
    public Transform SeatPos;
    public Transform ExitPos;
    public float Speed = 10f;
    // Degrees a second at full stick.
    public float TurnSpeed = 90f;
    // Set by InputSystem while the player drives.
    public bool IsDriving;

    void Update()
    {
        if (!IsDriving) return;

        var leftStick = InputManager.ActiveDevice.LeftStick;
        transform.Rotate(0, leftStick.X * TurnSpeed * Time.deltaTime, 0);
        transform.position += transform.forward * leftStick.Y * Speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        // While driven the player rides inside, so only water counts: it puts the player off.
        if (IsDriving)
        {
            if (other.CompareTag("Water"))
                UIWalkScene.Instance.GetOffCarWater();
        }
        else if (other.CompareTag("Player"))
        {
            UIWalkScene.Instance.ShowEnterButton(this);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!IsDriving && other.CompareTag("Player"))
            UIWalkScene.Instance.HideEnterButton();
    }
}
