/*
 * Tracks the current tutorial phase number and a list of done ids. MarkAsDone adds an id only
 * once. Both values are saved under "current" and "done_list", and OnLoad parses the ids back from
 * strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// チュートリアル模型。
/// </summary>
public class TutorialModel : MonoBehaviour, IModel
{
    [SerializeField]
    private int _current;

    public int current { get { return _current; } set { _current = value; } }

    /// <summary>
    /// The completed phase's id or more counts as the tutorial being finished.
    /// </summary>
    public bool IsInTutorial
    {
        get { return this.current < TutorialPhaseCompleted.ID; }
    }

    [SerializeField]
    private List<int> _doneList;

    public bool IsDone(int key)
    {
        return _doneList.Contains(key);
    }

    /// <summary>
    /// Keeps ids unique, so repeated calls have no further effect.
    /// </summary>
    public void MarkAsDone(int key)
    {
        if (IsDone(key))
        {
            return;
        }

        _doneList.Add(key);
    }

    public string GetSaveKey()
    {
        return "tutorial";
    }

    public void OnInitialize()
    {
        _current = 0;
        _doneList = new List<int>();
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        hash.Add("current", this.current);
        hash.Add("done_list", this._doneList);
        return hash;
    }

    public void OnLoad(object o)
    {
        var hash = o as IDictionary;
        this._current = hash.GetInt("current");
        // int.Parse throws if a stored id is not a whole number, and the list is rebuilt, so
        // loading replaces the ids.
        _doneList = hash.GetStringStream("done_list").Select(s => int.Parse(s)).ToList();
    }
}
