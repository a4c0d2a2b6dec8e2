// Stand-in for Unity's built-in components, kept plain: Animator keeps parameters and a state,
// AudioSource and ParticleSystem keep what plays, renderers keep materials (copied on read).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        public bool IsName(string name) => stateName != null && stateName == name;
        public bool IsTag(string tag) => stateTag != null && stateTag == tag;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorStateInfo state = new AnimatorStateInfo { stateName = "Idle", stateTag = "Idle" };
        /// <summary>Host side: the state machine behaviours of the controller, which the host enters.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        /// <summary>
        /// A trigger stays set here until ResetTrigger is called, because no transition consumes it
        /// the way Unity's state machine does.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        /// <summary>
        /// There are no transitions in this stub: IsInTransition is always false and the next state
        /// is empty, whereas Unity blends between states and reports both.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        /// <summary>
        /// The tag is taken to be the state name here; in Unity it comes from the tag given to the
        /// state in the controller.
        /// </summary>
        public void Play(string stateName) => state = new AnimatorStateInfo { stateName = stateName, stateTag = stateName };
        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();
        /// <summary>Host side: the current state's name.</summary>
        public string CurrentState => state.stateName;
        /// <summary>Host side: the bools and triggers that are set.</summary>
        public IEnumerable<string> ParametersSet => parameters.Where(p => p.Value is true).Select(p => p.Key);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        /// <summary>Host side: the clip last played or played as a one-shot.</summary>
        public AudioClip lastPlayed;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.time; lastPlayed = clip; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
        /// <summary>
        /// The volume scale is ignored and nothing starts playing; only the clip is recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastPlayed = clip;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public static Texture2D whiteTexture => white ?? (white = new Texture2D(4, 4) { name = "white" });
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner; // the renderer that made this copy on a read
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
        }
        public Texture mainTexture { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        Material[] shared = { new Material { name = "Default-Material" } };
        public bool enabled = true;
        /// <summary>
        /// Unity counts a renderer as visible only when some camera renders it; here any enabled
        /// renderer on an active object counts.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }

        /// <summary>Reading gives this renderer its own copies of the materials it did not copy yet, as Unity does; assigned ones are copied on the next read.</summary>
        public Material[] materials
        {
            get
            {
                shared = shared.Select(m => m == null || m.owner == this ? m : new Material(m) { name = m.name + " (Instance)", owner = this }).ToArray();
                return (Material[])shared.Clone();
            }
            set => shared = (Material[])value.Clone();
        }
        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
}
