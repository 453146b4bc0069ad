/*
 * Shows one Unity Ads video and reports the outcome. Create makes a host GameObject, and Start
 * waits for the SDK to be ready, then shows the ad. Every result path ends in Close, which raises
 * onClose once and destroys the GameObject.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsRequest : MonoBehaviour {

    /// <summary>
    /// Starts with an empty handler, so Close can raise it without subscribers; subscribe right
    /// after Create, before Start runs.
    /// </summary>
    public event EventHandler<CloseEventArgs> onClose = ( a,b ) => { };

    /// <summary>
    /// Each request sets exactly one of isCompleted, isSkipped or error.
    /// </summary>
    public class CloseEventArgs : EventArgs {
        public bool isCompleted;
        public bool isSkipped;
        public string error;
    }

    public string zoneId;

    private CloseEventArgs _closeEventArgs;

    public static UnityAdsRequest Create( string zoneId = null ) {
        var go = new GameObject( "UnityAds Request" );
        var request = go.AddComponent<UnityAdsRequest>();
        request.zoneId = zoneId;
        return request;
    }


    private IEnumerator Start() {
        _closeEventArgs = new CloseEventArgs();
        
        // Readiness is polled every 0.1 s: 50 waits, about five seconds, before giving up with
        // Error.
        var retryCount = 50;
        while ( !Advertisement.isReady() ) {
            if ( retryCount == 0 ) {
                Error();
                yield break;
            }
            yield return new WaitForSeconds( 0.1f );
            retryCount--;
        }

        Advertisement.Show( zoneId,new ShowOptions {
            pause = true,
            resultCallback = result => {
				// Any result other than Finished or Skipped, such as Failed, is reported as an
				// error.
				if ( result == ShowResult.Finished ) {
				    AdFinished();
				}
				else if ( result == ShowResult.Skipped ){
					AdSkipped();
				} else {
					Error();
				}
            }
        } );
    }

    private void AdSkipped() {
        _closeEventArgs.isSkipped = true;
        Close();
    }

    private void AdFinished() {
        _closeEventArgs.isCompleted = true;
        Close();
    }

    private void Error() {
        _closeEventArgs.error = "Ad Error";
        Close();
    }

    private void Close() {
        onClose( this,_closeEventArgs );
        Destroy( gameObject );
    }


}
