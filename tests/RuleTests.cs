/*
 * Checks small rules the tools rely on: moving cases up and down in TestService.Interface,
 * MsgCenter keeping only its last messages, MissionCenter's run order, TRequest cloning, and
 * parsing of SendSimpleRequest's text. Several of these are static shared state, so the tests
 * clear or detach what they add where the result would leak.
 */
using System;
using System.Collections.Generic;
using Assets.Src.SG.System;
using FF.Event;
using TestCenter.InterfaceAuto;
using TestCenter.Services;
using Xunit;

[Collection("game")]
public class RuleTests {
    [Fact]
    public void MoveUpAndDownSwapInTheMiddleAndLeaveTheEndsAlone() {
        var cases = TestService.Interface;
        cases.Clear();
        TRequest a = new TRequest(1, null), b = new TRequest(2, null), c = new TRequest(3, null);
        cases.AddRange(new List<TRequest> { a, b, c });
        // Moving the top row up or the bottom row down leaves the list unchanged.
        cases.MoveUp(0);
        cases.MoveDown(2);
        Assert.Equal(new[] { a, b, c }, cases.getAll());
        // [a,b,c] with up(1) gives [b,a,c], and down(1) then gives [b,c,a].
        cases.MoveUp(1);
        Assert.Equal(new[] { b, a, c }, cases.getAll());
        cases.MoveDown(1);
        Assert.Equal(new[] { b, c, a }, cases.getAll());
        cases.Clear();
    }

    [Fact]
    public void MessagesMissionsAndClonesKeepTheirRules() {
        // Four messages leave the last three, 消息2 to 消息4; EndsWith is used because each entry
        // carries a prefix.
        for (int i = 1; i <= 4; i++) {
            MsgCenter.AddMsg("消息" + i);
        }
        Assert.Equal(3, MsgCenter.msgList.Count);
        Assert.EndsWith("消息2", MsgCenter.msgList[0]);
        Assert.EndsWith("消息4", MsgCenter.msgList[2]);

        var order = new List<string>();
        Action<int, string> indexed = (i, s) => order.Add(s);
        // The expected p1,p2,i1,i2 means T_Missions run before Int_T_Missions, and missions added
        // during RunMission still run in the same call.
        MissionCenter<string>.AddMission(new Int_T_Mission<string>(indexed, 0, "i1"));
        MissionCenter<string>.AddMission(new T_Mission<string>(s => {
            order.Add(s);
            MissionCenter<string>.AddMission(new Int_T_Mission<string>(indexed, 0, "i2"));
            MissionCenter<string>.AddMission(new T_Mission<string>(order.Add, "p2"));
        }, "p1"));
        MissionCenter<string>.RunMission();
        Assert.Equal(new[] { "p1", "p2", "i1", "i2" }, order);

        var original = new TRequest(100101, new List<object> { 1, "a" }) { des = "登录" };
        // The clone's paramList is a separate list, so changing it leaves the original's.
        var copy = (TRequest)original.Clone();
        copy.paramList.Add(true);
        copy.paramList[0] = 2;
        Assert.Equal(new object[] { 1, "a" }, original.paramList);
        Assert.Equal(100101, copy.protocol);
        Assert.Equal("登录", copy.des);
    }

    [Fact]
    public void SimpleRequestTextBecomesATypedParamListAndABadTypeThrows() {
        Game.Start();
        var sent = new List<Request>();
        Handler<ServerService, Request> record = (s, r) => sent.Add(r);
        // The handler is removed in finally so it does not record requests in later tests.
        var onRequest = EventHelper.Ins.Get<SystemEventGroup>().onRequest;
        onRequest.AddHandler(record);
        try {
            // Text is a protocol then type_value pairs, giving int 5, "abc", true and long
            // 9000000000; float is rejected with "参数格式错误" before sending, so only one request is
            // recorded.
            TestService.Base.SendSimpleRequest("123456 int_5 string_abc bool_true long_9000000000");
            var e = Assert.Throws<Exception>(() => TestService.Base.SendSimpleRequest("123456 float_1"));
            Assert.Equal("参数格式错误", e.Message);
        } finally {
            onRequest.RemoveHandler(record);
        }
        Assert.Single(sent);
        Assert.Equal(123456, sent[0].Protocol);
        Assert.Equal(new object[] { 5, "abc", true, 9000000000L }, sent[0].ParamList);
    }
}
