using System.Collections;
using UnityEngine;

/// <summary>
/// The screens are the states of the StateManager on the same GameObject.
/// </summary>
public class ScreenRoot : MonoBehaviour
{
    public StateManager stateManager { get { return GetComponent<StateManager>(); } }

    public void ChangeScreen(string name, Hashtable parameters = null)
    {
        stateManager.ChangeState(name, parameters);
    }

    /// <summary>
    /// Changes unless the screen is already shown; returns the screen object either way.
    /// </summary>
    public GameObject TryChangeScreen(string name, Hashtable parameters = null)
    {
        if (stateManager.currentStateName == name)
        {
            return stateManager.current;
        }
        return stateManager.ChangeState(name, parameters);
    }
}
