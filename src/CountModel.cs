/*
 * Keeps named integer counters that callers fetch with Select and change in place; Select creates
 * a missing counter at zero. OnSave writes every counter not marked temporary under "items", and
 * OnLoad replaces the whole list from that array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CountModel : MonoBehaviour, IModel
{
    public class Item
    {
        public string name;
        public int count;
        public bool isTemporary = false; //セーブしない

        /// <summary>
        /// Up and Acquire do the same thing, and neither checks for negative n or for overflow.
        /// </summary>
        public void Up(int n)
        {
            count += n;
        }

        public void Acquire(int n)
        {
            count += n;
        }

        public void Consume(int n)
        {
            // Rejects taking more than is held: with count 2, Consume(3) throws and count stays 2,
            // while Consume(2) leaves 0.
            if (n > count)
            {
                throw new Exception("overconsume: now=" + count + " try=" + n);
            }

            count -= n;
        }

        public void Set(int n)
        {
            count = n;
        }

        public object ToHash()
        {
            var hash = new Hashtable();
            hash.Add("name", name);
            hash.Add("count", count);
            return hash;
        }

        /// <summary>
        /// isTemporary is not stored, so loaded counters are saved again on the next save.
        /// </summary>
        public void Load(object o)
        {
            var hash = o as IDictionary;
            name = hash.GetString("name");
            count = hash.GetInt("count");
        }
    }

    private List<Item> items = new List<Item>();

    public string GetSaveKey()
    {
        return "count";
    }

    public void OnInitialize()
    {
        items.Clear();
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        hash.Add("items", items.Where(item => item.isTemporary == false).Select(item => item.ToHash()).ToArray());
        return hash;
    }

    public void OnLoad(object o)
    {
        var hash = o as IDictionary;
        var itemDataArray = hash["items"] as IList;
        items.Clear();
        foreach (var data in itemDataArray)
        {
            var item = new Item();
            item.Load(data);
            items.Add(item);
        }
    }

    /// <summary>
    /// Lookup is a linear scan by name, and the returned object is the stored one, so changes made
    /// to it are saved.
    /// </summary>
    public Item Select(string key)
    {
        if (items.Any(item => item.name == key) == false)
        {
            items.Add(new Item { name = key });
        }

        return items.First(item => item.name == key);
    }
}
