// The wheel ride in the walk scene: offers itself when the player comes near, and turns with the player seated.
using UnityEngine;

public class ThemeEnterControl : MonoBehaviour
{
    public Transform Wheel;
    public Transform SeatPos;
    public Transform ExitPos;
    // Degrees a second.
    public float TurnSpeed = 20f;

    bool IsRiding;
    PlayerMove PlayerSet;
    Transform PlayerParent;

    void Update()
    {
        if (IsRiding)
            Wheel.Rotate(0, 0, TurnSpeed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!IsRiding && other.CompareTag("Player"))
            UIWalkScene.Instance.ShowEnterWheel(this);
    }

    void OnTriggerExit(Collider other)
    {
        if (!IsRiding && other.CompareTag("Player"))
            UIWalkScene.Instance.HideEnterWheel();
    }

    public void Enter()
    {
        PlayerSet = FindObjectOfType<PlayerMove>();
        // SetState(true) takes the player out of physics and turns the controls off.
        PlayerSet.SetState(true);
        PlayerParent = PlayerSet.transform.parent;
        PlayerSet.transform.SetParent(SeatPos);
        PlayerSet.transform.localPosition = Vector3.zero;
        PlayerSet.transform.localRotation = Quaternion.identity;
        IsRiding = true;
    }

    public void Exit()
    {
        IsRiding = false;
        PlayerSet.transform.SetParent(PlayerParent);
        PlayerSet.transform.position = ExitPos.position;
        PlayerSet.transform.rotation = ExitPos.rotation;
        PlayerSet.SetState(false);
        UIWalkScene.Instance.HideExitWheel();
    }
}
