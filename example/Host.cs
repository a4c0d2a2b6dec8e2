// The host's commands: loads scenes, runs frames and delivers the user's taps and input, printing what each did.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

/// <summary>
/// A text command interpreter: Execute takes one line, runs it against the loaded scene through
/// Engine and the input, ads and prefs hooks, and writes a one-line report of the result to Out.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every command's report goes here; it starts as the console but can be pointed at any writer.
    /// </summary>
    public static TextWriter Out = Console.Out;
    /// <summary>
    /// Set by Over when the pointer is placed over something; Wait clears it after the first frame
    /// it runs, so pointer-over state lasts exactly one frame.
    /// </summary>
    static bool overPending;

    /// <summary>Sets the player settings from the environment and loads the first scene, the loading screen.</summary>
    public static void Start()
    {
        // The ?? fallback applies only when the variable is unset.
        Application.productName = Environment.GetEnvironmentVariable("PET_PRODUCT_NAME") ?? Application.DefaultProductName;
        Application.identifier = Environment.GetEnvironmentVariable("PET_APP_ID") ?? Application.DefaultIdentifier;
        // Only the exact value "1" turns the Christmas variant on; any other value or an unset
        // variable leaves it off.
        GameScene.Christmas = Environment.GetEnvironmentVariable("PET_CHRISTMAS") == "1";
        // The builder must be in place before the first LoadScene, since loading a scene by name
        // relies on it.
        Engine.SceneBuilder = Scenes.Build;
        LoadScene("Loading");
    }

    public static void Execute(string line)
    {
        // Dropping empty entries lets runs of spaces or tabs separate words without producing
        // blank arguments.
        var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with '#' are skipped, so command scripts can carry
        // comments.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // Missing words come back as null, so optional arguments reach callees as null; for
        // example, "tap X" passes no method and falls through to a click.
        string Word(int i) => i < words.Length ? words[i] : null;
        // Rejoins the words from index i with single spaces, so "type A  hello   world" types
        // "hello world".
        string Rest(int i) => string.Join(" ", words.Skip(i));
        switch (words[0])
        {
            case "scene": LoadScene(Word(1)); Out.WriteLine($"scene {SceneManager.GetActiveScene().name}"); break;
            case "tap": Out.WriteLine(Tap(Word(1), Word(2), Word(3))); break;
            case "call": Out.WriteLine(Call(Word(1), Word(2), Word(3))); break;
            case "touch": Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(Word(1)), 0) }); Out.WriteLine("touch set for the next frame"); break;
            case "stick": InControl.InputManager.ActiveDevice.LeftStick.Set(float.Parse(Word(1)), float.Parse(Word(2))); Out.WriteLine("stick set for the next frame"); break;
            case "press": Press(Word(1)); Out.WriteLine($"{Word(1)} pressed for the next frame"); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Word(1))); Out.WriteLine($"key {Word(1)} down for the next frame"); break;
            case "over": Over(Word(1)); Out.WriteLine($"pointer over {Word(1)}"); break;
            case "wait": Wait(float.Parse(Word(1))); Out.WriteLine($"time {Time.time:F2}"); break;
            case "show": Out.WriteLine(Show(Word(1))); break;
            // The guarded case must come before the plain "prefs" case: with a key and a value it
            // sets one pref; otherwise the next case lists them all.
            case "prefs" when words.Length > 2: Out.WriteLine(SetPref(Word(1), Rest(2))); break;
            // Float values print with at least one and at most three decimals, for example 2 as
            // "2.0" and 0.12345 as "0.123".
            case "prefs": foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key)) Out.WriteLine($"{p.Key} = {(p.Value is float f ? f.ToString("0.0##") : p.Value)}"); break;
            case "set": Out.WriteLine(SetStatic(Word(1), Word(2))); break;
            case "type": (Find(Word(1)).GetComponent<UILabel>() ?? throw new ArgumentException($"no label at '{Word(1)}'")).text = Rest(2); Out.WriteLine($"typed \"{Rest(2)}\" into {Word(1)}"); break;
            // An omitted network is reported as "admob unity", matching Ads setting both.
            case "ads": Ads(Word(1), Word(2)); Out.WriteLine($"ads {Word(1)} {Word(2) ?? "admob unity"}"); break;
            case "screen": Out.WriteLine($"screen {Screen.orientation}, overlay " + (GUI.LastTexture == null ? "none" : $"\"{GUI.LastTexture.name}\" alpha {GUI.LastColor.a:F2}")); break;
            default: throw new ArgumentException($"unknown command '{words[0]}'");
        }
    }

    /// <summary>Loads the scene at the end of a frame, then runs its first frame (Start, then Update).</summary>
    public static void LoadScene(string name)
    {
        // The load is deferred to the end of a frame; the first step lets it take place and the
        // second runs the new scene's first frame, so callers see a started scene.
        SceneManager.LoadScene(name);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Runs frames of 1/30 s; pointer-over input lasts for the first of them.</summary>
    public static void Wait(float seconds)
    {
        // Frames are 1/30 s, rounded up, with at least one. For example, 1 s gives 30 frames and
        // 0.05 s gives 2 (1.5 rounded up). The small epsilon keeps a product that lands a hair
        // above a whole number from adding a frame.
        int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30 - 1e-4));
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            // Clears the pointer-over state after the first frame only.
            if (overPending) { overPending = false; Over("none"); }
        }
    }

    /// <summary>The object at PATH: a root's name, then names joined with '/' as Transform.Find takes them.</summary>
    public static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path)) throw new ArgumentException("no path given");
        int slash = path.IndexOf('/');
        string rootName = slash < 0 ? path : path.Substring(0, slash);
        // The first segment names a scene root. If several roots share that name, the first one
        // Engine lists wins.
        var root = Engine.Roots().FirstOrDefault(r => r.name == rootName) ?? throw new ArgumentException($"no object '{rootName}'");
        if (slash < 0) return root.gameObject;
        // The rest of the path goes to Transform.Find. For example, "UIRoot/FoodShop/PanelShop"
        // finds root UIRoot, then "FoodShop/PanelShop" beneath it.
        var t = root.transform.Find(path.Substring(slash + 1)) ?? throw new ArgumentException($"no object '{path}'");
        return t.gameObject;
    }

    /// <summary>The user taps the object: its method as a button's On Click calls it, or OnMouseDown, or its EventTrigger's click.</summary>
    public static string Tap(string path, string method = null, string arg = null)
    {
        var go = Find(path);
        // With a method given, a tap is the same as Call, matching a button whose On Click invokes
        // that method.
        if (method != null) return Call(path, method, arg);
        var trigger = go.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            // An EventTrigger takes precedence; OnMouseDown is sent only when the object has none.
            trigger.OnPointerClick(new PointerEventData(EventSystem.current));
            return $"tap {path}: click";
        }
        go.SendMessage("OnMouseDown");
        return $"tap {path}: mouse down";
    }

    /// <summary>Calls the method on the object's component that has it (or on its animator's state behaviours).</summary>
    public static string Call(string path, string method, string arg = null)
    {
        var go = Find(path);
        // Components are searched in GetComponents order. The first one with a matching method of
        // zero or one parameter wins, and private methods count too.
        foreach (var c in go.GetComponents<Component>())
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) continue;
            var ps = m.GetParameters();
            // The text argument is converted according to the parameter's type by Argument.
            Invoke(m, c, ps.Length == 0 ? null : new[] { Argument(ps[0].ParameterType, arg) });
            return $"{path} {c.GetType().Name}.{method}({arg})";
        }
        var animator = go.GetComponent<Animator>();
        // This fallback applies only to OnStateEnter. Each state behaviour gets layer 0's current
        // state info, and the loop runs over a copy of the list.
        if (animator != null && method == "OnStateEnter" && animator.behaviours.Count > 0)
        {
            foreach (var b in animator.behaviours.ToArray()) b.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            return $"{path} state entered";
        }
        throw new ArgumentException($"no component of '{path}' has {method}");
    }

    static void Invoke(MethodInfo m, object target, object[] args)
    {
        // Unwrapping makes the called method's own exception reach the caller instead of the
        // reflection wrapper.
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    static object Argument(Type type, string arg)
    {
        // A missing string argument becomes "". The numeric, bool and enum parsers throw on null
        // or malformed text.
        if (type == typeof(string)) return arg ?? "";
        if (type == typeof(int)) return int.Parse(arg);
        if (type == typeof(float)) return float.Parse(arg);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(GameObject)) return Find(arg);
        if (type == typeof(Collision)) return new Collision(Find(arg));
        // Component-typed parameters take an object path and receive that object's component of
        // the exact parameter type.
        if (typeof(Component).IsAssignableFrom(type))
            return Find(arg).GetComponent(type) ?? throw new ArgumentException($"'{arg}' has no {type.Name}");
        throw new ArgumentException($"cannot pass '{arg}' as {type.Name}");
    }

    static void Press(string action)
    {
        var device = InControl.InputManager.ActiveDevice;
        switch (action)
        {
            case "Action1": device.Action1.Press(); break;
            case "Action2": device.Action2.Press(); break;
            case "Action3": device.Action3.Press(); break;
            default: throw new ArgumentException($"no action '{action}'");
        }
    }

    static void Over(string what)
    {
        // "ui" raises the NGUI flag and "ugui" the EventSystem flag. Any other word clears both,
        // but only "none" leaves nothing pending.
        UICamera.isOverUI = what == "ui";
        if (EventSystem.current != null) EventSystem.current.pointerOver = what == "ugui";
        overPending = what != "none";
    }

    /// <summary>fill: ads fill and are watched to the end; skip: they fill and are skipped; none: no ads. For one network (admob, unity), or both.</summary>
    public static void Ads(string mode, string network = null)
    {
        // fill and finish come out true/true for "fill", true/false for "skip" and false/false for
        // "none".
        bool fill = mode != "none", finish = mode == "fill";
        // && binds tighter than ||, so this rejects an unknown mode, or a network that was given
        // but is neither admob nor unity.
        if (mode != "fill" && mode != "none" && mode != "skip" || network != null && network != "admob" && network != "unity")
            throw new ArgumentException("ads fill|none|skip [admob|unity]");
        // A null network fails both "not this network" tests, so both networks get the same
        // settings.
        if (network != "admob")
        {
            Advertisement.AdsFill = fill;
            Advertisement.ViewerFinishes = finish;
        }
        if (network != "unity")
        {
            MobileAds.AdsFill = fill;
            MobileAds.ViewerFinishes = finish;
        }
    }

    /// <summary>A saved value, as the player's saved data holds it: an int, a float or a string by the form of VALUE.</summary>
    static string SetPref(string key, string value)
    {
        string kind = "int";
        // Int is tried first, so "5" is stored as an int, "5.5" as a float and anything else as a
        // string.
        if (int.TryParse(value, out int i)) PlayerPrefs.SetInt(key, i);
        else if (float.TryParse(value, out float f)) { PlayerPrefs.SetFloat(key, f); kind = "float"; }
        else { PlayerPrefs.SetString(key, value); kind = "string"; }
        return $"{key} = {value} ({kind})";
    }

    /// <summary>A static field or property of the game's scripts (Type.Member), for a per-run flag the rest of the game raises.</summary>
    static string SetStatic(string target, string value)
    {
        // The last dot splits type from member, so namespaced names work. For example,
        // "Supermarket.Food.Count" gives type "Supermarket.Food" and member "Count".
        int dot = target == null ? -1 : target.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("set Type.Member VALUE");
        string typeName = target.Substring(0, dot), name = target.Substring(dot + 1);
        // The type is looked up by full name in the assembly that holds UIHUD.
        var type = typeof(UIHUD).Assembly.GetType(typeName) ?? throw new ArgumentException($"no type '{typeName}'");
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        var field = type.GetField(name, statics);
        // A field is preferred; the property lookup runs only when no static field has the name.
        var property = field == null ? type.GetProperty(name, statics) : null;
        if (field == null && property == null) throw new ArgumentException($"{type.Name} has no static {name}");
        // The value is converted with the same rules as Call arguments.
        var v = Argument(field?.FieldType ?? property.PropertyType, value);
        if (field != null) field.SetValue(null, v); else property.SetValue(null, v);
        return $"{target} = {v}";
    }

    /// <summary>The object's state and its widgets' text, sprite and fill.</summary>
    public static string Show(string path)
    {
        var go = Find(path);
        var w = new StringWriter();
        // activeSelf true with activeInHierarchy false means an ancestor is inactive.
        w.Write($"{path}: {(go.activeInHierarchy ? "active" : go.activeSelf ? "hidden (a parent is inactive)" : "inactive")}");
        foreach (var c in go.GetComponents<Component>())
        {
            // Each component is reported by the first case it matches, and components matching no
            // case add nothing. Renderer comes last, so subclasses such as MeshRenderer are
            // reported there.
            switch (c)
            {
                case UILabel l: w.Write($", label \"{l.text}\"" + (l.alpha < 1 ? $" alpha {l.alpha:F2}" : "")); break;
                case UISprite s: w.Write($", sprite \"{s.spriteName}\" fill {s.fillAmount:F2}"); break;
                case UITexture t: w.Write($", texture \"{t.mainTexture?.name}\" fill {t.fillAmount:F2}"); break;
                case UIButton b: w.Write($", button \"{b.normalSprite}\""); break;
                case UnityEngine.UI.Text t: w.Write($", text \"{t.text}\""); break;
                case UnityEngine.UI.Image i: w.Write($", image fill {i.fillAmount:F2}"); break;
                case Animator a: w.Write($", animator {(a.enabled ? "" : "off, ")}state {a.CurrentState}" + (a.ParametersSet.Any() ? $" set {string.Join(" ", a.ParametersSet)}" : "")); break;
                case Rigidbody r: w.Write($", velocity {r.velocity}"); break;
                case AudioSource a: w.Write($", sound \"{a.lastPlayed?.name}\""); break;
                case ParticleSystem p: w.Write(p.isPlaying ? ", particles playing" : ", particles stopped"); break;
                case Renderer r: w.Write($", renderer {(r.enabled ? "on" : "off")} material \"{r.sharedMaterial?.name}\"" + (r.sharedMaterial?.mainTexture != null ? $" texture \"{r.sharedMaterial.mainTexture.name}\"" : "")); break;
                case CrazyMinnow.SALSA.RandomEyes3D e: w.Write($", face \"{e.ShownShape}\"" + (e.CustomShapeRandom ? " (random)" : "")); break;
            }
        }
        w.Write($", position {go.transform.position}, rotation {go.transform.eulerAngles}");
        if (go.transform.childCount > 0)
            w.Write(", children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.name + (t.gameObject.activeSelf ? "" : " (inactive)"))));
        return w.ToString();
    }
}
