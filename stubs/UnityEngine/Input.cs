// Stand-in for the Unity engine (UnityEngine): keyboard input pressed by the host, and Handheld.
namespace UnityEngine
{
    public enum KeyCode { Escape, Home, Menu, X, Z }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        internal static bool indicator;
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { indicator = true; }
        public static void StopActivityIndicator() { indicator = false; }
    }
}
