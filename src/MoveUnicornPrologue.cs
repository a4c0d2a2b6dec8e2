/*
 * Runs the prologue walk for the player controller. When the controller reports a move completion
 * with code -1, the player is snapped to StartPos, and after 0.1 s it follows the DOTweenPath
 * waypoints for MoveTime seconds. At the end HideChildItem restores idle animation and position
 * and re-enables the behavior tree. IsMove blocks a second start while a run is in progress;
 * OnDisable kills the tween and pending invokes.
 */
using UnityEngine;
using DG.Tweening;


public class MoveUnicornPrologue : MonoBehaviour
{
    public PlayerAniController playerControl;
    public DOTweenPath Path;
    public Transform StartPos;
    public int CurrentAniType = 2;
    private bool IsMove;
    /// <summary>
    /// Used both as the tween length and as the delay before HideChildItem, so the two end
    /// together.
    /// </summary>
    public float MoveTime = 10f;

    void Awake()
    {
        if (playerControl != null)
        {
            // Subscribed once here and removed in OnDestroy, so enable and disable cycles don't
            // stack handlers.
            playerControl.MoveComplete += new PlayerAniController.EventHandler(HandleMoveComplete);
        }
    }

    void OnEnable()
    {
        // Only the Unicorn type uses the "Prologue" animator bool; other types are switched back
        // by a trigger in HideChildItem.
        if (playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Unicorn && playerControl.playerAni != null)
        {
            playerControl.playerAni.SetBool("Prologue", true);
        }
    }

    public void HandleMoveComplete(object sender, int e)
    {
        // Only a completion reported with -1 starts the run, and repeats are dropped until IsMove
        // is cleared.
        if (e == -1 && !IsMove)
        {
            IsMove = true;
            // Stops any tween on the transform first so it can't pull the player away from the
            // start pose.
            playerControl.transform.DOKill();
            ResetPlayerStartPos();
            Invoke("DelayMove", 0.1f);
        }
    }

    public void ResetPlayerStartPos()
    {
        playerControl.transform.localPosition = StartPos.localPosition;
        playerControl.transform.localRotation = StartPos.localRotation;
    }

    private void DelayMove()
    {
        // Catmull-Rom path with resolution 8, facing slightly ahead along the path; X and Z
        // rotation are locked so the player only turns about Y.
        playerControl.transform.DOPath
            (Path.wps.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D, 8, Color.red).SetAutoKill(true).SetLookAt(0.01f).SetOptions
            (AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).SetAutoKill(true);
        Invoke("HideChildItem", MoveTime);
    }

    void OnDisable()
    {
        if (playerControl != null)
        {
            playerControl.transform.DOKill();
            // Cancels a pending DelayMove or HideChildItem so a run cut short by disabling doesn't
            // resume later.
            CancelInvoke();
            IsMove = false;
        }
    }

    private void HideChildItem()
    {
        // Sets world rotation, not local, back to zero before idle position is restored.
        playerControl.transform.rotation = Quaternion.Euler(Vector3.zero);
        if (playerControl.CurrentPlayerType == PlayerAniController.PlayerType.Unicorn)
        {
            playerControl.playerAni.SetBool("Prologue", false);
        }
        else
        {
            playerControl.playerAni.SetTrigger("EnterIdle");
        }
        playerControl.ResetPlayerIdlePos();
        if (playerControl.PlayerTree != null)
        {
            playerControl.PlayerTree.EnableBehavior();
        }
        IsMove = false;
    }

    void OnDestroy()
    {
        if (playerControl != null)
        {
            playerControl.MoveComplete -= new PlayerAniController.EventHandler(HandleMoveComplete);
        }
    }
}
