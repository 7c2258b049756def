// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, GUIUtility) (engine not available here): nothing is drawn; a button is pressed when the host clicks its label (Engine.PressGUIButton); the labels of the last frame are kept (Engine.GUILabels).
namespace UnityEngine
{
    public sealed class GUIContent
    {
        public GUIContent() { }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(string styleName) { name = styleName; }
        public string name { get; set; } = "";
        public static implicit operator GUIStyle(string str) => new GUIStyle(str);
    }

    public sealed class GUISkin : ScriptableObject
    {
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options) => Engine.s_guiLabels.Add(text);
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => Engine.GUIPressed(text);
        /// <summary>
        /// Never flips here: the stub returns the value passed in, where Unity returns the toggled
        /// value after a click.
        /// </summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        /// <summary>
        /// Returns the text unchanged, where Unity returns what the user typed.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }
}
