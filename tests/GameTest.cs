// Base of the tests: every test starts on a reset engine with the game's static state back to its start.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    // The game's static fields as its static constructors leave them, taken once before any test runs.
    static readonly (FieldInfo field, object value)[] startValues = typeof(UIHUD).Assembly.GetTypes()
        .Where(t => !t.Name.Contains("<") && !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"));
        })
        .Select(f => (f, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : f.GetValue(null)))
        .ToArray();

    protected GameTest()
    {
        Engine.Reset();
        foreach (var (field, value) in startValues) field.SetValue(null, value);
        Application.productName = Application.DefaultProductName;
        GameScene.Christmas = false;
        Engine.SceneBuilder = Scenes.Build;
    }

    /// <summary>A script that threw during a frame fails the test, as an exception in Unity's console would show.</summary>
    public void Dispose() => Assert.Empty(Engine.Errors.Select(e => e.GetType().Name + ": " + e.Message));

    /// <summary>Loads the scene and runs its first frame, as the example's `scene` command does.</summary>
    protected static void Load(string scene) => Host.LoadScene(scene);

    protected static GameObject Find(string path) => Host.Find(path);
    protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
    protected static void Tap(string path, string method = null, string arg = null) => Host.Tap(path, method, arg);
    protected static void Wait(float seconds) => Host.Wait(seconds);

    /// <summary>The interstitial now. A closed one asks for the next on the next frame; asked here too, as taps run no frame between them.</summary>
    protected static object Interstitial() { MobileAdsManager.Instance.RequestInterstitial(); return MobileAdsManager.Instance.interstitial; }
}
