/*
 * Tests the framework pieces the game builds on: an Event's handler order and removal, the job
 * runner waiting on yielded Yieldables, and field injection. The "game" collection keeps these
 * tests from running alongside others that reset the engine. Jobs advance only when Game.Frames
 * steps frames, so each assertion sits after a counted number of frames.
 */
using System;
using System.Collections.Generic;
using Assets.Src.SG.M.MCommon;
using Assets.Src.SG.M.MPlayer;
using Assets.Src.SG.System;
using FF.Event;
using FF.IOC.Injection;
using FF.Worker;
using TestCenter.Services;
using UnityEngine;
using Xunit;

[Collection("game")]
public class FrameworkTests {
    /// <summary>
    /// Stays pending until Open calls SetDone, so the test decides exactly when a job waiting on it
    /// may resume.
    /// </summary>
    class Gate : Yieldable { public void Open() { SetDone(); } }
    /// <summary>
    /// The injection test expects the Inject(false) field to stay null when no PlayerService is
    /// registered, while Required's plain Inject field makes InjectMember throw.
    /// </summary>
    class Optional { [Inject(false)] public PlayerService player; [Inject] public FloatService floater; }
    class Required { [Inject] public PlayerService player; }

    /// <summary>
    /// Records a step before the gate, after the gate and after yielding null; the test expects the
    /// null yield to cost exactly one frame.
    /// </summary>
    static IEnumerator<Yieldable> Inner(Gate gate, List<string> steps) {
        steps.Add("start");
        yield return gate;
        steps.Add("gate");
        yield return null;
        steps.Add("null");
    }

    /// <summary>
    /// Yields the job started for Inner, so "outer" is added only after that inner job has ended.
    /// </summary>
    static IEnumerator<Yieldable> Outer(Gate gate, List<string> steps) {
        yield return JobCenter.Ins.RunJob(Inner(gate, steps));
        steps.Add("outer");
    }

    [Fact]
    public void EventRunsHandlersByPriorityOnceEachAndRemovesOnlyTheOneGiven() {
        var ev = new Event<int, string>();
        var calls = new List<string>();
        Handler<int, string> a = (n, s) => calls.Add("a"), b = (n, s) => calls.Add("b");
        Handler<int, string> c = (n, s) => calls.Add("c"), d = (n, s) => calls.Add("d");
        // Added as a@0, b@5, c@0, a@0 again, d@5; the expected b,d,a,c means higher priority runs
        // first, equal priorities keep insertion order, and the repeated a runs once.
        ev.AddHandler(a, 0);
        ev.AddHandler(b, 5);
        ev.AddHandler(c, 0);
        ev.AddHandler(a, 0);
        ev.AddHandler(d, 5);
        ev.Trigger(1, "x");
        Assert.Equal(new[] { "b", "d", "a", "c" }, calls);
        calls.Clear();
        // Only d goes; the other three keep their order.
        ev.RemoveHandler(d);
        ev.Trigger(1, "x");
        Assert.Equal(new[] { "b", "a", "c" }, calls);
    }

    [Fact]
    public void AJobWaitsForTheYieldableItYieldsAndIsDoneWhenItEnds() {
        // Clears jobs left over by earlier tests before this one starts its own.
        Engine.Reset();
        var gate = new Gate();
        var steps = new List<string>();
        // Waits on the same gate; the later Reset happens while it waits, and the final assertion
        // expects it to finish anyway once the gate opens.
        Yieldable left = Inner(gate, new List<string>()).RunAsJob();
        Game.Frames(2);
        Engine.Reset(); // the scene goes (as the next Game.Start does) while a job still waits
        Yieldable outer = Outer(gate, steps).RunAsJob();
        // Four frames with the gate shut leave Inner stopped after "start".
        Game.Frames(4);
        Assert.Equal(new[] { "start" }, steps);
        Assert.False(outer.IsDone);
        gate.Open();
        Game.Frames();
        Assert.Equal(new[] { "start", "gate" }, steps);
        Game.Frames();
        Assert.Equal(new[] { "start", "gate", "null" }, steps);
        // Inner has run its last step but its job has not yet reported done, so Outer still waits;
        // two more frames let it end and Outer resume.
        Assert.False(outer.IsDone);
        Game.Frames(2);
        Assert.Equal(new[] { "start", "gate", "null", "outer" }, steps);
        Assert.True(outer.IsDone);
        Assert.True(left.IsDone);
    }

    [Fact]
    public void InjectionFillsRegisteredFieldsLeavesOptionalOnesNullAndThrowsForMissingRequired() {
        // After Game.Start the service can float text, log in and report player info in the form
        // "EXP,<digits>|".
        Game.Start();
        var service = new BaseTestService();
        service.Float("注入");
        Assert.True(Game.Logged("注入"));
        Assert.True(service.CallProtocol(GameInfo.LOGIN, new List<object>()).Succeed);
        Assert.Matches(@"^EXP,\d+\|$", service.GetPlayerInfo());

        // A fresh Injector with only FloatService registered, so PlayerService is the missing one.
        var injector = new Injector();
        injector.Register(new FloatService());
        var optional = new Optional();
        injector.InjectMember(optional);
        Assert.NotNull(optional.floater);
        Assert.Null(optional.player);
        Assert.ThrowsAny<Exception>(() => injector.InjectMember(new Required()));
    }
}
