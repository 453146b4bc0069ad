using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty scene, simulated time at zero, the game's static fields as a new run has them,
/// and a save folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>The static fields (not readonly) of the game, NGUI and the plug-ins with their values before any test ran.</summary>
    static readonly (FieldInfo field, object value)[] newRun = new[] { typeof(Models), typeof(UIWidget), typeof(ReviewRequestWindow) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    protected readonly string saveFolder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected EngineTest() { Restart(); }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(saveFolder, true);
    }

    /// <summary>Ends the simulated app run and starts a new one over the same save folder.</summary>
    protected void Restart()
    {
        EngineHost.Reset();
        foreach (var (field, value) in newRun) field.SetValue(null, value);
        Application.persistentDataPath = saveFolder;
    }

    /// <summary>A new active GameObject with the component T.</summary>
    protected static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>A new inactive GameObject: its components wake when it is activated, after their fields are set, as in a scene.</summary>
    internal static GameObject Off(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>The dialog root as the scene holds it: tagged "AppDialog", with AppDialogs pointing at it.</summary>
    internal static DialogRoot Dialogs()
    {
        var root = Make<DialogRoot>("AppDialog");
        root.gameObject.tag = "AppDialog";
        Make<AppDialogs>().root = root;
        return root;
    }

    /// <summary>Sets a field, public or not, as the scene would (a static one of type when target is null).</summary>
    internal static void Set(object target, string field, object value, Type type = null)
    {
        (type ?? target.GetType()).GetField(field, All).SetValue(target, value);
    }

    internal static T Get<T>(object target, string field) { return (T)target.GetType().GetField(field, All).GetValue(target); }

    /// <summary>The save data: "Models" with a DataStorage on "save.json", Models and the given components, loaded.</summary>
    internal static GameObject SaveData(params Type[] components)
    {
        var go = new GameObject("Models");
        go.AddComponent<DataStorage>().fileName = "save";
        go.AddComponent<Models>();
        foreach (var type in components) go.AddComponent(type);
        Models.Load();
        return go;
    }
}
