/*
 * Works like the banner version, except that showing the state that is already current first drops
 * to the default state and then switches back to it.
 */
using UnityEngine;

public class AdMobInterstitials : MonoBehaviour {

    [SerializeField]
    private StateManager _stateManager;

    public GameObject Show( string name ) {
        if ( _stateManager.currentStateName == name ) {
            Hide();
        }
        return _stateManager.ChangeState( name );
    }

    public GameObject Hide() {
        var obj = _stateManager.current;
        _stateManager.ChangeState( _stateManager.defaultState );
        return obj;
    }

}
