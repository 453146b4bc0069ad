// Stand-in for the GoogleAnalyticsForApps plug-in: records and logs each hit in `hits`; sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsForApps
{
    public static readonly List<string> hits = new List<string>();
    readonly string prefix;

    public GoogleAnalyticsForApps(string profileId, string appName, string version, MonoBehaviour mono)
    {
        prefix = profileId + " " + appName + " " + version + ": ";
    }

    void Hit(string hit)
    {
        hits.Add(prefix + hit);
        Debug.Log("Analytics " + prefix + hit);
    }

    public void TrackSession(bool start) { Hit(start ? "session start" : "session end"); }
    public void TrackAppview(string name) { Hit("appview " + name); }
    public void TrackEvent(string category, string label, string action, int value) { Hit("event " + category + "/" + action + "/" + label + "/" + value); }
}
