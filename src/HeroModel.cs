/*
 * Holds the hero's level, experience and defeated-enemy total, starting at level 1 with zero
 * counts; the round properties derive from the level through Constants.Level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroModel : MonoBehaviour, IModel
{
    public int level;
    /// <summary>
    /// Left out of OnSave and OnLoad, so it is not kept in the save data.
    /// </summary>
    public float sensitivity;
    public long totalExp;
    public long totalKillEnemyCount;//総撃退敵数。

    public bool isFirstRound
    {
        get { return Constants.Level.IsFirstRound(level); }
    }

    public bool isRoundFirstLevel
    {
        get { return Constants.Level.IsRoundFirstLevel(level); }
    }

    public string GetSaveKey()
    {
        return "hero";
    }

    public void OnInitialize()
    {
        level = 1;
        sensitivity = 0.0f;
        totalExp = 0L;
        totalKillEnemyCount = 0L;
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        hash.Add("level", level);
        hash.Add("totalExp", totalExp);
        hash.Add("totalKillEnemyCount", totalKillEnemyCount);
        return hash;
    }

    public void OnLoad(object o)
    {
        var hash = o as IDictionary;
        this.level = hash.GetInt("level");
        // The two totals are longs and are read with GetLong to match.
        this.totalExp = hash.GetLong("totalExp");
        this.totalKillEnemyCount = hash.GetLong("totalKillEnemyCount");
    }
}
