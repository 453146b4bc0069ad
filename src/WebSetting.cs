/*
 * Answers whether the ad and review settings are enabled, broadcasting each answer through
 * onRequested and caching one result per type. The first request for a type stores True a frame
 * later through a coroutine; later requests answer at once from the cache. Every listener receives
 * answers for all types and filters by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebSetting : MonoBehaviour {

    public static class type {
        public static string ad = "ad";
        public static string review = "review";
    }

    [SerializeField]
    private string remoteAdName;

    [SerializeField]
    private string remoteAdVersion;

    /// <summary>
    /// Only Result.True counts as active.
    /// </summary>
    private static readonly List<WebSettingRequest.Result> activeResults = new List<WebSettingRequest.Result> {
        WebSettingRequest.Result.True
    };

    public event EventHandler<RequestedEventArgs> onRequested = ( a,b ) => { };

    private Dictionary<string,WebSettingRequest.Result> resultDict =
        new Dictionary<string,WebSettingRequest.Result>();

    public class RequestedEventArgs : EventArgs {
        public readonly string type;
        public readonly bool active;

        public RequestedEventArgs( string type,bool active ) {
            this.type = type;
            this.active = active;
        }
    }

    /// <summary>
    /// False until an ad result has been cached by AdSettingRequest.
    /// </summary>
    public bool IsAdActive {
        get {
            return resultDict.ContainsKey( type.ad )
                ? activeResults.Contains( resultDict[type.ad] )
                : false;
        }
    }

    public void AdSettingRequest() {
        Request( type.ad );
    }

    public void ReviewSettingRequest() {
        Request( type.review );
    }

    private void Request( string _type ) {
        // A cached result is raised synchronously, inside the caller's own call.
        if ( resultDict.ContainsKey( _type ) ) {
            var result = resultDict[_type];
            onRequested( this,new RequestedEventArgs( _type,activeResults.Contains( result ) ) );
        } else {
            // The coroutine is started by its method name, so the string must match
            // AlwaysTrueRequest. Two requests for one type before the first completes start two
            // coroutines and raise two events.
            StartCoroutine( "AlwaysTrueRequest",_type );
        }
    }

    private IEnumerator AlwaysTrueRequest( string _type ) {
        yield return null;
        var result = WebSettingRequest.Result.True;
        resultDict[_type] = result;
        onRequested( this,new RequestedEventArgs( _type,activeResults.Contains( result ) ) );
    }

}
