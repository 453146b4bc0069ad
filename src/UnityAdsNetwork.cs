/*
 * Initializes the Unity Ads SDK in Awake from the serialized settings, throwing when ads are
 * unsupported or the settings are missing or lack a game id. Start then logs an error if a
 * GameObject named "UnityAds" is in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsNetwork : MonoBehaviour {

    [Serializable]
    public class Settings {

        public string gameId;

        /// <summary>
        /// Only a null or empty gameId makes the settings invalid; its contents are not checked
        /// further.
        /// </summary>
        public bool isValid {
            get {
                return !string.IsNullOrEmpty( gameId );
            }
        }

    }

    public Settings iosSettings;
    public Settings androidSettings;

    [Header( "Common" )]
    public bool isDebug;

    /// <summary>
    /// Returns androidSettings, the settings Awake validates and initializes with.
    /// </summary>
    public Settings currentSettings {
        get {
            return androidSettings;
        }
    }

    private void Awake() {
        // A throw here ends Awake before Initialize runs, leaving the SDK uninitialized.
        if ( !Advertisement.isSupported ) {
            throw new Exception( "Not Supported" + Application.platform );
        }

        if ( currentSettings == null ) {
            throw new Exception( "Not Exists:" + Application.platform );
        }

        if ( !currentSettings.isValid ) {
            throw new Exception( "Invalid Settings: " + Application.platform );
        }
        Advertisement.allowPrecache = true;
        Advertisement.Initialize( currentSettings.gameId,isDebug );



    }

    private void Start() {
        EnsureNotExistsGameObjectWithNameUnityAds();
    }

    private void EnsureNotExistsGameObjectWithNameUnityAds() {
        var unityAdsGo = GameObject.Find( "UnityAds" );
        if ( unityAdsGo ) {
            Debug.LogError( "Should be deleted the 'UnityAds' GameObject!",unityAdsGo );
        }
    }
}
