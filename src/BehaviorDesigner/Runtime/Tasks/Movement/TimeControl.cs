/*
 * Condition that succeeds with a chance of one in Probability on each update.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	[TaskDescription("Control Time change")]
	[TaskCategory("Custom")]
	public class TimeControl : Conditional
	{

		public int Probability = 5;
		public bool IsSleep = true;

		public override TaskStatus OnUpdate()
		{
			// The integer Random.Range excludes its upper bound: with Probability 5 it rolls 0 to
			// 4 and succeeds only on 0 (20%). A Probability of 1 always succeeds.
			int roll = UnityEngine.Random.Range (0, Probability);
			if (roll == 0) {
				return TaskStatus.Success;
			} 
			return TaskStatus.Failure;
				

		}
		
		
	}
}
