// Stand-in for InControl's TouchManager: whether the on-screen touch controls are on (on as each scene loads).
using UnityEngine;

namespace InControl
{
    public static class TouchManager
    {
        public static bool ControlsEnabled = true;

        static TouchManager()
        {
            Engine.ResetHooks.Add(() => ControlsEnabled = true);
            Engine.SceneHooks.Add(() => ControlsEnabled = true);
        }
    }
}
