// The kitchen pet's punch aim: its AimIK and the pin it aims at.
using UnityEngine;
using RootMotion.FinalIK;

public class AimBoxing : MonoBehaviour {

    public AimIK aimIK;
    public Transform pin;
}
