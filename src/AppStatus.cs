/*
 * ScriptableObject asset storing the bundle identifier, version and version code as strings;
 * App.status loads it from Resources.
 */
using UnityEngine;

/// <summary>
/// アプリケーションステータス
/// </summary>
public class AppStatus : ScriptableObject {

    public string bundleIdentifier;
    public string bundleVersion;
    public string bundleVersionCode;

    public void Update() {
    }
}
