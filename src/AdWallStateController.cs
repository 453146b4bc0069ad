/*
 * Keeps a child sprite button hidden until WebSetting reports the ad setting as active. It
 * subscribes and requests that setting each time the object is enabled, and unsubscribes when
 * disabled.
 */
using UnityEngine;

public class AdWallStateController : MonoBehaviour {

    private UISprite button;

    private void Awake() {
        // GetComponentInChildren also searches this GameObject, so the first UISprite found here
        // or below becomes the button; Awake runs before OnEnable, so it is set before any answer
        // arrives.
        button = GetComponentInChildren<UISprite>();
        button.gameObject.SetActive( false );

    }

    private void OnEnable() {
        var webSetting = Linker.Get<WebSetting>();
        webSetting.onRequested += Enable;
        webSetting.AdSettingRequest();
    }

    /// <summary>
    /// The WebSetting event carries results for every setting type, so answers for other types are
    /// ignored here.
    /// </summary>
    private void Enable( object sender,WebSetting.RequestedEventArgs args ) {
        if ( !gameObject.activeInHierarchy ) {
            return;
        }

        if ( args.type != WebSetting.type.ad ) {
            return;
        }

        if ( !args.active ) {
            return;
        }

        button.gameObject.SetActive( true );
    }

    private void OnDisable() {
        var webSetting = Linker.Get<WebSetting>();
        // Unity's boolean test on the object is false both for null and for a destroyed
        // WebSetting.
        if ( webSetting ) {
            webSetting.onRequested -= Enable;
        }
    }

    public void Click() {

    }

}
