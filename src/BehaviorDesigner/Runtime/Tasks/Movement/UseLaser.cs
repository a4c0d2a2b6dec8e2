using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	/// <summary>
	/// Moves toward the target, which defaults to the controller's ball, at a gait chosen by
	/// Strength. Succeeds on arrival.
	/// </summary>
	[TaskCategory("Custom/MoveMent")]
	[TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
	[TaskDescription("Seek the target specified using the Unity NavMesh.")]
	public class UseLaser : NavMeshAgentMovement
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


		public override void OnStart()
		{
			if (targetTransform.Value == null) {
				PlayerAniController PlayerControl = GetComponent<PlayerAniController> ();
				this.targetTransform.Value = PlayerControl.Ball.transform;
			}
			base.OnStart();
			this.ChangeSpeed ();
			navMeshAgent.destination = Target(); 
		}

		private void ChangeSpeed(){
		
			// All three gait bools are cleared first so that exactly one stays set.
			catAni.SetBool ("Walk", false);
			catAni.SetBool ("Trot", false);
			catAni.SetBool ("Run", false);
			// Strength up to 30 walks at speed 1, up to 60 trots at 2, and above 60 runs at 4. For
			// example, 45 trots.
			if (Strength.Value <= 30) {
				navMeshAgent.speed = 1;
				catAni.SetBool ("Walk", true);
			} else if (Strength.Value <= 60) {
				navMeshAgent.speed = 2;
				catAni.SetBool ("Trot", true);
			} else {
				navMeshAgent.speed = 4;
				catAni.SetBool ("Run", true);
			}
		}

		public override TaskStatus OnUpdate()
		{		
			// pathPending is checked first, because remainingDistance is not valid until the path
			// has been computed.
			if (!navMeshAgent.pathPending  &&  navMeshAgent.remainingDistance < arriveDistance.Value) {
				catAni.SetBool ("Walk", false);
				catAni.SetBool ("Trot", false);
				catAni.SetBool ("Run", false);
				return TaskStatus.Success;
			}
			// Re-paths only when the target has moved, not every frame.
			if (prevPosition != Target ()) {
				prevPosition = Target ();
				navMeshAgent.destination = prevPosition;
			}

			return TaskStatus.Running;
		}
		
		// Seek the destination. Return success once the agent has reached the destination.
		// Return running if the agent hasn't reached the destination yet	

		private Vector3 Target(){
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

			// Clears the target, not the shared variable, so the next OnStart targets the ball again.
			targetTransform.Value = null;
			targetPosition = Vector3.zero;
			// Also when aborted before arrival: the agent stops and no gait stays set.
			catAni.SetBool ("Walk", false);
			catAni.SetBool ("Trot", false);
			catAni.SetBool ("Run", false);
			base.OnEnd ();
		}
	}
}
