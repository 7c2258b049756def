// Stands in for UnityEngine.GUI and GUILayout (immediate-mode GUI): they keep the colour and draw nothing; no button is pressed.
namespace UnityEngine
{
    public class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public sealed class GUILayoutOption
    {
        internal readonly float value;
        internal GUILayoutOption(float value) { this.value = value; }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
    }
}
