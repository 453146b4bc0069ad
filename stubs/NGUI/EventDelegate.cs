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
    public bool oneShot;

    EventDelegate() { }

    public EventDelegate(Callback call)
    {
        target = call.Target as MonoBehaviour;
        method = call.Method;
        callback = call;
    }

    Callback current { get { return (object)target == null ? callback : (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, method); } }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        var del = list.Find(d => d.current == callback);
        if (del == null) list.Add(del = new EventDelegate(callback) { oneShot = oneShot });
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d.current == callback) > 0;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    /// <summary>Runs the callbacks held when called; one removed meanwhile is skipped, one added waits for the next run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            if (!list.Contains(del)) continue;
            if (del.oneShot) list.Remove(del);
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
