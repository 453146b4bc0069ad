/*
 * Loads audio prefabs from Resources/Audio and instantiates them. It keeps one background track at
 * a time on the Audios instance found through Linker, and stores the mute flag in PlayerPrefs.
 * PlayBGM builds on Play, and PlayHomeBGM builds on PlayBGM.
 */
using UnityEngine;

public class Audios : MonoBehaviour {

    private static GameObject PlayingObj;
    private static GameObject lastBgm;
    private GameObject _bgm;

    public static GameObject Play( string path ) {
        // Returns null without instantiating when no resource exists at that path; the "as" cast
        // also gives null if the loaded object is not a GameObject.
        var original = Resources.Load( "Audio/" + path );
        if ( original == null ) {
            return null;
        }
        return Instantiate( original ) as GameObject;
    }

    public static GameObject PlayBGM( string path ) {
        var lastStr = path.Substring( path.Length - 1 );
        // The reuse check is skipped when no previous or current track exists, or when either the
        // requested or the previous name contains "side".
        if ( lastBgm != null && path.IndexOf( "side" ).Equals( -1 ) && lastBgm.name.IndexOf( "side" ).Equals( -1 ) && instance._bgm != null ) {
            // Instantiate names copies "<name>(Clone)", so these eight characters are the previous
            // name's last character plus "(Clone)". With "BGM Home 3(Clone)" playing, a request
            // for "BGM Home 3" matches "3(Clone)", and the running track is returned instead of
            // restarted.
            var nameTail = lastBgm.name.Substring( lastBgm.name.Length - 8 );
            if ( lastStr + "(Clone)" == nameTail ) {
                Debug.LogError( instance._bgm.GetComponent<AudioSource>().clip.name );
                return instance._bgm;
            }
        }

        var bgm = Play( path );
        // A failed load returns before the old track is destroyed, so the current music keeps
        // playing while PlayHomeBGM steps down to a number that loads.
        if ( bgm == null ) {
            return null;
        }
        if ( instance._bgm != null ) {
            Destroy( instance._bgm );
        }

        instance._bgm = bgm;
        lastBgm = bgm;

        return bgm;
    }

    /// <summary>
    /// Steps the number down until a track loads, so "BGM Home 5" missing tries 4, then 3; null
    /// when none down to 0 exists.
    /// </summary>
    public static GameObject PlayHomeBGM( int order ) {
        var instance = PlayBGM( "BGM Home " + order );
        if ( instance == null ) {
            while ( instance == null && order > 0 ) {
                order -= 1;
                instance = PlayBGM( "BGM Home " + order );
            }
        }

        return instance;
    }

    public static void Initialize() {
        // Writing the stored value back through the setter applies it to AudioListener.volume at
        // startup.
        isMute = isMute;
    }

    public static bool isMute {
        get {
            return PlayerPrefs.GetInt( "mute",0 ) == 1;
        }
        set {
            PlayerPrefs.SetInt( "mute",value ? 1 : 0 );
            AudioListener.volume = value ? 0f : 1;
        }
    }

    public static Audios instance {
        get {
            return Linker.Get<Audios>();
        }
    }

}
