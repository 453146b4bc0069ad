// Stand-in for the Unity engine (UnityEngine): keyboard input pressed and acceleration set by the host, and Handheld.
namespace UnityEngine
{
    public enum KeyCode { Escape, Home, Menu, X, Z }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static Vector3 acceleration { get { return EngineHost.acceleration; } }
    }

    public enum AndroidActivityIndicatorStyle { Small }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
