// Stand-in for the Unity engine (UnityEngine): audio clips, sources and the listener volume; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds, read from the wav header.</summary>
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        double startTime;
        AudioClip played;
        internal bool awoken; // Unity's default playOnAwake: plays its clip when it first enters the scene active

        public AudioClip clip { get; set; }

        public void Play()
        {
            played = clip;
            startTime = Time.exactTime;
        }

        /// <summary>True from Play until the clip's length has passed in simulated time.</summary>
        public bool isPlaying { get { return played != null && played == clip && Time.exactTime < startTime + played.length - 1e-5; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
