// Scene-building helpers for the host: objects, components and widgets as the scene files would hold them.
using System;
using UnityEngine;

public static class Make
{
    /// <summary>A new object under parent (a root when parent is null), active or not.</summary>
    public static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Object(string name, GameObject parent, bool active = true) => Object(name, parent?.transform, active);

    /// <summary>Adds a component and sets its fields.</summary>
    public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    /// <summary>A new object holding one component.</summary>
    public static T With<T>(string name, GameObject parent, Action<T> setup = null, bool active = true) where T : Component =>
        Add(Object(name, parent, active), setup);

    public static UILabel Label(string name, GameObject parent, string text = "", bool active = true) =>
        With<UILabel>(name, parent, l => l.text = text, active);

    public static UISprite Sprite(string name, GameObject parent, string spriteName = "", bool active = true) =>
        With<UISprite>(name, parent, s => s.spriteName = spriteName, active);

    /// <summary>An NGUI button: a UIButton with its background sprite.</summary>
    public static GameObject Button(string name, GameObject parent, bool active = true)
    {
        var go = Object(name, parent, active);
        Add<UISprite>(go);
        Add<UIButton>(go);
        return go;
    }

    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>A prefab: an asset the scene refers to, not an object in it.</summary>
    public static GameObject Prefab(string name) => Engine.NewPrefab(name);

    public static Material Material(string name) => new Material { name = name };
}
