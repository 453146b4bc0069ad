using UnityEngine;

/// <summary>
/// Finds the one live instance of a component in the scene, active or inactive.
/// </summary>
public static class Linker
{
    /// <summary>
    /// Null when the scene holds none.
    /// </summary>
    public static T Get<T>() where T : Object
    {
        var found = Resources.FindObjectsOfTypeAll<T>();
        return found.Length > 0 ? found[0] : null;
    }
}
