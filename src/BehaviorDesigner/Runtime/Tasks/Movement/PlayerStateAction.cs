/*
 * Behavior Designer action that fires an animator parameter named paramaterName, as a bool or a
 * trigger, but only if the animator is idle or in transition; otherwise it succeeds at once. After
 * that it keeps running while the animator stays in a state tagged with that name. It stops after
 * MaxAniTime seconds or when StateVariable goes above 30. OnEnd clears the bool, or fires
 * EnterIdle.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	[TaskDescription("Player Sleep")]
	[TaskCategory("Custom")]
	public class PlayerStateAction : Action
	{
		[RequiredField]
		[Tooltip("The Energy value to set the SharedFloat to")]
		public SharedFloat StateVariable;
		public SharedBool IsBoolParater;
		public SharedString paramaterName;

		private Animator animator;
		private float DelayTime;
		public float ActionTime;
		public float MaxAniTime = 5f;

		private bool NotIdle;
		public override void OnStart ()
		{
			NotIdle = false;
			DelayTime = 0f;
			ActionTime = 0f;
			if (animator == null) {
				animator = GetComponent<Animator> ();
			}
			if (animator.GetCurrentAnimatorStateInfo (0).IsTag ("Idle") || animator.IsInTransition (0)) {
				if (IsBoolParater.Value) {
					animator.SetBool (paramaterName.Value, true);
				} else {
					animator.SetTrigger (paramaterName.Value);
				}
			} else {
				NotIdle = true;
			}
		}

		public override TaskStatus OnUpdate ()
		{
			if (NotIdle) {
				return TaskStatus.Success;
			}
			if (animator == null) {
				Debug.LogWarning ("Animator is null");
				return TaskStatus.Failure;
			}
			// A short grace period of about 0.1 s lets the animator leave Idle before the tag is
			// checked. Without it, the old state would read as finished.
			if (DelayTime <= 0.1f) {
				DelayTime += Time.deltaTime;
				return TaskStatus.Running;
			}
			if (ActionTime >= MaxAniTime) {
				return TaskStatus.Success;
			}
			ActionTime += Time.deltaTime;
			// For example, a StateVariable of 31 ends the task right after the grace period.
			if (StateVariable.Value > 30) {
				return TaskStatus.Success;
			}

			if (animator.IsInTransition (0) || animator.GetCurrentAnimatorStateInfo (0).IsTag (paramaterName.Value)) {
				return TaskStatus.Running;
			} else {
				return TaskStatus.Success;
			}

		}

		public override void OnReset ()
		{

		}

		public override void OnEnd ()
		{
			if (IsBoolParater.Value) {
				if (animator.isActiveAndEnabled) {
					animator.SetBool (paramaterName.Value, false);
				}
			} else {
				// In the trigger case, EnterIdle fires only if the current state's name matches
				// the parameter name.
				if(animator.GetCurrentAnimatorStateInfo(0).IsName(paramaterName.Value)){
					animator.SetTrigger ("EnterIdle");
				}
			}
		}
	}

}
