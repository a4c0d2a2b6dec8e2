// The pet's play state: idle, stopped by a screen, or playing an action.
using UnityEngine;

public class RepeatStateMachine : MonoBehaviour {

    public enum AnimalsStates
    {
        Idle,
        Stop,
        PlayAction
    }

    public AnimalsStates currentState;
}
