/*
 * Keeps the list of unlocked keys; any key not listed counts as locked. Unlock adds a key once,
 * logging in debug builds, and the list is saved under "unlocked".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キャラ開放とか。
/// </summary>
public class LockedModel : MonoBehaviour, IModel
{
    private List<string> unlocked = new List<string>();

    public void Unlock(string key)
    {
        // A key already unlocked is left as it is, which keeps the list free of duplicates.
        var alreadyUnlocked = !IsLocked(key);
        if (alreadyUnlocked)
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log("already unlocked: key=" + key);
            }
            return;
        }

        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log("unlock! key=" + key);
        }
        unlocked.Add(key);
    }

    public bool IsLocked(string key)
    {
        return unlocked.Contains(key) == false;
    }

    public string GetSaveKey()
    {
        return "locked";
    }

    public void OnInitialize()
    {
        unlocked.Clear();
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        // The live list is put in the hash, not a copy.
        hash.Add("unlocked", this.unlocked);
        return hash;
    }

    public void OnLoad(object o)
    {
        var hash = o as IDictionary;
        var unlocked = hash["unlocked"] as IList;
        // Loaded keys are appended as strings without a duplicate check, so keys already present
        // before the load appear twice.
        foreach (var item in unlocked)
        {
            this.unlocked.Add(item.ToString());
        }
    }
}
