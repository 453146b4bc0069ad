/*
 * Gives static, lazily loaded access to the AppStatus asset at Resources/AppStatus and throws if
 * it cannot be loaded.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class App : MonoBehaviour {

    private static AppStatus _status;

    public static AppStatus status {
        get {
            // The asset is cached in a static field once loaded; while it is missing, every access
            // retries the load and throws again.
            if ( _status == null ) {
                _status = Resources.Load<AppStatus>( "AppStatus" );
            }
            if ( _status == null ) {
                throw new Exception( "Resources/AppStatus.assetを作成してください。" );
            }
            return _status;
        }
    }

}
