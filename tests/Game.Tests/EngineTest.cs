using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty scene, simulated time at zero and a save folder of its own.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string saveFolder;

    protected EngineTest()
    {
        EngineHost.Reset();
        saveFolder = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.persistentDataPath = saveFolder;
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(saveFolder, true);
    }

    /// <summary>A new active GameObject with the component T.</summary>
    protected static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }
}
