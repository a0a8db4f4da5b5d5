// Stand-in for UnityEngine's immediate-mode GUI (Unity engine, not available here). Nothing is drawn: the labels of the
// last frame's OnGUI are kept for the screen dump. No button is ever pressed.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public static GUIStyle none => new GUIStyle();

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        internal static readonly System.Collections.Generic.List<string> s_Labels = new System.Collections.Generic.List<string>();

        // Host-facing: the label texts that the last frame's OnGUI drew, in order.
        public static string[] Drawn => s_Labels.ToArray();

        public static void Label(Rect position, string text) => s_Labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => s_Labels.Add(text);
        public static bool Button(Rect position, string text, GUIStyle style) => false;
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
    }

    public static class GL
    {
        public static void IssuePluginEvent(System.IntPtr callback, int eventID) { }
    }
}
