// The pet's animation hub: its animator, behaviour tree, idle spot, ball, voice and the animation events.
using UnityEngine;
using BehaviorDesigner.Runtime;

public class PlayerAniController : MonoBehaviour {

    public delegate void EventHandler(object sender, int e);
    public event EventHandler MoveComplete;
    public event EventHandler TouchCall;
    public event EventHandler ListenCall;

    public enum PlayerType
    {
        Bird,
        Dog,
        Unicorn,
        Puppy
    }
    public PlayerType CurrentPlayerType;

    public Animator playerAni;
    public BehaviorTree PlayerTree;
    public RepeatStateMachine repeatSet;
    public Transform PlayerPos;
    public GameObject Ball;
    public AudioSource PlayerAudio;

    private Vector3 BallPos;
    private Quaternion BallRot;

    void Awake()
    {
        // The ball's place when the scene starts; ResetBall puts it back there.
        if (Ball != null)
        {
            BallPos = Ball.transform.position;
            BallRot = Ball.transform.rotation;
        }
    }

    // The pet's animation events call these three, each raising its event with the event's int.
    public void OnMoveComplete(int e)
    {
        if (MoveComplete != null)
            MoveComplete(this, e);
    }

    public void OnTouchCall(int e)
    {
        if (TouchCall != null)
            TouchCall(this, e);
    }

    public void OnListenCall(int e)
    {
        if (ListenCall != null)
            ListenCall(this, e);
    }

    public void ResetPlayerIdlePos()
    {
        transform.position = PlayerPos.position;
        transform.rotation = PlayerPos.rotation;
    }

    // Plays action name through the trigger "Action" + name, for example "Action4" for "4".
    public void ClickAniButton(string name)
    {
        playerAni.SetTrigger("Action" + name);
    }

    public void ResetBall()
    {
        Ball.transform.position = BallPos;
        Ball.transform.rotation = BallRot;
        Ball.SetActive(true);
    }

    public void HideBall()
    {
        Ball.SetActive(false);
    }

    public void PlayAudio(AudioClip clip, bool loop, bool oneShot)
    {
        if (oneShot)
        {
            PlayerAudio.PlayOneShot(clip);
        }
        else
        {
            PlayerAudio.clip = clip;
            PlayerAudio.loop = loop;
            PlayerAudio.Play();
        }
    }
}
