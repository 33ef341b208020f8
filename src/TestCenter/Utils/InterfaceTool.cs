/*
 * Draws an in-game immediate-mode GUI for capturing, editing, replaying and inspecting requests
 * and their responses. OnGUI draws a toolbar at the left edge, half way down the screen, whose
 * buttons toggle recording and open panels. It then draws, as a separate draggable window, each
 * panel that TestService.UI reports as open. The panels read and change state held in TestService:
 * the recorded request list, the edited interface cases, the response and log records, and the
 * case library. Row buttons that remove, copy or reorder list entries queue that work on
 * MissionCenter, and the Main and Auto windows run the queue before they walk their lists on the
 * next call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Src.SG.System;
using TestCenter.Services;
using TestCenter.InterfaceAuto;
using System;

namespace TestCenter.Utils
{
    /// <summary>
    /// MonoBehaviour that owns no data of its own apart from showParse; every window function reads
    /// and writes the static TestService state. It must sit on an active GameObject, because Unity
    /// calls OnGUI only for enabled components and the batch-send coroutine is started on this
    /// component.
    /// </summary>
    public class InterfaceTool : MonoBehaviour
    {
        /// <summary>
        /// One flag shared by every DTO parameter in both the Main and the Auto window, so pressing
        /// Parse on any row expands or collapses the field view of all DTO parameters at once.
        /// </summary>
        bool showParse = false;

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Unity can call this several times per frame, once for each GUI event, so the windows are
        /// declared again on each call and their open or closed state lives in TestService.UI
        /// rather than here.
        /// </summary>
        void OnGUI()
        {
            if (TestService.UI.ToolBar.isOpening())
            {
                // Toolbar buttons sit side by side at x = 0, 80, 160, 240 and 320, each 80 by 30,
                // all multiplied by SGTestGUIStyle.scale. With scale 2, the third button starts at
                // x 320 and is 160 wide. This first button occupies the same slot whether the
                // toolbar is open or closed, so it acts as the toolbar's open and close toggle.
                if (GUI.Button(new Rect(0, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "接口工具", SGTestGUIStyle.button))
                {
                    TestService.UI.ToolBar.Close();
                }
                // Start and stop share the second slot. Request and Response recording are always
                // switched together here, so replies are captured for the same span as the
                // requests.
                if (!TestService.Request.isRecording())
                {
                    if (GUI.Button(new Rect(80 * SGTestGUIStyle.scale, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "录制", SGTestGUIStyle.button))
                    {
                        TestService.Request.StartRecord();
                        TestService.Response.StartRecord();
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(80 * SGTestGUIStyle.scale, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "停止", SGTestGUIStyle.button))
                    {
                        TestService.Request.StopRecord();
                        TestService.Response.StopRecord();
                        // After recording stops, the Main and Result panels are opened so the
                        // captured requests and their replies can be inspected straight away.
                        TestService.UI.OpenUIs(TestService.UI.Main, TestService.UI.Result);
                    }
                }
                if(GUI.Button(new Rect(160 * SGTestGUIStyle.scale, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "工具", SGTestGUIStyle.button))
                {
                    // Toggle: if Main is already showing, every panel is closed; otherwise Main is
                    // opened together with Result.
                    if (TestService.UI.Main.isOpening())
                    {
                        TestService.UI.CloseAll();
                    }
                    else
                    {
                        TestService.UI.OpenUIs(TestService.UI.Main, TestService.UI.Result);
                    }
                }
                if(GUI.Button(new Rect(240 * SGTestGUIStyle.scale, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "用例编辑", SGTestGUIStyle.button))
                {
                    if (TestService.UI.Auto.isOpening())
                    {
                        TestService.UI.CloseAll();
                    }
                    else
                    {
                        TestService.UI.OpenUIs(TestService.UI.Auto, TestService.UI.Result);
                    }
                }
                // Unlike the other toggles, this one opens Result on its own.
                if (GUI.Button(new Rect(320 * SGTestGUIStyle.scale, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "监听返回", SGTestGUIStyle.button))
                {
                    if (TestService.UI.Result.isOpening())
                    {
                        TestService.UI.CloseAll();
                    }
                    else
                    {
                        TestService.UI.OpenUIs(TestService.UI.Result);
                    }
                }
            }
            else
            {
                if(GUI.Button(new Rect(0, Screen.height / 2, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "接口工具", SGTestGUIStyle.button))
                {
                    TestService.UI.ToolBar.Open();
                }
            }

            // Each panel has a fixed window ID from 0 to 4. GUI.Window returns the rectangle after
            // any drag, and it is stored back into the panel so the position persists into the
            // next call.
            if (TestService.UI.Main.isOpening())
            {
                TestService.UI.Main.UIRect= GUI.Window(0, TestService.UI.Main.UIRect, MainWindowFunc, "接口测试工具",SGTestGUIStyle.window);
            }
            if (TestService.UI.Auto.isOpening())
            {
                TestService.UI.Auto.UIRect= GUI.Window(1, TestService.UI.Auto.UIRect, AutoWindowFunc, "接口自动化", SGTestGUIStyle.window);
            }
            if (TestService.UI.Result.isOpening())
            {
                TestService.UI.Result.UIRect= GUI.Window(2, TestService.UI.Result.UIRect, ResultWindowFunc, "测试结果",SGTestGUIStyle.window); 
            }
            if (TestService.UI.CaseLib.isOpening())
            {
                TestService.UI.CaseLib.UIRect= GUI.Window(3, TestService.UI.CaseLib.UIRect, CaseLibWindowFunc, "用例库",SGTestGUIStyle.window);
            }
            if (TestService.UI.Confirm.isOpening())
            {
                TestService.UI.Confirm.UIRect= GUI.Window(4, TestService.UI.Confirm.UIRect, ConfirmWindowFunc, "确认框", SGTestGUIStyle.window);
            }
        }

        /// <summary>
        /// Draws the log panel: a scrolling list of log lines with listen, clear and count buttons.
        /// Unlike the Result window, its offsets are plain pixels and are not multiplied by the
        /// scale.
        /// </summary>
        void LogWindowFunc(int windowID)
        {
            GUI.DragWindow(new Rect(0, 0, TestService.UI.Log.UIRect.width, 30));
            GUI.Box(new Rect(0, 0, TestService.UI.Log.UIRect.width, TestService.UI.Log.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5, 20, TestService.UI.Log.UIRect.width - 10, TestService.UI.Log.UIRect.height));
            // The scroll view is 60 pixels shorter than the window, which leaves room for the
            // button row drawn after it inside the same area.
            TestService.UI.Log.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.Log.ScrollPosition, GUILayout.Width(TestService.UI.Log.UIRect.width - 10), GUILayout.Height(TestService.UI.Log.UIRect.height - 60));
            GUILayout.BeginVertical();
            if(TestService.Log.getAll() != null)
            {
                foreach (var item in TestService.Log.getAll())
                {
                    GUILayout.Label(item);
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            if (TestService.Log.isRecording())
            {
                if(GUILayout.Button("停止监听"))
                {
                    TestService.Log.StopRecord();
                }
            }
            else
            {
                if (GUILayout.Button("监听Log"))
                {
                    TestService.Log.StartRecord();
                }
            }
            if (GUILayout.Button("清空记录"))
            {
                TestService.Log.Clear();
            }
            // Writes the number of stored log entries to the Unity console as a warning.
            if (GUILayout.Button("测试"))
            {
                Debug.LogWarning(TestService.Log.getAll().Count);
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the result panel. Log lines come first, always in the red style, followed by the
        /// recorded responses.
        /// </summary>
        void ResultWindowFunc(int windowID)
        {
            GUI.DragWindow(new Rect(0, 0, TestService.UI.Result.UIRect.width, 30 * SGTestGUIStyle.scale));
            GUI.Box(new Rect(0, 0, TestService.UI.Result.UIRect.width, TestService.UI.Result.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5 * SGTestGUIStyle.scale, 20 * SGTestGUIStyle.scale, TestService.UI.Result.UIRect.width - 10 * SGTestGUIStyle.scale, TestService.UI.Result.UIRect.height));
            // The scroll height is the window height minus 50 times the scale, which keeps the
            // bottom button row visible.
            TestService.UI.Result.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.Result.ScrollPosition, GUILayout.Width(TestService.UI.Result.UIRect.width - 10 * SGTestGUIStyle.scale), GUILayout.Height(TestService.UI.Result.UIRect.height - 50 * SGTestGUIStyle.scale));
            GUILayout.BeginVertical();
            if (TestService.Log.getAll() != null)
            {
                foreach (var item in TestService.Log.getAll())
                {
                    GUILayout.Label(item,SGTestGUIStyle.redFont);
                }
            }
            if(TestService.Response.getAll() != null)
            {
                foreach (var item in TestService.Response.getAll())
                {
                    // Any response whose resultCode differs from Response.SUCCESS is drawn in red
                    // so failures stand out among successful replies.
                    if (item.resultCode != Response.SUCCESS)
                        GUILayout.Label(item.ToString(), SGTestGUIStyle.redFont);
                    else
                        GUILayout.Label(item.ToString(), SGTestGUIStyle.label);

                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            // Listening covers both responses and log lines, so the toggle, like the clear button,
            // always acts on both records together.
            if (TestService.Response.isRecording())
            {
                if (GUILayout.Button("停止监听", SGTestGUIStyle.button))
                {
                    TestService.Response.StopRecord();
                    TestService.Log.StopRecord();
                }
            }
            else
            {
                if (GUILayout.Button("监听返回", SGTestGUIStyle.button))
                {
                    TestService.Response.StartRecord();
                    TestService.Log.StartRecord();
                }
            }
            if (GUILayout.Button("清空记录", SGTestGUIStyle.button))
            {
                TestService.Response.Clear();
                TestService.Log.Clear();
            }
            if (GUILayout.Button("关闭", SGTestGUIStyle.button))
            {
                // Closing from here closes every panel, and it also ends the screen lock if one is
                // active.
                TestService.UI.CloseAll();
                if (TestService.UI.F_BlackOrLockScreen)
                {
                    TestService.UI.StopLockScreen();
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the case library panel: one row per case file found, plus fields for the library
        /// directory and for a new file name, with search, load-all and save buttons beneath.
        /// </summary>
        void CaseLibWindowFunc(int windowID)
        {

            GUI.DragWindow(new Rect(0, 0, TestService.UI.CaseLib.UIRect.width, 30));
            GUI.Box(new Rect(0, 0, TestService.UI.CaseLib.UIRect.width, TestService.UI.CaseLib.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5, 20, TestService.UI.CaseLib.UIRect.width - 10, TestService.UI.CaseLib.UIRect.height));
            TestService.UI.CaseLib.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.CaseLib.ScrollPosition, GUILayout.Width(TestService.UI.CaseLib.UIRect.width - 10), GUILayout.Height(TestService.UI.CaseLib.UIRect.height - 60));
            GUILayout.BeginVertical();
            // One row per file in the library's current file list. That list is refreshed only
            // when the search button below calls SearchCaseFiles.
            foreach (var item in TestService.caseLib.GetCaseFiles())
            {
                GUILayout.BeginHorizontal();
                // Overwriting writes nothing here. It stores the file name on the Confirm panel
                // and opens that panel, and the save happens only when the overwrite is confirmed
                // in ConfirmWindowFunc.
                if (GUILayout.Button("覆盖", GUILayout.MaxWidth(50)))
                {
                    TestService.UI.Confirm.fileName = item;
                    TestService.UI.Confirm.Open();
                }
                GUILayout.Label(item, GUILayout.MinWidth(300));
                if (GUILayout.Button("加载", GUILayout.MaxWidth(50)))
                {
                    // Load replaces the whole edited interface list with the requests read from
                    // the file, while the append button below adds them after the existing ones.
                    TestService.Interface.ResetFrom(TestService.caseLib.LoadRequestsFromFile(item));
                    TestService.LogWarning("成功加载");
                }
                if (GUILayout.Button("追加", GUILayout.MaxWidth(50)))
                {
                    TestService.Interface.Extend(TestService.caseLib.LoadRequestsFromFile(item));
                    TestService.LogWarning("成功追加");
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.Label("用例库目录");
            // The text field is bound directly to caseLibDir, so every keystroke changes the
            // directory that the next search will use.
            TestService.caseLib.caseLibDir = GUILayout.TextField(TestService.caseLib.caseLibDir);
            GUILayout.Label("创建新接口文件");
            // The new file name is kept on the Confirm panel object, but the save-to-new-file
            // button in this window is what reads it.
            TestService.UI.Confirm.newFile = GUILayout.TextField(TestService.UI.Confirm.newFile);
            GUILayout.EndVertical();
            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("检索用例文件"))
            {
                TestService.caseLib.SearchCaseFiles();
            }
            if (GUILayout.Button("一键加载"))
            {
                TestService.caseLib.LoadAll();
            }
            if (GUILayout.Button("保存到新文件"))
            {
                TestService.caseLib.SaveRequestsToFile(TestService.UI.Confirm.newFile);
            }
            if (GUILayout.Button("关闭"))
            {
                TestService.UI.CloseAll();
                if (TestService.UI.F_BlackOrLockScreen)
                {
                    TestService.UI.StopLockScreen();
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();

        }

        /// <summary>
        /// Draws the main panel: the recorded requests with per-row actions and editable
        /// parameters, then a message area and a toolbar of list-wide actions.
        /// </summary>
        void MainWindowFunc(int windowID)
        {

            // Only the left half of the top strip drags the window, so the right half of that
            // strip stays free for other controls.
            GUI.DragWindow(new Rect(0, 0, TestService.UI.Main.UIRect.width / 2, 30 * SGTestGUIStyle.scale));
            GUI.Box(new Rect(0, 0, TestService.UI.Main.UIRect.width, TestService.UI.Main.UIRect.height), string.Empty);
            SGTestGUILayout.BeginArea(new Rect(5 * SGTestGUIStyle.scale, 20 * SGTestGUIStyle.scale, TestService.UI.Main.UIRect.width - 20 * SGTestGUIStyle.scale, TestService.UI.Main.UIRect.height));

            // The scroll view is 160 times the scale shorter than the window, which reserves space
            // below it for the message area and the bottom button row.
            TestService.UI.Main.ScrollPosition = SGTestGUILayout.BeginScrollView(TestService.UI.Main.ScrollPosition, GUILayout.Width(TestService.UI.Main.UIRect.width - 20 * SGTestGUIStyle.scale), GUILayout.Height(TestService.UI.Main.UIRect.height - 160 * SGTestGUIStyle.scale));

            // Requests queued by row buttons during the previous call run here, before the foreach
            // below enumerates the list, so the list is never changed while that loop is walking
            // it.
            MissionCenter<TRequest>.RunMission();
            MissionCenter<int>.RunMission();
            // Numbering counts only the rows actually drawn. With filtering on and the second
            // request hidden, the third request is labelled 2.
            int i = 1;
            foreach (var item in TestService.Request.getAll())
            {
                // When filtering is on, any request whose protocol appears in filterList is left
                // out of the panel. It stays in the list and is still counted by the statistics
                // button.
                if (TestService.Request.filterRequest && TestService.Request.filterList.Contains(item.protocol))
                {
                    continue;
                }
                SGTestGUILayout.BeginHorizontal();
                SGTestGUILayout.Label(i.ToString());
                i++;
                SGTestGUILayout.Label(item.protocol.ToString());
                // The action name is looked up only when GameInfo.actionInfo has an entry for this
                // protocol, so an unknown protocol shows only its number.
                if (GameInfo.actionInfo.ContainsKey(item.protocol))
                    SGTestGUILayout.Label(GameInfo.actionInfo[item.protocol]);
                // Removal is queued as a mission and carried out at the start of the next call.
                if (SGTestGUILayout.Button("删除"))
                {
                    MissionCenter<TRequest>.AddMission(new T_Mission<TRequest>(TestService.Request.Remove, item));
                }
                if (SGTestGUILayout.Button("复制"))
                {
                    // A type whose Clone throws SerializationException leaves the list unchanged,
                    // and the failure is reported through MsgCenter instead.
                    try
                    {
                        // The copy goes in right behind the item's own place in the list; rows
                        // hidden by the filter are counted there too.
                        MissionCenter<TRequest>.AddMission(new Int_T_Mission<TRequest>(TestService.Request.Insert, TestService.Request.getAll().IndexOf(item) + 1, item.Clone() as TRequest));
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        MsgCenter.AddMsg("该类型不支持Clone");
                    }
                }
                if (SGTestGUILayout.Button("保存"))
                {
                    // Saving puts a clone of the recorded request into the interface case list
                    // that the Auto window edits.
                    TestService.Interface.Add(item.Clone() as TRequest);
                    MsgCenter.AddMsg("成功保存");
                }
                if (SGTestGUILayout.Button("发送"))
                {
                    // Response recording is switched on before the request goes out so that its
                    // reply is captured.
                    TestService.Response.StartRecord();
                    TestService.Request.Send(item);
                }
                SGTestGUILayout.EndHorizontal();
                SGTestGUILayout.BeginVertical();
                if (item.paramList != null)
                {
                    // Parameters are drawn one per line. DTO values get a type label and buttons,
                    // while every other value goes to ParseBaseType, which is given the list and
                    // the index j so it can address that slot.
                    IList<object> _p_list = item.paramList;
                    for (int j = 0; j < _p_list.Count; j++)
                    {
                        SGTestGUILayout.BeginHorizontal();
                        var _p_type = _p_list[j].GetType();
                        if (_p_list[j] is DTO)
                        {
                            SGTestGUILayout.Label("Type is " + _p_type.Name);
                            if (SGTestGUILayout.Button("Parse"))
                            {
                                showParse = !showParse;
                            }
                            if (SGTestGUILayout.Button("打印DTO"))
                            {
                                // Serialises the DTO with Unity's JsonUtility and logs it as an
                                // error, so it shows up clearly in the console.
                                Debug.LogError(JsonUtility.ToJson(_p_list[j]));
                            }
                        }
                        else
                        {
                            TestService.Base.ParseBaseType(_p_list[j], null, null, _p_list, j);
                        }
                        SGTestGUILayout.EndHorizontal();
                        // The DTO field editor is drawn under its row only while the shared
                        // showParse flag is set.
                        if (showParse && _p_list[j] is DTO)
                        {
                            SGTestGUILayout.BeginVertical();
                            TestService.Base.ParseDTO(_p_list[j] as DTO);
                            SGTestGUILayout.EndVertical();
                        }
                    }
                }
                else
                    SGTestGUILayout.Label("paramList is null");

                SGTestGUILayout.EndVertical();
                SGTestGUILayout.Label("----------------------------------------------------------------------------------------------------------");

            }
            SGTestGUILayout.EndScrollView();
            SGTestGUILayout.BeginVertical();
            // Messages added through MsgCenter, for example the save and clone notices above, are
            // shown between the list and the buttons.
            MsgCenter.ShowMsgs();
            SGTestGUILayout.EndVertical();
            SGTestGUILayout.BeginHorizontal();
            if (SGTestGUILayout.Button("统计"))
            {
                TestService.Base.Float("Request nums is: " + TestService.Request.CountNum());
            }
            if (SGTestGUILayout.Button("清空"))
            {
                TestService.Request.Clear();
            }
            // The lock and unlock buttons share one slot, and which one appears follows
            // F_BlackOrLockScreen.
            if (TestService.UI.F_BlackOrLockScreen)
            {
                if (SGTestGUILayout.Button("解锁"))
                {
                    TestService.UI.StopLockScreen();
                }
            }
            else
            {
                if (SGTestGUILayout.Button("锁定"))
                {
                    TestService.UI.LockScreen();
                }
            }
            // Switches from this panel to the Auto editing panel without closing any other open
            // panel.
            if (SGTestGUILayout.Button("编辑"))
            {
                TestService.UI.Main.Close();
                TestService.UI.Auto.Open();
            }
            if (TestService.Request.isRecording())
            {
                if (SGTestGUILayout.Button("停止录制"))
                {
                    TestService.Request.StopRecord();
                }
            }
            else
            {
                if (SGTestGUILayout.Button("录制请求"))
                {
                    TestService.Request.StartRecord();
                }
            }
            if (SGTestGUILayout.Button("过滤"))
            {
                // Flips filtering and shows the new state as a floating notice.
                TestService.Request.filterRequest = !TestService.Request.filterRequest;
                TestService.Base.Float("过滤请求: " + TestService.Request.filterRequest);
            }
            if (SGTestGUILayout.Button("发送"))
            {
                // Sends every recorded request, with response recording switched on first.
                TestService.Response.StartRecord();
                TestService.Request.SendAll();
            }
            int repeat;
            // The field shows the current repeatTime, and a new value is stored only when the text
            // parses as an int. Clearing the field fails the parse, so the old value is kept and
            // drawn again on the next call.
            if (int.TryParse(SGTestGUILayout.TextField(TestService.Request.repeatTime.ToString()), out repeat))
                TestService.Request.repeatTime = repeat;
            if (SGTestGUILayout.Button("导出"))
            {
                // Export hands the whole request list to PrintAllRequests.
                TestService.Request.PrintAllRequests();
            }
            SGTestGUILayout.EndHorizontal();
            SGTestGUILayout.EndArea();
        }

        /// <summary>
        /// Draws the interface editing panel: one editable block per saved case, with protocol,
        /// description and parameters, followed by a bottom bar for clearing, locking, full screen,
        /// switching panels and batch sending.
        /// </summary>
        void AutoWindowFunc(int windowID)
        {

            GUI.DragWindow(new Rect(0, 0, TestService.UI.Auto.UIRect.width / 2, 30));
            GUI.Box(new Rect(0, 0, TestService.UI.Auto.UIRect.width, TestService.UI.Auto.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5, 20, TestService.UI.Auto.UIRect.width - 20, TestService.UI.Auto.UIRect.height));

            // The scroll height is the window height minus 30 and 20 pixels, leaving room for the
            // bottom bar.
            TestService.UI.Auto.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.Auto.ScrollPosition, GUILayout.Width(TestService.UI.Auto.UIRect.width - 20), GUILayout.Height(TestService.UI.Auto.UIRect.height - 30 - 20));

            // Queued removals, copies and moves from the previous call run before this list is
            // enumerated.
            MissionCenter<TRequest>.RunMission();
            MissionCenter<int>.RunMission();
            int i = 1;
            foreach (var item in TestService.Interface.getAll())
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(i.ToString(), GUILayout.Width(35));
                GUILayout.Label("协议号");
                int pro;
                // Same parse-or-keep rule as the repeat field: the protocol changes only when the
                // typed text is a valid int.
                if (int.TryParse(GUILayout.TextField(item.protocol.ToString()), out pro))
                    item.protocol = pro;
                GUILayout.Label(item.protocol.GetType().Name);
                if (GUILayout.Button("删除"))
                {
                    MissionCenter<TRequest>.AddMission(new T_Mission<TRequest>(TestService.Interface.Remove, item));
                }
                if (GUILayout.Button("复制"))
                {
                    try
                    {
                        // At this point i has not yet been incremented, so i - 1 is this row's
                        // zero-based index. The clone is passed to Insert at that index.
                        MissionCenter<TRequest>.AddMission(new Int_T_Mission<TRequest>(TestService.Interface.Insert, i - 1, item.Clone() as TRequest));
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        TestService.LogError("该类型不支持Clone");
                    }
                }
                if (GUILayout.Button("上移"))
                {
                    // Move up and move down are queued with the row's zero-based index on the int
                    // mission queue, which runs together with the request queue at the top of the
                    // next call.
                    MissionCenter<int>.AddMission(new T_Mission<int>(TestService.Interface.MoveUp, i - 1));
                }
                if (GUILayout.Button("下移"))
                {
                    MissionCenter<int>.AddMission(new T_Mission<int>(TestService.Interface.MoveDown, i - 1));
                }
                if (GUILayout.Button("保存"))
                {
                    // The reverse of the Main window's save: a clone of this edited case is added
                    // to the recorded request list.
                    TestService.Request.Add(item.Clone() as TRequest);
                }
                if (GUILayout.Button("发送"))
                {
                    // Response recording is switched on before this case is sent so that its reply
                    // is captured.
                    TestService.Response.StartRecord();
                    TestService.Interface.Send(item);
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("描述", GUILayout.Width(35));
                // The description is rebound on every call, so edits are written straight onto the
                // item.
                item.des =GUILayout.TextField(item.des.ToString());
                GUILayout.EndHorizontal();

                // i is incremented only after the row's buttons, so every button above used the
                // current row's index.
                i++;
                GUILayout.BeginVertical();
                if (item.paramList != null)
                {
                    IList<object> _p_list = item.paramList;
                    for (int j = 0; j < _p_list.Count; j++)
                    {
                        GUILayout.BeginHorizontal();
                        var _p_type = _p_list[j].GetType();
                        if (_p_list[j] is DTO)
                        {
                            GUILayout.Label("Type is " + _p_type.Name);
                            if (GUILayout.Button("Parse"))
                            {
                                showParse = !showParse;
                            }
                        }
                        else
                        {
                            // Non-DTO values are handled by the same editor as in the Main window,
                            // given the list and index j.
                            TestService.Base.ParseBaseType(_p_list[j], null, null, _p_list, j);
                        }
                        GUILayout.EndHorizontal();
                        if (showParse && _p_list[j] is DTO)
                        {
                            GUILayout.BeginVertical();
                            TestService.Base.ParseDTO(_p_list[j] as DTO);
                            GUILayout.EndVertical();
                        }
                    }
                }
                else
                    GUILayout.Label("paramList is null");

                GUILayout.EndVertical();
                GUILayout.Label("--------------------------------------------------------------------------------------------------------------");
            }
            GUILayout.EndScrollView();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("清空"))
            {
                TestService.Interface.Clear();
            }
            if (TestService.UI.F_BlackOrLockScreen)
            {
                if (GUILayout.Button("解锁"))
                {
                    TestService.UI.StopLockScreen();
                }
            }
            else
            {
                if (GUILayout.Button("锁定"))
                {
                    TestService.UI.LockScreen();
                }
            }
            // Full screen first calls JustOpen with the Auto panel and then enlarges it. Restore
            // resets the rectangle and reopens Result.
            if (TestService.UI.Auto.isFullScreen())
            {
                if (GUILayout.Button("恢复"))
                {
                    TestService.UI.Auto.ResetUIRect();
                    TestService.UI.Result.Open();
                }
            }
            else
            {
                if (GUILayout.Button("全屏"))
                {
                    TestService.UI.JustOpen(TestService.UI.Auto);
                    TestService.UI.Auto.SetFullScreen();
                }
            }
            // Returns to the Main panel, resetting the Auto window's rectangle first so it is not
            // left in full-screen size.
            if (GUILayout.Button("录制"))
            {
                TestService.UI.Auto.ResetUIRect();
                TestService.UI.Auto.Close();
                TestService.UI.Main.Open();
            }
            // The listen and case buttons swap the same side panel: one shows Result and hides
            // CaseLib, the other does the reverse.
            if (GUILayout.Button("监听"))
            {
                TestService.UI.Auto.ResetUIRect();
                TestService.UI.CaseLib.Close();
                TestService.UI.Result.Open();
            }
            if (GUILayout.Button("用例"))
            {
                TestService.UI.Auto.ResetUIRect();
                TestService.UI.CaseLib.Open();
                TestService.UI.Result.Close();
            }
            // Batch send shows Result beside Auto, sets InterfaceService.isWorking, and runs
            // TestWebIsWorking as a coroutine on this component before sending every case. Because
            // the coroutine is hosted here, it stops if this component's GameObject is deactivated
            // or destroyed.
            if(GUILayout.Button("批量发送"))
            {
                TestService.UI.Auto.ResetUIRect();
                TestService.UI.OpenUIs(TestService.UI.Result, TestService.UI.Auto);
                InterfaceService.isWorking = true;
                StartCoroutine(TestCenter.Services.BaseTestService.TestWebIsWorking());                
                TestService.Interface.SendAll();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the overwrite prompt opened from the case library. Confirming saves the current
        /// requests to the stored fileName and closes the prompt, and cancelling only closes it.
        /// </summary>
        void ConfirmWindowFunc(int windowID)
        {
            GUI.DragWindow(new Rect(0, 0, TestService.UI.Confirm.UIRect.width, 30));
            GUI.Box(new Rect(0, 0, TestService.UI.Confirm.UIRect.width, TestService.UI.Confirm.UIRect.height), string.Empty);
            GUILayout.BeginArea(new Rect(5, 20, TestService.UI.Confirm.UIRect.width - 10, TestService.UI.Confirm.UIRect.height));
            TestService.UI.Confirm.ScrollPosition = GUILayout.BeginScrollView(TestService.UI.Confirm.ScrollPosition, GUILayout.Width(TestService.UI.Confirm.UIRect.width - 20), GUILayout.Height(TestService.UI.Confirm.UIRect.height - 30 - 20));
            GUILayout.BeginVertical();
            GUILayout.Label("确认要覆盖以下文件？");
            GUILayout.Label(TestService.UI.Confirm.fileName);
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.BeginHorizontal();
            if(GUILayout.Button("确认覆盖"))
            {
                TestService.caseLib.SaveRequestsToFile(TestService.UI.Confirm.fileName);
                TestService.UI.Confirm.Close();
            }
            if(GUILayout.Button("取消返回"))
            {
                TestService.UI.Confirm.Close();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }
}
