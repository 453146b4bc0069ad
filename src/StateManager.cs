using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The child GameObjects are the states, found by name; one of them is current.
/// </summary>
public class StateManager : MonoBehaviour
{
    /// <summary>
    /// Name of the state entered at Start when no state was chosen before.
    /// </summary>
    public string defaultState;

    public event EventHandler<StateChangingEventArgs> stateChanging;
    public event EventHandler<StateChangedEventArgs> stateChanged;

    private GameObject _current;
    private string _lastStateName;

    public GameObject current { get { return _current; } }

    public string currentStateName { get { return _current ? _current.name : null; } }

    /// <summary>
    /// The state left by the last change.
    /// </summary>
    public string lastStateName { get { return _lastStateName; } }

    public IEnumerable<GameObject> states
    {
        get { return transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }
    }

    void Start()
    {
        if (_current == null)
        {
            ChangeState(defaultState);
        }
    }

    /// <summary>
    /// Returns the state object, or null when there is no state of that name. Changing to the
    /// current state leaves and enters it again (ScreenRoot.TryChangeScreen is the way to skip that).
    /// </summary>
    public GameObject ChangeState(string name, Hashtable parameters = null)
    {
        var next = states.FirstOrDefault(s => s.name == name);
        if (next == null)
        {
            return next;
        }

        var from = currentStateName;
        if (stateChanging != null)
        {
            stateChanging(this, new StateChangingEventArgs(from, name));
        }

        var last = _current;
        if (last != null)
        {
            foreach (var state in last.GetComponents<MonoBehaviour>().OfType<IState>())
            {
                state.OnExit();
            }
            OnSetActiveState(last, false);
        }

        _lastStateName = from;
        _current = next;
        OnSetActiveState(next, true);
        foreach (var state in next.GetComponents<MonoBehaviour>().OfType<IState>())
        {
            state.OnEnter(parameters);
        }

        if (stateChanged != null)
        {
            stateChanged(this, new StateChangedEventArgs(from, name));
        }
        return next;
    }

    protected virtual void OnSetActiveState(GameObject state, bool yes)
    {
        state.SetActive(yes);
    }
}
