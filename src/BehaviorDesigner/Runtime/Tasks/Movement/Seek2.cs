/*
 * NavMesh task that runs at speed 6 toward targetTransform, which defaults to
 * PlayerAniController.Ball, or else toward targetPosition. It follows the target whenever it
 * moves. On arrival it clears the gait bools, fires PunchR and succeeds. The repeat state machine
 * is held at Stop while it runs, and OnEnd sets it to Idle.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	[TaskCategory("Custom/MoveMent")]
	[TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
	[TaskDescription("Seek the target specified using the Unity NavMesh.")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=3")]
	public class Seek2 : NavMeshAgentMovement
	{
		[Tooltip("The transform that the agent is moving towards")]
		public SharedTransform targetTransform;
		[Tooltip("If target is null then use the target position")]
		public SharedVector3 targetPosition;
		[Tooltip("The agent has arrived when the magnitude is less than this value")]
		public SharedFloat arriveDistance = 0.1f;
		[RequiredField]
		public SharedFloat Strength;
		private Vector3 prevPosition;

		private PlayerAniController PlayerControl;
		public override void OnStart()
		{
			if (PlayerControl == null) {
				PlayerControl = GetComponent<PlayerAniController> ();
			}
			// Filled from the ball only when empty. OnEnd doesn't clear it, so later runs keep
			// that target.
			if (targetTransform.Value == null) {
				this.targetTransform.Value = PlayerControl.Ball.transform;
			}
			PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
			// Speed and destination are set after base.OnStart.
			base.OnStart();
			catAni.SetBool ("Run", true);
			navMeshAgent.speed = 6;
			navMeshAgent.destination = Target();

		}

		public override TaskStatus OnUpdate()
		{		
			// remainingDistance is read only once the path is no longer pending. For example, 0.05
			// < 0.1 counts as arrived.
			if (!navMeshAgent.pathPending  &&  navMeshAgent.remainingDistance < arriveDistance.Value) {
				catAni.SetBool ("Walk", false);
				catAni.SetBool ("Trot", false);
				catAni.SetBool ("Run", false);
				catAni.SetTrigger ("PunchR");
				return TaskStatus.Success;
			}
			// The path is recomputed only when the target has moved since the last check.
			// prevPosition starts at zero, so the first frame compares against the origin.
			if (prevPosition != Target ()) {
				prevPosition = Target ();
				navMeshAgent.destination = prevPosition;
			}

			return TaskStatus.Running;
		}

		private Vector3 Target(){
			// A set transform takes priority over targetPosition.
			if (targetTransform.Value != null) {
				return targetTransform.Value.position;
			} else {
				return targetPosition.Value;
			}
		}
		
		//When the task is reset, default the values
		public override void OnReset()
		{
			base.OnReset();
			arriveDistance = 0.1f;
			targetTransform = null;
			targetPosition = Vector3.zero;
		}

		public override void OnEnd ()
		{
			// OnEnd also runs when the task is aborted before arrival.
			PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
			catAni.SetBool ("Run", false);
			base.OnEnd ();
		}
	}
}
