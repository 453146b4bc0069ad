// Replacement for the NGUI UI kit: EventDelegate callback lists and UIEventTrigger, which runs its onClick list on the OnClick message.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // A behaviour's method is kept as target and method, as NGUI serializes it, so a copied prefab calls its own copy.
    MonoBehaviour target;
    System.Reflection.MethodInfo method;
    Callback callback;

    EventDelegate() { }

    public EventDelegate(Callback call)
    {
        target = call.Target as MonoBehaviour;
        method = call.Method;
        callback = call;
    }

    Callback current { get { return (object)target == null ? callback : (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, method); } }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(d => d.current == callback)) list.Add(new EventDelegate(callback));
    }

    public static void Remove(List<EventDelegate> list, Callback callback)
    {
        list.RemoveAll(d => d.current == callback);
    }

    /// <summary>Runs the callbacks held when called; one removed meanwhile is skipped, one added waits for the next run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            if (!list.Contains(del)) continue;
            var call = del.current;
            if (call != null) call();
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}
