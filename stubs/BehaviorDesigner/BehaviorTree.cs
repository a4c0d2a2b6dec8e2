// Stand-in for Behavior Designer's BehaviorTree (BehaviorDesigner.Runtime): once enabled, runs its root task (a task, or a composite of tasks) again and again, a tick each frame.
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        // Host side: the task this tree runs.
        public Task rootTask;

        bool behaviorEnabled;
        Task awoken;
        bool started;

        public void EnableBehavior()
        {
            behaviorEnabled = true;
        }

        // OnAwake once, then OnStart, OnUpdate each frame until it is not Running, OnEnd; and again.
        void Update()
        {
            if (!behaviorEnabled || rootTask == null) return;
            if (awoken != rootTask)
            {
                awoken = rootTask;
                started = false;
                rootTask.owner = gameObject;
                rootTask.OnAwake();
            }
            if (!started)
            {
                started = true;
                rootTask.OnStart();
            }
            if (rootTask.OnUpdate() != TaskStatus.Running)
            {
                started = false;
                rootTask.OnEnd();
            }
        }
    }
}
