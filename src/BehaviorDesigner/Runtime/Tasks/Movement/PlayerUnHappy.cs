/*
 * NavMesh task for an idle animal. It runs at speed 4 to a point given by
 * PlayerSoundControl.GetPos, at its own height, then stops, turns to PlayerRotate and triggers
 * UnHappy. At least 1 s later, and once it has left the UnHappy state, it runs back and snaps onto
 * PlayerAniController.PlayerPos, then succeeds. While running, the repeat state machine is held at
 * Stop; OnEnd sets it to PlayAction. If the animal isn't idle at start, the task succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks; 
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement{
	[TaskDescription("Wander using the Unity NavMesh.")]
	[TaskCategory("Custom")]
	public class PlayerUnHappy : NavMeshAgentMovement {
		public bool IsRotate;
		[Tooltip("The agent has arrived when the square magnitude is less than this value")]
		public SharedFloat arriveDistance = 0.1f;
		[Tooltip("How far ahead of the current position to look ahead for a wander")]
		public SharedFloat wanderDistance = 20;
		[Tooltip("The amount that the agent rotates direction")]
		public SharedFloat wanderRate = 2;
		private PlayerAniController PlayerControl;
		private PlayerSoundControl Control;
		/// <summary>
		/// The phases are: outgoing (both flags false), waiting (IsArrive), returning (IsBack).
		/// </summary>
		private bool IsArrive;
		private bool IsBack;
		private float WaitTime;
		public Vector3 PlayerRotate = Vector3.zero;
		private bool NotIdle;
		public override void OnAwake()
		{
			base.OnAwake();
			if(PlayerControl==null){
				PlayerControl = GetComponent<PlayerAniController> ();
			}
			if(Control==null){
				Control = GetComponent<PlayerSoundControl> ();
			}
		}
		public override void OnStart()
		{
			NotIdle = false;
			if (catAni.GetCurrentAnimatorStateInfo (0).IsTag ("Idle")) {
				base.OnStart (); 				
				IsArrive = false;
				IsBack = false;
				WaitTime = 0f;
				// The destination is set only when the agent is on the NavMesh.
				if (navMeshAgent.isOnNavMesh) {
					navMeshAgent.destination = Target ();
				}
		
				PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
				catAni.SetBool ("Run", true);
				navMeshAgent.speed = 4;
			} else {
				NotIdle = true;
			}


		}



		public override TaskStatus OnUpdate()
		{
			if (NotIdle) {
				return TaskStatus.Success;
			}
			if (IsArrive) {
				WaitTime += Time.deltaTime;
				// WaitTime counts from arrival. The 1 s wait gives the UnHappy trigger time to
				// reach its state before IsName is checked.
				if(WaitTime>1f){
					if (!catAni.GetCurrentAnimatorStateInfo (0).IsName ("UnHappy")) {
						IsBack = true;
						IsArrive = false;
						navMeshAgent.enabled = true;
						catAni.SetBool ("Run", true);
						Vector3 homePos = PlayerControl.PlayerPos.position;
						// Flattened to the agent's height, so the destination lies on its plane.
						homePos.y = transform.position.y;
						navMeshAgent.destination = homePos;
					}
				}
			} else if (!navMeshAgent.pathPending)
			{ 
				Vector3 currentPos = transform.position;
				// Only horizontal distance counts, and it is squared: an arriveDistance of 0.1
				// means within about 0.316 units.
				currentPos.y = navMeshAgent.destination.y;
				if (Vector3.SqrMagnitude(currentPos - navMeshAgent.destination) < arriveDistance.Value)
				{
					if (IsBack) {
						// Snaps exactly onto the home point. Turning the agent off keeps it from
						// drifting.
						transform.position = PlayerControl.PlayerPos.position;
						if (IsRotate) {
							transform.rotation = PlayerControl.PlayerPos.rotation;
						} else {
							transform.localRotation = Quaternion.Euler (PlayerRotate);
						}
						navMeshAgent.enabled = false;
						return TaskStatus.Success;
					} else {					
						catAni.SetBool ("Run", false);
						transform.localRotation = Quaternion.Euler (PlayerRotate);
						catAni.SetTrigger ("UnHappy");
						IsArrive = true;
						// The agent is off while UnHappy plays, so the animal stays in place; it
						// is turned back on when the return starts.
						navMeshAgent.enabled = false;
						return TaskStatus.Running;
					}
				}
			}

			return TaskStatus.Running;
		}

		private Vector3 Target(){	
			Vector3 targetPos = Control.GetPos ();		
			targetPos.y = transform.position.y;
			return targetPos;
		}

		//When the task is reset, default the values
		public override void OnReset()
		{
			wanderDistance = 20;
			wanderRate = 2;
		}

		public override void OnEnd ()
		{
			base.OnEnd ();
			// The agent was switched off for the return; on again, so the next walk moves.
			navMeshAgent.enabled = true;
			if (catAni.isActiveAndEnabled) {
				catAni.SetBool ("Run", false);
			}
			PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
		}
	}
}
