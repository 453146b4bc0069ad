/*
 * Keeps named countable items fetched through Select, which adds a missing name at count zero.
 * OnSave writes every item not marked temporary under "countables". OnLoad adds the saved items to
 * the list as it stands, so OnInitialize is what empties it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryModel : MonoBehaviour, IModel
{
    public class CountableItem
    {
        public string name;
        public int count;
        public bool isTemporary = false; //セーブしない
        public void Acquire(int n) 
        {
            this.count += n;
        }

        public void Consume(int n) 
        {
            // Overdrawing throws with both numbers and leaves the count as it was; for example,
            // count 1 with Consume(2) throws.
            if (n > count) 
            {
                throw new Exception("overconsume: now=" + this.count + " try=" + n);
            }

            this.count -= n;
        }

        public object ToHash() 
        {
            var hash = new Hashtable();
            hash.Add("name", this.name);
            hash.Add("count", this.count);
            return hash;
        }

        /// <summary>
        /// Only name and count are read; isTemporary stays false.
        /// </summary>
        public void Load(object o) 
        {
            var hash = o as IDictionary;
            this.name = hash.GetString("name");
            this.count = hash.GetInt("count");
        }
    }

    private List<CountableItem> countables = new List<CountableItem>();

    public string GetSaveKey()
    {
        return "inventory";
    }

    public void OnInitialize()
    {
        countables.Clear();
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        hash.Add("countables", countables.Where(item => item.isTemporary == false).Select(item => item.ToHash()).ToArray());
        return hash;
    }

    public void OnLoad(object o)
    {
        var hash = o as IDictionary;
        var countableDataArray = hash["countables"] as IList;
        // Items are appended without a name check, so loading onto a list that already holds a
        // name leaves two entries, and Select returns the first.
        foreach (var data in countableDataArray)
        {
            var item = new CountableItem();
            item.Load(data);
            this.countables.Add(item);
        }
    }

    public CountableItem Select(string key)
    {
        if (this.countables.Any(item => item.name == key) == false)
        {
            this.countables.Add(new CountableItem { name = key });
        }

        return this.countables.First(item => item.name == key);
    }
}
