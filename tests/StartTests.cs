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
    public void AfterARestartTheReloadTimeReplacesThePlatformTime() {
        Game.Start(attachTools: false);
        Engine.Reset();
        TestManager.restartFlag = true;
        Application.platform = RuntimePlatform.Android;
        GameObject center = new GameObject("TestCenter");
        center.AddComponent<TestManager>();
        Engine.Step();
        Engine.Step(SGConfig.RELOAD_INIT_TINME + 0.1f);
        Game.Frames();
        Assert.NotNull(center.GetComponent<UIAutoTool>());
        TestManager.restartFlag = false;
    }
}
