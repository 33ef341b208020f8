// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI that draws nothing and records each control.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle(),
            window = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// The rect and style are ignored, and the result comes from Engine.Button with the text
        /// alone, whereas Unity tests the current mouse event against the rect.
        /// </summary>
        public static bool Button(Rect position, string text) => Engine.Button(text);
        public static bool Button(Rect position, string text, GUIStyle style) => Engine.Button(text);
        public static void Label(Rect position, string text) => Engine.Record("Label", text);
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Record("Label", text);
        public static void Box(Rect position, string text) => Engine.Record("Box", text);
        public static void DragWindow(Rect position) { }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => Window(id, clientRect, func, text, null);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            // As in Unity, the window's function runs after every OnGUI of the pass, so a rect
            // that it sets (e.g. full screen) is not overwritten by what this returns.
            Engine.Window(() => { Engine.Record("Window", text); func(id); });
            return clientRect;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back unchanged, while Unity returns it as moved by the user's
        /// scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        public static bool Button(string text, params GUILayoutOption[] options) => Engine.Button(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Engine.Button(text);
        public static void Label(string text, params GUILayoutOption[] options) => Engine.Record("Label", text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => Engine.Record("Label", text);
        public static string TextField(string text, params GUILayoutOption[] options) => Engine.Text("TextField", text);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => Engine.Text("TextField", text);
        public static string TextArea(string text, params GUILayoutOption[] options) => Engine.Text("TextArea", text);
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => Engine.Text("TextArea", text);

        /// <summary>
        /// The size passed in is dropped and every option is empty, unlike Unity, whose options
        /// carry their value into the layout.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption();
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
    }
}
