/*
 * Shows an on-screen, draggable window listing error and exception messages caught from Unity's
 * log. A fixed button toggles the window. Inside it, a button starts or stops listening to
 * Application.logMessageReceived, and another clears the list.
 */
using UnityEngine;

using System.Collections.Generic;

namespace TestCenter.Utils
{
    public class ShowError : MonoBehaviour
    {
        
        /// <summary>
        /// Static, so every instance shares the messages, and they remain after an instance is
        /// destroyed until they are cleared.
        /// </summary>
        static List<string> ErrorMsgs = new List<string>();
        bool ShowWindow;
        bool Record;
        /// <summary>
        /// Covers the lower half of the screen, using the screen size at the moment the component
        /// is created. It is reassigned each frame from GUI.Window so dragging persists.
        /// </summary>
        Rect UIRect = new Rect(0, Screen.height/2, Screen.width, Screen.height/2);
        Vector2 ScrollPosition = Vector2.zero;

        void Start()
        {

        }

        void OnGUI()
        {
            if (ShowWindow)
            {
                if (GUI.Button(new Rect(0, Screen.height / 3 + 90, 50, 30), "隐藏"))
                {
                    ShowWindow = !ShowWindow;
                }
            }
            else
            {
                if (GUI.Button(new Rect(0, Screen.height / 3 + 90, 50, 30), "显示"))
                {
                    ShowWindow = !ShowWindow;
                }
            }

            if (ShowWindow)
            {
                // Window id 1 must be unique among GUI.Window calls made in the same OnGUI pass.
                UIRect = GUI.Window(1, UIRect, ErrorWindowFunc, "Log监听");
            }
        }

        void ErrorWindowFunc(int windowID)
        {
         
            // Only the top 30 pixels act as the drag handle, so clicks on the list and buttons are
            // not taken as drags.
            GUI.DragWindow(new Rect(0, 0, UIRect.width, 30));
            GUI.Box(new Rect(0, 0, UIRect.width, UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5, 20, UIRect.width - 10, UIRect.height));
            // The scroll view is 60 pixels shorter than the window, leaving room below it for the
            // button row.
            ScrollPosition = GUILayout.BeginScrollView(ScrollPosition, new GUILayoutOption[] { GUILayout.Width(UIRect.width - 10), GUILayout.Height(UIRect.height - 60), });
            GUILayout.BeginVertical();
            foreach (string subMsg in ErrorMsgs)
            {
                GUILayout.Label(subMsg);
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();

            if (Record)
            {
                if (GUILayout.Button("停止监听", new GUILayoutOption[] { }))
                {
                    // Removing the handler before clearing Record keeps the button label and the
                    // subscription in step.
                    Application.logMessageReceived -= HandleLog;
                    Record = false;
                }
            }
            else
            {
                if (GUILayout.Button("监听Log", new GUILayoutOption[] { }))
                {
                    Application.logMessageReceived += HandleLog;
                    Record = true;
                }
            }
            if (GUILayout.Button("清空记录", new GUILayoutOption[] { }))
            {
                ErrorMsgs.Clear();
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        void Update()
        {

        }

        void OnDestroy()
        {
            // Removing a handler that was never added does nothing, so this is done whatever
            // Record holds.
            Application.logMessageReceived -= HandleLog;
        }

        void HandleLog(string log, string trace, LogType type)
        {
            // Only Error and Exception entries are kept; warnings and ordinary logs are dropped.
            if (type.Equals(LogType.Error) || type.Equals(LogType.Exception))
            {
                // Each caught entry adds two list items, the message and then its stack trace, so
                // they show as consecutive labels.
                ErrorMsgs.Add(log);
                ErrorMsgs.Add(trace);
            }


        }
    }
}
