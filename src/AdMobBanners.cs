/*
 * Shows a banner by switching a StateManager to the named state; hiding switches back to its
 * default state.
 */
using UnityEngine;

public class AdMobBanners : MonoBehaviour {

    [SerializeField]
    private StateManager _stateManager;

    public GameObject Show( string name ) {
        return _stateManager.ChangeState( name );
    }

    /// <summary>
    /// Returns the object that was current before the switch, not the default state's object.
    /// </summary>
    public GameObject Hide() {
        var obj = _stateManager.current;
        _stateManager.ChangeState( _stateManager.defaultState );
        return obj;
    }

}
