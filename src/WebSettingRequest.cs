/*
 * Fetches one remote on/off setting over HTTP and reports it as a Result. Create builds a host
 * GameObject and hooks the caller's callback, and Start issues the WWW request in a coroutine.
 * OnFinished raises finished, after which the callback runs and the GameObject is destroyed. Each
 * path through Start calls OnFinished exactly once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebSettingRequest : MonoBehaviour {

    public enum Result {
        None = 0,
        True = 1,
        False = 2,
        Error = 3
    }

    private string url {
        get {
            return string.Format(
                "http://adcontroller.example/wadctrl.php?name={0}&type={1}&version={2}",_name,_type,
                _version );
        }
    }

    private string _name;
    private string _type;
    private string _version;

    /// <summary>
    /// Set only by Create; a component added any other way reports Error without sending a request.
    /// </summary>
    private bool _start;

    public event EventHandler finished;

    private WebSettingRequest.Result _result;

    public WebSettingRequest.Result result {
        get {
            return _result;
        }
    }

    public static WebSettingRequest Create( string name,string type,string version,Action<WebSettingRequest.Result> onFinished ) {
        var go = new GameObject( "Ad Controller Request" );
        var request = go.AddComponent<WebSettingRequest>();
        request._name = name;
        request._type = type;
        request._version = version;
        request._start = true;
        // The result is read from the sender, which Start always sets before calling OnFinished.
        request.finished += ( sender,e ) => {
            var self = (WebSettingRequest)sender;
            onFinished( self.result );
            Destroy( go );
        };
        return request;
    }

    /// <summary>
    /// An override must still raise finished, or the Create callback never runs and the GameObject
    /// stays.
    /// </summary>
    protected virtual void OnFinished( EventArgs e ) {
        if ( Debug.isDebugBuild ) {
            Debug.Log( "response: " + result +"\n" + url );
        }
        if ( finished != null ) {
            finished( this,e );
        }
    }

    private IEnumerator Start() {
        
        if ( !_start ) {
            _result = Result.Error;
            OnFinished( EventArgs.Empty );
            yield break;
        }
        
        if ( Debug.isDebugBuild ) {
            Debug.Log( "request: \n" + url );
        }
        // The using block disposes of the WWW when the coroutine leaves it, including through
        // yield break.
        using ( WWW www = new WWW( url ) ) {
            yield return www;

            var isError = !string.IsNullOrEmpty( www.error );
            if ( isError ) {
                _result = Result.Error;
                if ( Debug.isDebugBuild ) {
                    Debug.LogWarning(
                        "WebSettingRequest Error: " + www.error 
                    );
                }
                OnFinished( EventArgs.Empty );
                yield break;
            }

            // Only a body of exactly "1" means True; "1\n" or "true" give False, while transport
            // errors give Error.
            if ( www.text == "1" ) {
                _result =  Result.True;
                OnFinished( EventArgs.Empty );
                yield break;
            }

            _result =  Result.False;
            OnFinished( EventArgs.Empty );
        }


    }

}
