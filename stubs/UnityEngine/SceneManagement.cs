// Stand-in for UnityEngine.SceneManagement: loading a scene clears the old one and asks the host to
// build the new one at the end of the frame; an async load rises frame by frame to 0.9 and waits there
// while allowSceneActivation is false.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal void Advance()
        {
            if (isDone) return;
            if (progress < 0.9f) progress = Mathf.Min(0.9f, progress + 0.1f);
            else if (allowSceneActivation)
            {
                progress = 1;
                isDone = true;
                Engine.loading.Remove(this);
                Engine.pendingScene = sceneName;
            }
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.loading.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
