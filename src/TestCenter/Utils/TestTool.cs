/*
 * Draws an in-game debug panel with Unity's immediate-mode GUI. OnGUI runs on every GUI event: it
 * shows the optional error and storage-cap labels, then draws a button that opens the panel
 * through TestService.UI and locks the screen. While the panel is open, TestToolWindowFunc lays
 * out its controls inside a draggable, scrollable window. That window's rectangle and scroll
 * position are stored on TestService.UI.TestTool, so they persist between frames. The buttons call
 * into TestService.Base, LogService, TrafficCount and LogData, and each path that closes the panel
 * calls CloseAll and then StopLockScreen.
 */
using UnityEngine;
using System.Text;
using TestCenter.Services;
using TestCenter.Utils;
using Assets.Src.SG.System;
using System;

namespace TestCenter.Utils {
    public class TestTool : MonoBehaviour {
        /// <summary>
        /// Reused on every event that shows storage caps; OnGUI resets Length to 0 before appending
        /// instead of allocating a new builder.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        private bool showParse = false;
        /// <summary>
        /// Host name used both by the web log sender and by the error upload URL; it is edited
        /// through the text field in the panel.
        /// </summary>
        private string webTarget = "localhost";
        /// <summary>
        /// Toggled by a panel button; while true, OnGUI draws the cap label even when the panel
        /// itself is closed.
        /// </summary>
        private bool showResMaxNum = false;
        private string errorMsg;
        public float scaleWidth;
        public float scaleHeight;
        public int id;
        private void Start() {
            
        }

        private void Update() {

        }
        /// <summary>
        /// Starting text of the request editor, a two-line template followed by blank lines;
        /// SendSimpleRequest receives whatever this holds at the moment of the click.
        /// </summary>
        private string codeStr = "协议号\n参数列表\n\n\n";
        void OnGUI() {

            // These labels use fixed pixel rectangles rather than the scale factor, so they keep
            // the same position and size at every resolution.
            if (SGTestGUIStyle.showErrorInDesktop) {
                GUI.Label(new Rect(10, 50, Screen.width - 20, 100), LogData.errorLog, SGTestGUIStyle.redFont);
                GUI.Label(new Rect(10, 200, Screen.width - 20, 800), LogData.errorTrace, SGTestGUIStyle.redFont);
            }
            if (showResMaxNum) {
                sb.Length = 0;
                // Each line queries the current cap for one resource type; the label is rebuilt on
                // every GUI event, so it follows changes without caching.
                sb.Append(string.Format("金币：{0}\n", TestCenter.Services.TestService.Base.GetResMax(Assets.Src.SG.Server.Enum.ResourcesType.GOLD)));
                sb.Append(string.Format("铁矿：{0}\n", TestCenter.Services.TestService.Base.GetResMax(Assets.Src.SG.Server.Enum.ResourcesType.IRON)));
                sb.Append(string.Format("木材：{0}\n", TestCenter.Services.TestService.Base.GetResMax(Assets.Src.SG.Server.Enum.ResourcesType.WOOD)));
                sb.Append(string.Format("粮食：{0}\n", TestCenter.Services.TestService.Base.GetResMax(Assets.Src.SG.Server.Enum.ResourcesType.FOOD)));
                sb.Append(string.Format("银矿：{0}\n", TestCenter.Services.TestService.Base.GetResMax(Assets.Src.SG.Server.Enum.ResourcesType.SILVER)));
                // The rectangle is scaled, e.g. at scale 2 it starts at (20, 1300) and is 200 by
                // 400.
                GUI.Label(new Rect(10 * SGTestGUIStyle.scale, 650 * SGTestGUIStyle.scale, 100 * SGTestGUIStyle.scale, 200 * SGTestGUIStyle.scale), sb.ToString(), SGTestGUIStyle.redFont);
            }

            // A single button both opens and closes the panel, choosing based on isOpening; it
            // sits 50 scaled pixels below the vertical centre.
            if (GUI.Button(new Rect(0, Screen.height / 2 + 50 * SGTestGUIStyle.scale, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "测试工具", SGTestGUIStyle.button)) {
                if (TestService.UI.TestTool.isOpening()) {
                    TestService.UI.CloseAll();
                    TestService.UI.StopLockScreen();
                } else {
                    TestService.UI.OpenUIs(TestService.UI.TestTool);
                    TestService.UI.LockScreen();
                }
            }
            if (TestService.UI.TestTool.isOpening()) {
                // GUI.Window returns the rectangle after any drag; writing it back to UIRect is
                // what keeps the window where it was dropped.
                TestService.UI.TestTool.UIRect = GUI.Window(0, TestService.UI.TestTool.UIRect, TestToolWindowFunc, "测试工具", SGTestGUIStyle.window);
            }
        }

        private void TestToolWindowFunc(int windowID) {
            // Only the left half of the top strip, 30 scaled pixels high, acts as the drag handle;
            // e.g. a 600-wide window drags from x 0 to 300.
            GUI.DragWindow(new Rect(0, 0, TestService.UI.TestTool.UIRect.width / 2, 30 * SGTestGUIStyle.scale));
            GUI.Box(new Rect(0, 0, TestService.UI.TestTool.UIRect.width, TestService.UI.TestTool.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5 * SGTestGUIStyle.scale, 20 * SGTestGUIStyle.scale, TestService.UI.TestTool.UIRect.width - 20 * SGTestGUIStyle.scale, TestService.UI.TestTool.UIRect.height));
            // The view height leaves 130 scaled pixels for the title and the bottom margin; at
            // scale 1 and a window height of 700, the view is 570 high.
            TestService.UI.TestTool.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.TestTool.ScrollPosition, GUILayout.Width(TestService.UI.TestTool.UIRect.width - 20 * SGTestGUIStyle.scale), GUILayout.Height(TestService.UI.TestTool.UIRect.height - 30 * SGTestGUIStyle.scale - 100 * SGTestGUIStyle.scale));
            GUILayout.BeginHorizontal();
            if (SGTestGUILayout.Button("导出世界数据")) {
                TestService.Base.GetWorldInfo().RunAsJob();
            }
            if (SGTestGUILayout.Button("显示仓库上限")) {
                showResMaxNum = !showResMaxNum;
            }
            if (SGTestGUILayout.Button("清除报错信息")) {
                // Clearing both strings also empties the desktop error labels and the text area
                // below, since both read LogData directly.
                TestCenter.Services.LogData.errorLog = string.Empty;
                TestCenter.Services.LogData.errorTrace = string.Empty;
                TestService.UI.CloseAll();
                TestService.UI.StopLockScreen();
            }
            // The label and action follow the flag; turning the display off also closes the panel,
            // while turning it on leaves the panel open.
            if (SGTestGUIStyle.showErrorInDesktop) {
                if (SGTestGUILayout.Button("关闭显示报错")) {
                    SGTestGUIStyle.showErrorInDesktop = false;
                    TestService.UI.CloseAll();
                    TestService.UI.StopLockScreen();
                }
            } else {
                if (SGTestGUILayout.Button("开启显示报错")) {
                    SGTestGUIStyle.showErrorInDesktop = true;
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            GUILayout.BeginHorizontal();
            webTarget = SGTestGUILayout.TextField(webTarget);
            // The button flips between stop and start based on LogService.F_SendToWeb; StartToSend
            // takes the value webTarget has at the moment of the click.
            if (LogService.F_SendToWeb) {
                if (SGTestGUILayout.Button("停止发送信息")) {
                    LogService.Ins.StopToSend();
                }
            } else {
                if (SGTestGUILayout.Button("发送战斗信息")) {
                    LogService.Ins.StartToSend(webTarget);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            // Start and stop are paired with TrafficCount; stopping writes everything recorded so
            // far to a fixed local file.
            if (TrafficCount.Flag) {
                if (SGTestGUILayout.Button("停止测试")) {
                    TrafficCount.StopRecord();
                    TrafficCount.WriteToFile("C:\\VSTest\\net_result.txt");
                }
            } else {
                if (SGTestGUILayout.Button("流量测试")) {
                    TrafficCount.StartRecord();
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            codeStr = GUILayout.TextArea(codeStr, SGTestGUIStyle.textArea);
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));

            GUILayout.EndVertical();
            GUILayout.BeginHorizontal();
            if (SGTestGUILayout.Button("发送")) {
                TestService.Base.SendSimpleRequest(codeStr);
            }
            // Lock and unlock alternate based on F_BlackOrLockScreen, independently of whether the
            // panel is open.
            if (TestService.UI.F_BlackOrLockScreen) {
                if (SGTestGUILayout.Button("解锁")) {
                    TestService.UI.StopLockScreen();
                }
            } else {
                if (SGTestGUILayout.Button("锁定")) {
                    TestService.UI.LockScreen();
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginVertical();
            GUILayout.Label(string.Empty, GUILayout.MinHeight(40 * SGTestGUIStyle.scale));
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            // Shows the log and the trace joined by a newline; because the value is rebuilt from
            // LogData on every event, typed edits do not persist.
            errorMsg = GUILayout.TextArea(TestCenter.Services.LogData.errorLog + "\n" + TestCenter.Services.LogData.errorTrace, SGTestGUIStyle.textArea);
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            if (SGTestGUILayout.Button("发送错误信息")) {
                // The upload happens only when a trace exists; a log with no trace is not sent.
                if (TestCenter.Services.LogData.errorTrace.IsNotBlank()) {
                    WWWForm form = new WWWForm();
                    form.AddField("error_log", TestCenter.Services.LogData.errorLog);
                    form.AddField("error_trace", TestCenter.Services.LogData.errorTrace);
                    // Posts both fields over plain HTTP to webTarget on a fixed port; the WWW
                    // object is not kept, so the reply is never read.
                    string url = "http://" + webTarget + ":5000/toolkit/submit_error";
                    new WWW(url, form);
                }
            }
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            GUILayout.BeginHorizontal();
            if (SGTestGUILayout.Button("+经验")) {
                // Each AddRes call passes a fixed ID and amount as they stand, one request per
                // call.
                TestService.Base.AddRes(1060000000, 10000000);
            }
            if (SGTestGUILayout.Button("+VIP")) {
                TestService.Base.AddRes(1092000000, 10000);
            }
            if (SGTestGUILayout.Button("+体力")) {
                TestService.Base.AddRes(1104000001, 10000);
            }
            if (SGTestGUILayout.Button("+各种资源")) {
                // Six consecutive IDs, each given the same amount.
                TestService.Base.AddRes(1104000002, 10000000);
                TestService.Base.AddRes(1104000003, 10000000);
                TestService.Base.AddRes(1104000004, 10000000);
                TestService.Base.AddRes(1104000005, 10000000);
                TestService.Base.AddRes(1104000006, 10000000);
                TestService.Base.AddRes(1104000007, 10000000);
            }
            if (SGTestGUILayout.Button("+士兵")) {
                // Sixteen IDs in four groups of four, each given 2000.
                TestService.Base.AddRes(1080000101, 2000);
                TestService.Base.AddRes(1080000102, 2000);
                TestService.Base.AddRes(1080000103, 2000);
                TestService.Base.AddRes(1080000104, 2000);
                TestService.Base.AddRes(1080000201, 2000);
                TestService.Base.AddRes(1080000202, 2000);
                TestService.Base.AddRes(1080000203, 2000);
                TestService.Base.AddRes(1080000204, 2000);
                TestService.Base.AddRes(1080000301, 2000);
                TestService.Base.AddRes(1080000302, 2000);
                TestService.Base.AddRes(1080000303, 2000);
                TestService.Base.AddRes(1080000304, 2000);
                TestService.Base.AddRes(1080000401, 2000);
                TestService.Base.AddRes(1080000402, 2000);
                TestService.Base.AddRes(1080000403, 2000);
                TestService.Base.AddRes(1080000404, 2000);
            }
            if (SGTestGUILayout.Button("回到登录页")) {
                // Restarts the game first, then clears the collected logs and closes the panel
                // together with its screen lock.
                SGGame.Ins.Restart();
                LogData.Clear();
                TestService.UI.CloseAll();
                TestService.UI.StopLockScreen();
            }
            GUILayout.EndHorizontal();
            GUILayout.Label(string.Empty, GUILayout.MinHeight(10 * SGTestGUIStyle.scale));
            if (SGTestGUILayout.Button("关闭")) {
                TestService.UI.CloseAll();
                TestService.UI.StopLockScreen();
            }
            // Closes the vertical group begun after the lock buttons; these End calls must mirror
            // the Begin order (Vertical, ScrollView, Area), or Unity reports mismatched layout
            // groups.
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }
}
