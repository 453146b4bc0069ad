using System.Linq;
using UnityEngine;
using UnityUtility;

/// <summary>
/// Open dialogs are the children of this object, each named like its prefab.
/// </summary>
public class DialogRoot : MonoBehaviour
{
    /// <summary>
    /// Instantiates the prefab Resources/Dialogs/&lt;name&gt; under this root. The callers' second
    /// argument changes nothing here.
    /// </summary>
    public T Show<T>(string name, bool option = true) where T : Component
    {
        var dialog = Instantiate(Resources.Load("Dialogs/" + name)) as GameObject;
        dialog.name = name;
        dialog.transform.parent = transform;
        dialog.transform.Reset();
        return dialog.GetComponent<T>();
    }

    public GameObject Get(string name)
    {
        var dialog = transform.Find(name);
        return dialog ? dialog.gameObject : null;
    }

    public int dialogCount { get { return transform.childCount; } }

    public void Clear()
    {
        foreach (var dialog in transform.Cast<Transform>().ToArray())
        {
            Destroy(dialog.gameObject);
        }
    }
}
