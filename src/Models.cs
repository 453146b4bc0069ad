using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads and saves every IModel component on its GameObject through the DataStorage beside it.
/// </summary>
public class Models : MonoBehaviour
{
    /// <summary>
    /// Raised after the file is read and before the models read it.
    /// </summary>
    public static event Action<Models> willLoad;

    public static event Action<Models> willSave;

    private static Models instance { get { return Linker.Get<Models>(); } }

    public static Locker locker { get { return instance.storage.locker; } }

    public DataStorage storage { get { return GetComponent<DataStorage>(); } }

    public static T Get<T>() where T : Component
    {
        return instance.GetComponent<T>();
    }

    /// <summary>
    /// Runs once: a storage that is already loaded is not read again.
    /// </summary>
    public static void Load()
    {
        var models = instance;
        var storage = models.storage;
        if (storage.isLoaded)
        {
            return;
        }

        storage.LoadData();
        if (willLoad != null)
        {
            willLoad(models);
        }

        foreach (var model in models.GetComponents<MonoBehaviour>().OfType<IModel>())
        {
            var key = model.GetSaveKey();
            if (storage.data.Contains(key))
            {
                model.OnLoad(storage.data[key]);
            }
            else
            {
                model.OnInitialize();
            }
        }
    }

    /// <summary>
    /// The data is always gathered; the file is written only while the storage is not locked.
    /// </summary>
    public static void Save()
    {
        var models = instance;
        if (willSave != null)
        {
            willSave(models);
        }

        var storage = models.storage;
        foreach (var model in models.GetComponents<MonoBehaviour>().OfType<IModel>())
        {
            storage.data[model.GetSaveKey()] = model.OnSave();
        }

        storage.SaveData();
    }
}
