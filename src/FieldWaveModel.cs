/*
 * Stores one timestamp, set to the current UTC time on initialisation and saved and restored
 * through DateTimeSerializer under "logout_field_time".
 */
using UnityEngine;
using System;
using System.Collections;

public class FieldWaveModel : MonoBehaviour, IModel
{
    public DateTime logoutFieldTime;

    public string GetSaveKey()
    {
        return "field_wave";
    }

    public void OnInitialize()
    {
        // A fresh save starts from the moment of initialisation, in UTC.
        logoutFieldTime = DateTime.UtcNow;
    }

    public object OnSave()
    {
        var hash = new Hashtable();
        hash.Add("logout_field_time", DateTimeSerializer.Serialize(logoutFieldTime));
        return hash;
    }

    public void OnLoad(object source)
    {
        var dic = source as IDictionary;
        var timeData = dic["logout_field_time"];
        this.logoutFieldTime = DateTimeSerializer.Deserialize(timeData);
    }
}
