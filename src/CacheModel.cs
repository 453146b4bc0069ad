/*
 * Holds lists of cache entries per string key, built lazily. OnLoad and OnInitialize only keep the
 * raw dictionary, and the first read, add or remove on a key parses that key's entries into the
 * requested type. One of those two must run first, or the parse throws. OnSave writes every list
 * built so far under "caches", each entry through ToHash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CacheModel : MonoBehaviour, IModel
{
    public class Cache : AutoHashSerializable
    {
    }

    private IDictionary _rawData;
    private Dictionary<string, List<Cache>> _cacheDict = new Dictionary<string, List<Cache>>();

    public string GetSaveKey()
    {
        return "cache";
    }

    /// <summary>
    /// The type T used on a key's first access decides what objects are built. Later calls reuse
    /// that list, so a different T makes ReadCaches yield null for entries that are not T.
    /// </summary>
    List<Cache> SelectList<T>(string key) where T : Cache
    {
        if (_cacheDict.ContainsKey(key) == false)
        {
            var result = LoadCaches<T>(key);
            if (!result)
            {
                _cacheDict[key] = new List<Cache>();
            }
        }

        return _cacheDict[key];
    }

    bool LoadCaches<T>(string key) where T : Cache
    {
        if (_rawData == null)
        {
            throw new Exception("Should Be Loaded.");
        }

        // The key gets an empty list before the checks, so a missing "caches" table or entry
        // leaves it empty rather than unset.
        _cacheDict[key] = new List<Cache>();

        var caches = _rawData["caches"] as IDictionary;
        if (caches == null)
        {
            return false;
        }

        var list = caches[key] as IList;
        if (list == null)
        {
            return false;
        }

        foreach (var data in list)
        {
            var item = Activator.CreateInstance(typeof(T)) as T;
            item.LoadHash(data as IDictionary);
            _cacheDict[key].Add(item);
        }

        return true;
    }

    public IEnumerable<T> ReadCaches<T>(string key) where T : Cache
    {
        foreach (var cache in SelectList<T>(key))
        {
            yield return cache as T;
        }
    }

    public void AddCache<T>(string key, T value) where T : Cache
    {
        SelectList<T>(key).Add(value);
    }

    public void RemoveCache<T>(string key, T value) where T : Cache
    {
        SelectList<T>(key).Remove(value);
    }

    public void OnInitialize()
    {
        _rawData = new Hashtable();
    }

    public object OnSave()
    {
        var caches = new Hashtable();
        foreach (var key in _cacheDict.Keys)
        {
            caches.Add(key, _cacheDict[key].Select(e => e.ToHash()).ToArray());
        }

        var hash = new Hashtable();
        hash.Add("caches", caches);

        return hash;
    }

    public void OnLoad(object source)
    {
        var dic = source as IDictionary;
        _rawData = dic;
    }
}
