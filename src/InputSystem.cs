// The walk scene's car seat: puts the player into a car to drive it, and out again.
using UnityEngine;

public class InputSystem : MonoBehaviour
{
    Transform PlayerParent;

    public void EnterCar(VehicleController car, Transform player, PlayerMove playerMove)
    {
        PlayerParent = player.parent;
        player.SetParent(car.SeatPos);
        player.localPosition = Vector3.zero;
        player.localRotation = Quaternion.identity;
        car.IsDriving = true;
    }

    public void GetOffCar(VehicleController car, Transform player, PlayerMove playerMove)
    {
        car.IsDriving = false;
        player.SetParent(PlayerParent);
        player.position = car.ExitPos.position;
        player.rotation = car.ExitPos.rotation;
        playerMove.SetState(false);
    }
}
