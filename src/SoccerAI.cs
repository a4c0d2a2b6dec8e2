/*
 * NavMesh AI with three states. It waits at IdlePos and chases TargetPos once that is within
 * FollowTargetDis. Within KickBallDis it kicks, calling BallControl.Throw with its own transform,
 * then goes idle. When the target is too far, it walks back to IdlePos. Each Enter method sets the
 * state, the animator's Move bool and the agent's stopped flag together.
 */
using UnityEngine;
using UnityEngine.AI;
public class SoccerAI : MonoBehaviour {

	public Transform IdlePos;
	public Transform TargetPos;
	public BallControl BallSet;
	public NavMeshAgent Agent;
	public Animator Ani;
	public float FollowTargetDis = 5f;
	public float KickBallDis = 0.5f;
	public float BackIdleDis = 2f;

	public enum AIState{
		Idle,
		MoveToBall,
		MoveBack,
	}
	public AIState CurrentState;

	void Update () {
		switch (CurrentState) {
		case AIState.Idle:
			IdleUpdate ();
			break;
		case AIState.MoveToBall:
			MoveToBallUpdate ();
			break;
		case AIState.MoveBack:
			MoveBackUpdate ();
			break;
		}
	}

	void EnterIdle(){
		CurrentState = AIState.Idle;
		Agent.isStopped = true;
		Ani.SetBool ("Move", false);
	}


	void IdleUpdate(){
		
		// With FollowTargetDis 5: a target 4 away is chased. A target 8 away while the AI stands 3
		// from IdlePos (3 ≥ 2) sends it back.
		if (TargetDistance <= FollowTargetDis) {
			EnterMoveToBall ();
		} else if (IdleDistance >= BackIdleDis) {
			EnterMoveBack ();
		}

	}

	void EnterMoveToBall(){
		CurrentState = AIState.MoveToBall;
		Ani.SetBool ("Move", true);
		Agent.isStopped = false;
		Agent.SetDestination (TargetPos.position);
	}
	void MoveToBallUpdate(){
		// The destination is refreshed each frame to follow a moving target.
		Agent.SetDestination (TargetPos.position);
		if (TargetDistance > FollowTargetDis) {
			EnterMoveBack ();
			return;
		}
		if (TargetDistance <= KickBallDis) {
			Ani.SetBool ("Move", false);
			Agent.isStopped = true;
			Ani.SetTrigger ("KickBall");
			// The ball is thrown along this AI's forward direction before it goes idle. The next
			// Idle update can start a new chase.
			KickBall ();
			EnterIdle ();
		}

	}
	void KickBall(){
		UIWalkScene.Instance.HideThrowButton ();
		BallSet.Throw (transform);
	}
	void EnterMoveBack(){
		CurrentState = AIState.MoveBack;
		Ani.SetBool ("Move", true);
		Agent.isStopped = false;
		Agent.SetDestination (IdlePos.position);
	}
	void MoveBackUpdate(){
		// Once within BackIdleDis of IdlePos, it goes idle.
		if (IdleDistance <= BackIdleDis) {
			EnterIdle ();
		}
	}

	private float TargetDistance{
		get{
			return Vector3.Distance (transform.position, TargetPos.position);
		}
	}
	private float IdleDistance{
		get{
			return Vector3.Distance (transform.position, IdlePos.position);
		}
	}

	void OnDrawGizmos(){
		// Editor circles: red is the chase range, blue the return range, yellow the kick range.
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, FollowTargetDis);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (transform.position, BackIdleDis);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (transform.position, KickBallDis);
	}
}
