using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay, on this behaviour's coroutines.
/// </summary>
public class EventScheduler : MonoBehaviour
{
    public void ScheduleEvent(Action action, float seconds)
    {
        StartCoroutine(Run(action, seconds));
    }

    private IEnumerator Run(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
