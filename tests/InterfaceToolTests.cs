/*
 * Drives the interface tool's windows by clicks and typed fields: the main window recording calls
 * into TestService.Request, the case-editing window over TestService.Interface, the result window
 * over TestService.Response, and the case library on disk. Fresh restarts the game and stops and
 * empties every recorder so counts start at zero. Game.Click acts at once, while Engine.Click
 * followed by Game.Frames puts several clicks into one drawing pass, which the tests use to check
 * the order in which queued row actions apply.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Src.SG.System;
using TestCenter.InterfaceAuto;
using TestCenter.Services;
using UnityEngine;
using Xunit;

[Collection("game")]
public class InterfaceToolTests {
    /// <summary>
    /// Item ids passed to AddRes; the export check shows each as the first GM_MODIFY parameter.
    /// </summary>
    const int EXP = 1060000000, VIP = 1092000000;

    /// <summary>Index of the first text field or area drawn after the label.</summary>
    static int FieldAfter(string label) {
        // The count of text fields and areas drawn before the label is the index Game.Type
        // expects; if the label is absent FindIndex gives -1, Take(-1) yields nothing, and the
        // index falls to 0.
        var screen = Engine.Screen.ToList();
        int at = screen.FindIndex(c => c.Kind == "Label" && c.Text == label);
        return screen.Take(at).Count(c => c.Kind == "TextField" || c.Kind == "TextArea");
    }

    /// <summary>
    /// Splitting "EXP,42|" on ',' and '|' gives ["EXP","42",""], so element 1 is the number.
    /// </summary>
    static long Exp() => long.Parse(TestService.Base.GetPlayerInfo().Split(',', '|')[1]);

    /// <summary>
    /// Rows are matched by a substring of their printed text, not by equality.
    /// </summary>
    static int Count(string part) => Game.Texts("Label").Count(t => t.Contains(part));

    static void Fresh() {
        Game.Start();
        TestService.Request.StopRecord();
        TestService.Response.StopRecord();
        TestService.Log.StopRecord();
        TestService.Request.Clear();
        TestService.Response.Clear();
        TestService.Log.Clear();
        // Filtering hides the heartbeat and view-sync rows; a repeat time of 1 makes one send mean
        // one call.
        TestService.Request.filterRequest = true;
        TestService.Request.repeatTime = 1;
    }

    [Fact]
    public void MainWindowRecordsRequestsAndActsOnTheRowsShown() {
        Fresh();
        Game.Click("接口工具");
        Game.Click("录制");
        TestService.Base.CallProtocol(GameInfo.HEARTBEAT, new List<object>());
        TestService.Base.CallProtocol(GameInfo.SYNC_VIEW, new List<object>());
        Game.Click("停止");
        Assert.True(Game.Shows("Window", "接口测试工具") && Game.Shows("Window", "测试结果"));
        // Both calls are recorded though their rows are hidden; their two responses show R=404.
        Assert.Equal(2, TestService.Request.CountNum());
        Assert.False(Game.Shows("Label", "心跳") || Game.Shows("Label", "同步世界视野"));
        Assert.Equal(2, Count(",R=404,"));
        Game.Click("过滤");
        Assert.True(Game.Shows("Label", "心跳") && Game.Shows("Label", "同步世界视野"));
        Game.Click("过滤");
        Assert.False(Game.Shows("Label", "心跳"));

        // Only hidden rows: the first 发送 is the window's send-all, repeated by the field.
        Game.Type(0, "2");
        Game.Click("发送");
        Game.Frames(10);
        Assert.Equal(2, TestService.Request.repeatTime);
        Assert.Equal(2 + 4, TestService.Response.getAll().Count(r => r.resultCode == 404));
        // Reset so later sends go once.
        TestService.Request.repeatTime = 1;

        Game.Click("录制请求");
        // The list is now HEARTBEAT, SYNC_VIEW, GM(EXP), GM(VIP).
        TestService.Base.AddRes(EXP, 5);
        TestService.Base.AddRes(VIP, 1);
        Game.Click("停止录制");
        Assert.Equal(2, Count("GM修改物品"));
        List<TRequest> list = TestService.Request.getAll();

        // The rows' buttons act on the first row shown, below the two hidden ones; the copy goes
        // right behind it (the row counter, which skips hidden rows, put it two places too high).
        Game.Click("复制");
        // The copy of row 2 lands at index 3 with an equal but separate parameter list.
        Assert.Equal(new[] { GameInfo.HEARTBEAT, GameInfo.SYNC_VIEW, GameInfo.GM_MODIFY, GameInfo.GM_MODIFY, GameInfo.GM_MODIFY }, list.Select(r => r.protocol));
        Assert.Equal(EXP, list[3].paramList[0]);
        Assert.NotSame(list[2].paramList, list[3].paramList);
        // Deleting row 2 removes the original, leaving the copy with EXP,1,5 at index 2 and four
        // rows in all.
        Game.Click("删除");
        Assert.Equal(4, list.Count);
        Assert.Equal(new object[] { EXP, 1, 5 }, list[2].paramList);

        // Emptied first so the saved row is the only case; saving stores a new TRequest, not the
        // row itself.
        TestService.Interface.Clear();
        Game.Click("保存");
        Assert.Equal(new object[] { EXP, 1, 5 }, TestService.Interface.getAll().Single().paramList);
        Assert.NotSame(list[2], TestService.Interface.getAll()[0]);
        long exp = Exp();
        Game.Click("发送");
        Assert.Equal(exp + 5, Exp());
        // Recording is stopped, so the send adds no row; the two GM_MODIFY entries are the ones
        // already listed.
        Assert.Equal(2, TestService.Request.getAll().Count(r => r.protocol == GameInfo.GM_MODIFY));

        Game.Click("统计");
        Assert.True(Game.Logged("飘字: Request nums is: 4"));
        Game.Click("导出");
        // Export lists only the shown GM rows; the filtered heartbeat and sync rows are left out.
        string export = Game.Logs.Last(l => l.Contains("d.call_protocol"));
        Assert.Equal(new[] {
            "d.call_protocol(100901, [Int(1060000000), Int(1), Int(5)])  # GM修改物品",
            "d.call_protocol(100901, [Int(1092000000), Int(1), Int(1)])  # GM修改物品" },
            export.Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
        // A removal and a copy clicked in one pass: the removal runs first, the copy still goes
        // behind where its item was.
        Engine.Click("删除");
        Engine.Click("复制");
        Game.Frames(2);
        // From H, S, GM(EXP), GM(VIP): the removal gives H, S, GM(VIP), then the copy of GM(EXP)
        // goes to its old index 3, giving VIP then EXP.
        Assert.Equal(new object[] { VIP, EXP }, list.Skip(2).Select(r => r.paramList[0]));
        Game.Click("清空");
        Assert.Empty(TestService.Request.getAll());
        Assert.False(Game.Shows("Label", "GM修改物品"));
    }

    /// <summary>
    /// No parameters gives a null paramList rather than an empty one.
    /// </summary>
    static TRequest Case(int protocol, string des, params object[] param) =>
        new TRequest(protocol, param.Length == 0 ? null : param.ToList()) { des = des };

    [Fact]
    public void CaseEditingWindowEditsMovesAndSendsItsCases() {
        Fresh();
        TestService.Interface.ResetFrom(new List<TRequest> { Case(GameInfo.GM_MODIFY, "甲", EXP, 1, 5), Case(424242, "乙") });
        Game.Click("接口工具");
        Game.Click("用例编辑");
        Assert.True(Game.Shows("Window", "接口自动化") && Game.Shows("Window", "测试结果"));
        // Fields: 甲's protocol, description, three parameters; then 乙's protocol, description.
        Game.Type(1, "改过的描述");
        Game.Type(5, "424243");
        List<TRequest> list = TestService.Interface.getAll();
        Assert.Equal("改过的描述", list[0].des);
        Assert.Equal(424243, list[1].protocol);
        // "5x" is not a number, so the parameter keeps 5 and no FormatException is logged.
        Game.Type(4, "5x");
        Assert.Equal(5, list[0].paramList[2]);
        Assert.False(Game.Logged("FormatException"));

        // Clicks on the first and the second row in one pass: the first row moves down and the last
        // stays; then the top row stays and the second moves up.
        Engine.Click("下移");
        Engine.Click("下移", 2);
        Game.Frames(2);
        // Down on row 1 swaps the two; down on the row now last changes nothing.
        Assert.Equal(new[] { "乙", "改过的描述" }, list.Select(r => r.des));
        Engine.Click("上移");
        Engine.Click("上移", 2);
        Game.Frames(2);
        // Up on the top row changes nothing; up on row 2 swaps back.
        Assert.Equal(new[] { "改过的描述", "乙" }, list.Select(r => r.des));
        // The copy goes behind the first row with equal but separate parameters; delete then
        // removes the first row.
        Game.Click("复制");
        Assert.Equal(3, list.Count);
        Assert.Equal(list[1].paramList, list[0].paramList);
        Assert.NotSame(list[1].paramList, list[0].paramList);
        Game.Click("删除");
        Assert.Equal(2, list.Count);

        // Full screen takes the whole height and hides the result window; restore gives two thirds
        // in integer division, e.g. 1280 gives 853.
        Game.Click("全屏");
        Assert.Equal(Screen.height, TestService.UI.Auto.UIRect.height);
        Assert.False(Game.Shows("Window", "测试结果"));
        Game.Click("恢复");
        Assert.True(Game.Shows("Window", "测试结果"));
        Assert.Equal(Screen.height * 2 / 3, TestService.UI.Auto.UIRect.height);

        // Saving the first row puts one request carrying EXP,1,5 into the request list.
        Game.Click("保存");
        Assert.Equal(new object[] { EXP, 1, 5 }, TestService.Request.getAll().Single().paramList);
        long exp = Exp();
        Game.Click("发送");
        Assert.Equal(exp + 5, Exp());
        Assert.Contains(TestService.Response.getAll(), r => r.protocol == GameInfo.GM_MODIFY && r.resultCode == 100);

        // The batch fills MsgCenter up to its limit of three, the last ending with the
        // end-of-round message.
        Game.Click("批量发送");
        Game.Frames(5);
        Assert.Equal(3, MsgCenter.msgList.Count);
        Assert.EndsWith("本轮执行完毕", MsgCenter.msgList[2]);
    }

    [Fact]
    public void ResultWindowListsAnswersAndErrorsWhileListening() {
        Fresh();
        TestService.Interface.Clear();
        // Off so that the error labels checked here are the result window's own.
        TestCenter.Utils.SGTestGUIStyle.showErrorInDesktop = false; // the test tool's error labels
        Game.Click("接口工具");
        Game.Click("用例编辑");
        // Locking adds the mask under Canvas that stays until the window closes.
        Game.Click("锁定");
        Game.Click("监听返回");
        TestService.Base.AddRes(EXP, 1);
        TestService.Base.CallProtocol(424242, new List<object>());
        Debug.LogError("结果窗口里的错误");
        Game.Frames();
        // Each answer is listed once in the Id,P,R,Body form pinned by the ToString check below.
        Assert.Equal(1, Count(",P=100901,R=100,Body=PlayerDTO"));
        Assert.Equal(1, Count(",P=424242,R=404,Body=null"));
        Assert.True(Game.Shows("Label", "结果窗口里的错误"));
        Assert.Equal("Id=1,P=2,R=100,Body=ok", new TResponse(1, 2, 100, "ok").ToString());

        // Once listening stops, new answers and errors are not added: still one P=424242 row.
        Game.Click("停止监听");
        TestService.Base.CallProtocol(424242, new List<object>());
        Debug.LogError("没有监听的错误");
        Game.Frames();
        Assert.Equal(1, Count(",P=424242,"));
        Assert.False(Game.Shows("Label", "没有监听的错误"));

        // Clearing empties Response and the listed errors but leaves the lock mask; only closing
        // removes it.
        Game.Click("清空记录");
        Assert.Empty(TestService.Response.getAll());
        Assert.False(Game.Shows("Label", "结果窗口里的错误"));
        Assert.NotNull(GameObject.Find("Canvas/BlackOrLockMask"));
        Game.Click("关闭");
        Assert.False(Game.Shows("Window", "测试结果") || Game.Shows("Window", "接口自动化"));
        Assert.Null(GameObject.Find("Canvas/BlackOrLockMask"));
    }

    [Fact]
    public void CaseLibrarySavesSearchesLoadsAndOverwritesOnlyWhenConfirmed() {
        Fresh();
        // The temporary directory is deleted in finally even when an assertion fails.
        string dir = Directory.CreateTempSubdirectory().FullName, file = Path.Combine(dir, "cases.dat");
        try {
            TestService.caseLib.Clear();
            TestService.Interface.ResetFrom(new List<TRequest> { Case(424242, "甲"), Case(424243, "乙") });
            Game.Click("接口工具");
            Game.Click("用例编辑");
            Game.Click("用例");
            Assert.True(Game.Shows("Window", "用例库"));
            Game.Type(FieldAfter("用例库目录"), dir);
            Game.Type(FieldAfter("创建新接口文件"), file);
            Game.Click("保存到新文件");
            Game.Click("检索用例文件");
            Assert.True(Game.Shows("Label", file));

            Game.Click("清空");
            // Load replaces the cases, append adds the file's two again for four, and one-click
            // load brings back just the two.
            Game.Click("加载");
            Assert.Equal(new[] { "甲", "乙" }, TestService.Interface.getAll().Select(r => r.des));
            Game.Click("追加");
            Assert.Equal(4, TestService.Interface.CountNum());
            Game.Click("一键加载");
            Assert.Equal(new[] { 424242, 424243 }, TestService.Interface.getAll().Select(r => r.protocol));

            Game.Click("清空");
            // Overwrite asks first; cancelling leaves the file with its two cases, and confirming
            // writes the now empty list.
            Game.Click("覆盖");
            Assert.True(Game.Shows("Window", "确认框") && Game.Shows("Label", file));
            Game.Click("取消返回");
            Assert.False(Game.Shows("Window", "确认框"));
            Assert.Equal(2, TestService.caseLib.LoadRequestsFromFile(file).Count);
            Game.Click("覆盖");
            Game.Click("确认覆盖");
            Assert.Empty(TestService.caseLib.LoadRequestsFromFile(file));
        } finally {
            Directory.Delete(dir, true);
        }
    }
}
