// Stand-in for Behavior Designer's tasks (BehaviorDesigner.Runtime.Tasks): the task base classes a BehaviorTree runs.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        // The object of the tree that runs this task; set by the tree before OnAwake.
        internal GameObject owner;

        protected GameObject gameObject { get { return owner; } }
        protected Transform transform { get { return owner.transform; } }

        protected T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
        public virtual void OnReset() { }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }
}
