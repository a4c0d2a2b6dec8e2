// Stand-in for UnityEngine.AI: a NavMeshAgent walks its object straight toward its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget;
        public float speed = 3.5f;
        public bool isStopped;
        /// <summary>
        /// No path is ever pending and the agent always counts as on a mesh here; Unity computes
        /// both.
        /// </summary>
        public bool pathPending => false;
        public bool isOnNavMesh => true;

        public Vector3 destination
        {
            get => hasTarget ? target : transform.position;
            set { target = value; hasTarget = true; }
        }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public float remainingDistance => hasTarget ? Vector3.Distance(transform.position, target) : 0;

        void Update()
        {
            if (isStopped || !hasTarget) return;
            Vector3 pos = transform.position, step = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            Vector3 dir = step - pos;
            dir.y = 0;
            if (dir.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(dir);
            transform.position = step;
        }
    }
}
