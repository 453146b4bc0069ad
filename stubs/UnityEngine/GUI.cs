// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI that records texts into EngineHost.gui; a pressed toggle flips.
namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return Draw(text, true); }

        internal static bool Draw(string text, bool button)
        {
            EngineHost.gui.Add(text);
            return button && EngineHost.pressedButtons.Remove(text);
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text, false); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw(text, true); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Draw(text, true) != value; }
        /// <summary>
        /// Gives back value untouched, while Unity's slider returns the value the user dragged it
        /// to.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
    }
}
