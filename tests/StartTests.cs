/*
 * Checks TestManager's startup timing: the tools appear on TestCenter only after the platform's
 * init time, and after an RPC restart only after the reload time. Engine.Step advances time and
 * the following Game.Frames runs the update that attaches them.
 */
using TestCenter;
using TestCenter.Utils;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartTests {
    [Fact]
    public void TestManagerAttachesItsToolsAfterTheInitTime() {
        Game.Start(attachTools: false);
        GameObject center = GameObject.Find("TestCenter");
        // One second short of the init time nothing is attached; another 1.1 seconds crosses it.
        Engine.Step(SGConfig.ANDROID_INIT_TIME - 1);
        Assert.Null(center.GetComponent<ShowFPS>());
        Engine.Step(1.1f);
        Game.Frames();
        Assert.NotNull(center.GetComponent<ShowFPS>());
        Assert.NotNull(center.GetComponent<InterfaceTool>());
        Assert.NotNull(center.GetComponent<UIAutoTool>());
        Assert.NotNull(center.GetComponent<TestTool>());
        Assert.True(Game.Shows("Button", "测试工具"));
    }

    [Fact]
    public void AFirstArgumentThatIsNoPortLeavesThePortToTheServer() {
        // The test host's first argument is a flag, as an engine's can be.
        Assert.False(int.TryParse(System.Environment.GetCommandLineArgs()[1], out _));
        // With a first argument that is not a number, portFromPy stays 0 once the Windows tools
        // are attached.
        Game.Start(attachTools: false, platform: RuntimePlatform.WindowsPlayer);
        Engine.Step(SGConfig.WIN_INIT_TIME + 0.1f);
        Game.Frames();
        Assert.NotNull(GameObject.Find("TestCenter").GetComponent<UIAutoTool>());
        Assert.Equal(0, TestManager.portFromPy);
    }

    [Fact]
    public void TheRpcRestartReloadsTheSceneAndTheToolsComeBackAfterTheReloadTime() {
        Game.Start();
        // AddRes answers 100; the resource info taken now must match the one read after the
        // restart.
        Assert.Equal(100, Game.Rpc("{\"taskId\":\"1\",\"action\":\"AddRes\",\"protocol\":\"1104000002\",\"paramList\":\"77\"}").resultCode);
        string resources = Game.Rpc("{\"taskId\":\"2\",\"action\":\"GetResInfo\"}").extraInfo;
        Assert.Equal("Finish Restart", Game.Rpc("{\"taskId\":\"3\",\"action\":\"Restart\"}").msg);
        Assert.True(Game.Logged("返回登录页") && Game.Logged("登录成功"));
        GameObject center = GameObject.Find("TestCenter");
        // The restart removes the tools, and they stay away until RELOAD_INIT_TIME has passed.
        Assert.Null(center.GetComponent<UIAutoTool>());
        Assert.False(Game.Shows("Button", "测试工具"));
        Engine.Step(SGConfig.RELOAD_INIT_TIME - 1);
        Assert.Null(center.GetComponent<UIAutoTool>());
        Engine.Step(1.1f);
        Game.Frames();
        Assert.True(Game.Shows("Button", "测试工具"));
        Assert.Equal(resources, Game.Rpc("{\"taskId\":\"4\",\"action\":\"GetResInfo\"}").extraInfo);
        // Clears the static restartFlag so the next Game.Start does not begin with it set.
        TestManager.restartFlag = false;
    }
}
