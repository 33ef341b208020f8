/*
 * Tests that drive the running game through its test-tool window and check what each button
 * changes: log lines, label text, resource and experience values, recorded requests, a result file
 * and posts to a local web stub. Every test first calls Open, which starts the game, stops log
 * sending and opens the window. The helpers then parse the game's info strings or step frames
 * until a condition holds. The shared "game" collection keeps the tests from running at the same
 * time, since they share one game and the static TestService state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TestCenter.Services;
using TestCenter.Utils;
using UnityEngine;
using Xunit;

[Collection("game")]
public class TestToolTests {
    /// <summary>
    /// Splits the resource info on '|' without empty entries and takes the second comma field of
    /// each as a long, so "a,5|b,7|" gives [5, 7].
    /// </summary>
    static long[] Res() => TestService.Base.GetResInfo().Split('|', StringSplitOptions.RemoveEmptyEntries).Select(p => long.Parse(p.Split(',')[1])).ToArray();

    /// <summary>
    /// Splits on both ',' and '|' and reads index 1, so the experience value must be the second
    /// field.
    /// </summary>
    static long Exp() => long.Parse(TestService.Base.GetPlayerInfo().Split(',', '|')[1]);

    static bool Masked() => GameObject.Find("Canvas/BlackOrLockMask") != null;

    static void Open() {
        Game.Start();
        SGTestGUIStyle.showErrorInDesktop = true;
        LogService.Ins.StopToSend();
        Game.Click("测试工具");
        Assert.True(Game.Shows("Window", "测试工具"));
    }

    /// <summary>Steps frames until the condition holds (a WWW finishes on a worker thread).</summary>
    static bool Until(Func<bool> done) {
        // Gives up after 100 rounds of at least 30 ms each. The call after the loop still decides
        // the result, so a condition met on the last round counts.
        for (int i = 0; i < 100 && !done(); i++) {
            Game.Frames();
            Thread.Sleep(30);
        }
        return done();
    }

    [Fact]
    public void TestToolButtonsReadAndChangeTheGame() {
        Open();
        Assert.True(Masked());
        Game.Click("解锁");
        Assert.False(Masked());
        Game.Click("锁定");
        Assert.True(Masked());

        Game.Click("导出世界数据");
        Game.Frames(2);
        Assert.True(Game.Logged("5_6_2_25_1200000102_铁矿\n12_8_2_24_1200000103_木材场\n200_150_2_30_1200000106_银矿\n"));
        Game.Click("显示仓库上限");
        Assert.True(Game.Shows("Label", "金币：1000000\n铁矿：800000\n木材：800000\n粮食：1000000\n银矿：500000\n"));
        long[] before = Res();
        Game.Click("+各种资源");
        // Only the first six resource values must grow by 10000000; any later ones must stay the
        // same.
        Assert.Equal(before.Select((n, i) => i < 6 ? n + 10000000 : n), Res());

        Game.Type(1, "100901\nfloat_1");
        Game.Click("发送");
        Assert.True(Game.Logged("Exception: 参数格式错误"));
        Assert.Contains(Game.Texts("Label"), t => t.Contains("参数格式错误"));
        Game.Click("关闭显示报错");
        Assert.DoesNotContain(Game.Texts("Label"), t => t.Contains("参数格式错误"));
        Assert.False(Game.Shows("Window", "测试工具") || Masked());
        Game.Click("测试工具");
        Game.Click("开启显示报错");
        Assert.Contains(Game.Texts("Label"), t => t.Contains("参数格式错误"));
        Game.Click("清除报错信息");
        Assert.DoesNotContain(Game.Texts("Label"), t => t.Contains("参数格式错误"));
        Assert.False(Game.Shows("Window", "测试工具") || Masked());

        Game.Click("测试工具");
        Game.Click("回到登录页");
        Assert.True(Game.Logged("登录成功: 测试玩家"));
        Assert.False(Game.Shows("Window", "测试工具") || Masked());
    }

    [Fact]
    public void TrafficTestWritesItsFileAndLeavesTheOtherListenersInPlace() {
        string file = Path.GetFullPath("C:\\VSTest\\net_result.txt");
        // Deleting first keeps a file left by an earlier run from satisfying the asserts below.
        File.Delete(file);
        Open();
        // Stopping and clearing the recorder makes getAll()[0] the request this test sends.
        TestService.Request.StopRecord();
        TestService.Request.Clear();
        Game.Click("接口工具");
        Game.Click("录制");
        Game.Click("流量测试");
        Game.Type(1, "424242\nstring_a bool_true\nlong_5 int_3\n");
        Game.Click("发送");
        Game.Click("停止测试");
        // Each typed token names its type before the underscore, so "long_5" must arrive as 5L and
        // "int_3" as an int 3.
        Assert.Equal(new object[] { "a", true, 5L, 3 }, TestService.Request.getAll()[0].paramList);
        try {
            string[] lines = File.ReadAllLines(file);
            Assert.Contains("protocol=424242,paramList=[a,True,5,3]", lines);
            Assert.Contains("424242结束", lines);
        } finally {
            File.Delete(file);
        }

        // Recording (录制) and the client's own listener still hear requests and answers.
        long exp = Exp();
        Game.Click("+经验");
        Assert.Equal(exp + 10000000, Exp());
        // Both requests must be in the recording in order, which shows recording went on after the
        // traffic test stopped.
        Assert.Equal(new[] { 424242, 100901 }, TestService.Request.getAll().Select(r => r.protocol));
        Game.Click("停止");
    }

    [Fact]
    public void WebToolsGetBattleInfoErrorsAndTheCheckFromLocalhost() {
        var output = new StringWriter();
        // The stub writes to the shared writer from another thread, so reads take the same lock.
        Func<string, bool> posted = part => { lock (output) { return output.ToString().Contains(part); } };
        var web = WebServer.WebServerStub.Start(output, 80, 8080, 5000);
        try {
            Open();
            Game.Click("发送战斗信息");
            Debug.LogWarning("战报-甲");
            // Until is needed because the post completes on a worker thread while frames are
            // stepped.
            Assert.True(Until(() => posted("POST 8080 /BattleData\n  data = 战报-甲\n")));
            Game.Click("停止发送信息");
            Debug.LogWarning("战报-乙");
            Debug.LogError("网页报错");
            Game.Click("发送错误信息");
            Assert.True(Until(() => posted("POST 5000 /toolkit/submit_error\n  error_log = 网页报错\n  error_trace = ")));
            Game.Click("导出世界数据");
            Assert.True(Until(() => posted("data = 5_6_2_25_1200000102_铁矿\n12_8_2_24")));
            // Checked after the later post has arrived, so a warning logged after sending stopped
            // was never posted.
            Assert.False(posted("战报-乙"));

            TestService.Interface.Clear();
            Game.Click("接口工具");
            Game.Click("用例编辑");
            Game.Click("批量发送");
            Assert.True(Until(() => Game.Logged("Web服务状态正常")));
        } finally {
            web.Stop();
        }
        // With the stub stopped, batch send must now report that the server is not started and
        // leave InterfaceService.isWorking false.
        Assert.False(Game.Logged("Web服务器未启动"));
        Game.Click("批量发送");
        Assert.True(Until(() => Game.Logged("Web服务器未启动")));
        Assert.False(InterfaceService.isWorking);
    }
}
