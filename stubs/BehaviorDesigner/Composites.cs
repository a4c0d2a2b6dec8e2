// Stand-in for Behavior Designer's two plain composites (BehaviorDesigner.Runtime.Tasks): Sequence and Selector run their children in order, each as the tree runs a task.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Composite : Task
    {
        public List<Task> children = new List<Task>();

        int current;
        bool childStarted;

        // The child status that ends the composite with that status: Failure for a Sequence, Success for a Selector.
        protected abstract TaskStatus EndsOn { get; }

        public override void OnAwake()
        {
            foreach (var child in children)
            {
                child.owner = owner;
                child.OnAwake();
            }
        }

        public override void OnStart()
        {
            current = 0;
            childStarted = false;
        }

        // Within one tick: each child OnStart, OnUpdate, and OnEnd once it is not Running, then the next.
        public override TaskStatus OnUpdate()
        {
            for (; current < children.Count; current++)
            {
                var child = children[current];
                if (!childStarted)
                {
                    childStarted = true;
                    child.OnStart();
                }
                var status = child.OnUpdate();
                if (status == TaskStatus.Running) return status;
                childStarted = false;
                child.OnEnd();
                if (status == EndsOn) return status;
            }
            return EndsOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnEnd()
        {
            if (!childStarted) return;
            childStarted = false;
            children[current].OnEnd();
        }
    }

    public class Sequence : Composite
    {
        protected override TaskStatus EndsOn => TaskStatus.Failure;
    }

    public class Selector : Composite
    {
        protected override TaskStatus EndsOn => TaskStatus.Success;
    }
}
