using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using TestCenter;
using TestCenter.Services;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test class shares one game collection: the program's singletons are process-wide.</summary>
[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameCollection>, IDisposable {
    public void Dispose() {
        if (UniytUIAutoService.Ins.IsRunning()) {
            UniytUIAutoService.Ins.StopAutoServer();
        }
    }
}

/// <summary>Drives the example's scene the way the example's host does.</summary>
public static class Game {
    public static readonly List<string> Logs = new List<string>();

    static Game() {
        Application.logMessageReceived += (log, trace, type) => { lock (Logs) { Logs.Add(log); } };
    }

    /// <summary>Builds the scene on a fresh server; Android unless told, so the test host's command line is not read as a port.</summary>
    public static void Start(bool attachTools = true, RuntimePlatform platform = RuntimePlatform.Android) {
        Engine.Reset();
        Application.platform = platform;
        TestManager.restartFlag = false;
        UIService.Ins.CloseAll();
        UIService.Ins.StopLockScreen();
        ExampleScene.Build(new GameServerStub());
        Engine.Step();
        if (attachTools) {
            Engine.Step(SGConfig.ANDROID_INIT_TIME);
            Engine.Step();
        }
        lock (Logs) { Logs.Clear(); }
    }

    public static void Frames(int count = 1) {
        for (int i = 0; i < count; i++) {
            Engine.Step();
        }
    }

    /// <summary>Clicks a button of the next GUI pass and runs that frame and the next.</summary>
    public static void Click(string label) {
        Assert.True(Shows("Button", label), "no button " + label);
        Engine.Click(label);
        Frames(2);
    }

    public static void Type(int field, string text) {
        Engine.Type(field, text);
        Frames(2);
    }

    public static bool Shows(string kind, string text) {
        return Engine.Screen.Any(c => c.Kind == kind && c.Text == text);
    }

    public static List<string> Texts(string kind) {
        return Engine.Screen.Where(c => c.Kind == kind).Select(c => c.Text).ToList();
    }

    public static bool Logged(string part) {
        lock (Logs) { return Logs.Any(l => l.Contains(part)); }
    }

    public static TestCenter.UIAuto.ResponseData Rpc(string json) {
        string taskId = UniytUIAutoService.Ins.AddRPCRequest(json);
        Frames(3);
        var answer = System.Threading.Tasks.Task.Run(() => UniytUIAutoService.Ins.GetRPCResponse(taskId));
        Assert.True(answer.Wait(5000), "no answer to " + json);
        return JsonUtility.FromJson<TestCenter.UIAuto.ResponseData>(answer.Result);
    }
}
