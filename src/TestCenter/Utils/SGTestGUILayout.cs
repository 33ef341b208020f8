/*
 * Wraps Unity's immediate-mode GUILayout so the same layout code comes out larger on Android.
 * SGTestGUIStyle builds shared text styles once, with font size and a height scale chosen by
 * platform. SGTestGUILayout's controls read those styles and that scale on every call. The begin
 * and end wrappers pass straight through, so they must be called in matching pairs inside OnGUI,
 * as with GUILayout itself.
 */
using UnityEngine;

namespace TestCenter.Utils
{
    public class SGTestGUIStyle
    {
        /// <summary>
        /// Height multiplier read by every SGTestGUILayout control: 2.0 on Android and 1.0
        /// elsewhere, so a 30-pixel minimum height becomes 60 or 30.
        /// </summary>
        public static float scale;
        public static bool showErrorInDesktop = true;

        /// <summary>
        /// Font sizes are read only once, by the static constructor, so changing these fields
        /// afterwards leaves the built styles as they are.
        /// </summary>
        public static int windowFontSize = 13;

        public static int androidFontSize = 30;

        public static GUIStyle redFont;
        public static GUIStyle button;
        public static GUIStyle textField;
        public static GUIStyle textArea;
        public static GUIStyle window;
        public static GUIStyle label;
        /// <summary>
        /// Runs on the first access to any static member of this class, so the styles copy whatever
        /// GUI.skin is current at that moment; every copy except redFont starts from the matching
        /// skin style.
        /// </summary>
        static SGTestGUIStyle()
        {
            // Unlike the other styles, redFont starts from an empty style rather than a skin copy,
            // so it gets only the red colour, left padding and font size set below.
            redFont = new GUIStyle();
            button = new GUIStyle(GUI.skin.button);
            textField = new GUIStyle(GUI.skin.textField);
            textArea = new GUIStyle(GUI.skin.textArea);
            window = new GUIStyle(GUI.skin.window);
            label = new GUIStyle(GUI.skin.label);
            redFont.normal.textColor = Color.red;
            redFont.padding = new RectOffset(6, 0, 0, 0);
            if (Application.platform == RuntimePlatform.Android)
            {
                scale = 2.0f; // 根据不同平台设置放缩比例
                redFont.fontSize = androidFontSize;
                button.fontSize = androidFontSize;
                textField.fontSize = androidFontSize;
                textArea.fontSize = androidFontSize;
                window.fontSize = androidFontSize;
                label.fontSize = androidFontSize;
            }
            else
            {
                scale = 1.0f;
                redFont.fontSize = windowFontSize;
                button.fontSize = windowFontSize;
                textField.fontSize = windowFontSize;
                textArea.fontSize = windowFontSize;
                window.fontSize = windowFontSize;
                label.fontSize = windowFontSize;
            }
        }

    }


	//手机上的GUILayout显示没有电脑上那么大，这里将控制显示大小的功能封装起来，在手机上按平台系数放大
	public class SGTestGUILayout
    {
		
        public static void BeginArea(Rect screenRect)
        {
            GUILayout.BeginArea(screenRect);
        }

        public static void BeginHorizontal()
        {
            GUILayout.BeginHorizontal();

        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return GUILayout.BeginScrollView(scrollPosition, options);

        }

        public static void BeginVertical()
        {
            GUILayout.BeginVertical();

        }

        public static bool Button(string text)
        {
            // A minimum height rather than a fixed one, so a larger font can still grow the
            // control; the same 30 * scale rule is repeated in the controls below.
            GUILayoutOption[] options = { GUILayout.MinHeight(30 * SGTestGUIStyle.scale), };
            // Returns true only during the GUI pass in which the click happens, so callers act on
            // it immediately.
            return GUILayout.Button(text, SGTestGUIStyle.button, options);

        }

        public static void EndArea()
        {
            GUILayout.EndArea();
        }

        public static void EndHorizontal()
        {
            GUILayout.EndHorizontal();
        }

        public static void EndScrollView()
        {
            GUILayout.EndScrollView();
        }

        public static void EndVertical()
        {
            GUILayout.EndVertical();
        }

        public static void Label(string text)
        {
            GUILayoutOption[] options = { GUILayout.MinHeight(30 * SGTestGUIStyle.scale), };
            GUILayout.Label(text, SGTestGUIStyle.label, options);

        }
        /// <summary>
        /// The caller's option goes first and the scaled minimum height is always added after it.
        /// </summary>
        public static void Label(string text, GUILayoutOption option)
        {
            GUILayoutOption[] options = { option, GUILayout.MinHeight(30 * SGTestGUIStyle.scale), };
            GUILayout.Label(text, SGTestGUIStyle.label, options);
        }
        public static void RedLabel(string text)
        {
            GUILayoutOption[] options = { GUILayout.MinHeight(30 * SGTestGUIStyle.scale), };
            GUILayout.Label(text, SGTestGUIStyle.redFont, options);
        }

        public static string TextField(string text)
        {
            GUILayoutOption[] options = { GUILayout.MinHeight(30 * SGTestGUIStyle.scale), };
            // Returns the edited text; the caller must store it and pass it back on the next GUI
            // pass, or the typing is lost.
            return GUILayout.TextField(text, SGTestGUIStyle.textField, options);
        }

    }
}
