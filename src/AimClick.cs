// The bath pet's click aim: the bath, its AimIK, controller, pin and voice.
using UnityEngine;
using RootMotion.FinalIK;

public class AimClick : MonoBehaviour {

    public BathRoomControl BathControl;
    public AimIK aimIK;
    public PlayerAniController PlayerAniControl;
    public Transform pin;
    public AudioSource AudioSet;
}
