// Stand-in for the Behavior Designer Movement Pack's NavMeshAgentMovement: the base of the tasks that walk the pet by its NavMeshAgent.
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public abstract class NavMeshAgentMovement : Action
    {
        protected NavMeshAgent navMeshAgent;
        // The Animator the tasks drive: on the task's object, else under it.
        protected Animator catAni;

        public override void OnAwake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
            catAni = GetComponent<Animator>();
            if (catAni == null) catAni = gameObject.GetComponentInChildren<Animator>();
        }

        public override void OnStart()
        {
            navMeshAgent.isStopped = false;
        }

        public override void OnEnd()
        {
            navMeshAgent.isStopped = true;
        }
    }
}
