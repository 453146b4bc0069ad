// Stand-in for the Unity engine (UnityEngine): simulated time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double exactTime;
        public static float time { get { return (float)exactTime; } }
        public static float deltaTime { get; internal set; }
    }
}
