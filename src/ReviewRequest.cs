/*
 * Wraps one review pop-up in its own GameObject. Create sets the key and chains the caller's
 * callback. Start, which runs after Create returns, opens ReviewRequestWindow with the context if
 * one was set. Closing stores the response, notifies and destroys the object.
 */
using System;
using UnityEngine;

public class ReviewRequest : MonoBehaviour {

    public ReviewRequestContext context;

    public string key;

    public event Action<ReviewRequest> onClose;

    private ReviewRequestWindow.UserResponse _response;
    public ReviewRequestWindow.UserResponse response {
        get {
            return _response;
        }
    }

    public static ReviewRequest Create( string key,Action<ReviewRequest> onClose ) {
        var go = new GameObject( "Review Request " + key );
        var request = go.AddComponent<ReviewRequest>();
        request.key = key;
        // The caller's callback runs before the GameObject is destroyed, so the response is still
        // readable inside it.
        request.onClose += response => {
            onClose( response );
            Destroy( go );
        };
        return request;
    }

    private void Start() {
        if ( context != null ) {
            ReviewRequestWindow.Show( context,OnPopupClose );
        } else {
            ReviewRequestWindow.Show( OnPopupClose );
        }
    }

    /// <summary>
    /// _response is stored before onClose is raised, so handlers can read response.
    /// </summary>
    private void OnPopupClose( ReviewRequestWindow.UserResponse response ) {
        _response = response;
        onClose( this );
    }
}
