// The bathroom: the pet's places in it and the bath's animator controller.
using UnityEngine;

public class BathRoomControl : MonoBehaviour {

    public Transform PlayerTrans;
    public Transform StandPos;
    public Transform PeePos;
    public Transform MoveEndPos;
    public Animator PlayerAni;
    public RuntimeAnimatorController BathController;

    public void SetController()
    {
        PlayerAni.runtimeAnimatorController = BathController;
    }
}
