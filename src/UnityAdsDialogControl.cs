/*
 * Keeps the time point from which the ads dialog interval is counted, and saves and loads it as a
 * one-entry table under the key UnityAdsTime_wave through the IModel methods.
 */
using UnityEngine;
using System.Collections;
using System;


public class UnityAdsDialogControl : MonoBehaviour, IModel
{
    
    public DateTime StartTimePoint;

    public string GetSaveKey()
    {
        return "UnityAdsTime_wave";
    }

    public void OnInitialize()
    {
        
    }

    public object OnSave()
    {
        var table = new Hashtable();
        // The DateTime goes through DateTimeSerializer on save and is read back with the same key
        // in OnLoad.
        table.Add("Start_Time_Point", DateTimeSerializer.Serialize(StartTimePoint));

        return table;
    }

    public void OnLoad(object source)
    {
        var table = source as IDictionary;
        var data = table["Start_Time_Point"];
        StartTimePoint = DateTimeSerializer.Deserialize(data);
    }

    public void SetPreviousEndTime()
    {
        // Stores the current UTC time; UnityAdsDialogOn subtracts this from DateTime.UtcNow, so
        // both sides use UTC.
        StartTimePoint = DateTime.UtcNow;
    }

    

}
