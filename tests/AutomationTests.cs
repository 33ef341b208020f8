using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Assets.Src.SG.System;
using FF.Event;
using TestCenter;
using TestCenter.InterfaceAuto;
using TestCenter.Services;
using TestCenter.UIAuto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one named collection one after another, so these tests never drive the
/// shared game at the same time.
/// </summary>
[Collection("game")]
public class AutomationTests {
    class ClickCounter : MonoBehaviour, IPointerClickHandler {
        public int clicks;
        public void OnPointerClick(PointerEventData eventData) { clicks++; }
    }

    /// <summary>Posts a RequestData JSON to the automation port, stepping frames until the answer comes.</summary>
    static ResponseData Post(string json) {
        using (HttpClient http = new HttpClient()) {
            var answer = http.PostAsync("http://127.0.0.1:" + UniytUIAutoService.Ins.testPort + "/", new StringContent(json));
            DateTime end = DateTime.Now.AddSeconds(5);
            // Frames keep being stepped while the request is pending; after five seconds the loop
            // gives up and the first assert fails with the request in its message.
            while (!answer.IsCompleted && DateTime.Now < end) {
                Game.Frames();
            }
            Assert.True(answer.IsCompleted, "no answer to " + json);
            Assert.True(answer.Result.IsSuccessStatusCode);
            return JsonUtility.FromJson<ResponseData>(answer.Result.Content.ReadAsStringAsync().Result);
        }
    }

    static ResponseData Rpc(string action, string locator = "", string extend = "", string protocol = "", string paramList = "", string text = "") {
        // The action name doubles as the taskId, so repeated calls of one action carry the same
        // id.
        return Game.Rpc(JsonUtility.ToJson(new RequestData { taskId = action, action = action, locator = locator, extend = extend, protocol = protocol, paramList = paramList, text = text }));
    }

    /// <summary>"name_id,number|..." of the package info, by item id.</summary>
    static Dictionary<string, string> Numbers(string info) {
        // Each entry is keyed by what follows the last underscore of its name, so "x_1010000001,3"
        // gives key 1010000001 with value "3"; a name without an underscore stays whole, because
        // LastIndexOf gives -1, and a repeated id makes ToDictionary throw.
        return info.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(','))
            .ToDictionary(p => p[0].Substring(p[0].LastIndexOf('_') + 1), p => p[1]);
    }

    static int Number(string info, string name) {
        // Takes the first entry that starts with the name and a comma, so "EXP,120|GOLD,5" with
        // "EXP" gives 120; when there is no such entry, First throws.
        return int.Parse(info.Split('|').First(e => e.StartsWith(name + ",")).Split(',')[1]);
    }

    [Fact]
    public void TheServerAnswersOverHttpStopsAndStartsAgainFromItsButton() {
        Game.Start();
        ResponseData fps = Post("{\"taskId\":\"f1\",\"action\":\"GetFPS\"}");
        Assert.Equal("f1", fps.taskId);
        Assert.Equal(100, fps.resultCode);
        float.Parse(fps.extraInfo, CultureInfo.InvariantCulture);
        Assert.Contains(Game.Texts("Label"), t => t.StartsWith("FPS:"));
        int port = UniytUIAutoService.Ins.testPort;
        Assert.True(Game.Shows("Button", "Port:" + port));

        UniytUIAutoService.Ins.StopAutoServer();
        // With the server stopped, nothing listens on the port, so the connection is refused.
        Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", port));
        Game.Frames();
        // Clicking this button must start the service again; the port is read afresh for the label
        // check because it may differ.
        Game.Click("启动服务");
        Assert.True(UniytUIAutoService.Ins.IsRunning());
        Assert.True(Game.Shows("Button", "Port:" + UniytUIAutoService.Ins.testPort));
        Assert.Equal(100, Post("{\"taskId\":\"f2\",\"action\":\"GetFPS\"}").resultCode);
    }

    [Fact]
    public void UiActionsFindTheirObjectByLocatorAndExtend() {
        Game.Start();
        // Centre in screen pixels, y from the top: ScreenShot sits at (460, 840) from the bottom.
        Assert.Equal("460_440", Rpc("Find", "Canvas/ScreenShot").extraInfo);
        // Extend picks an object under Rotation by index or by name: "1" gives 0_1270, and once A
        // is inactive "0" gives the same point, so only active children are counted, and A is then
        // reported missing.
        Assert.Equal("0_1270", Rpc("Find", "Rotation", "1").extraInfo);
        Assert.Equal("10_1280", Rpc("Find", "Rotation", "A").extraInfo);
        Assert.Equal("0_1280", Rpc("Find", "Rotation", "-1").extraInfo);
        GameObject.Find("Rotation/A").SetActive(false);
        Assert.Equal("0_1270", Rpc("Find", "Rotation", "0").extraInfo);
        foreach (string[] missing in new[] { new[] { "Canvas/Nope", "" }, new[] { "Rotation", "9" }, new[] { "Rotation", "Z" }, new[] { "Rotation", "A" } }) {
            Assert.Equal(ResultCode.GAMEOBJECT_NOT_FOUND, Rpc("Find", missing[0], missing[1]).resultCode);
        }
        Assert.Equal(ResultCode.GAMEOBJECT_NOT_FOUND, Rpc("Click", "Canvas/Nope").resultCode);
        Assert.Equal(ResultCode.GAMEOBJECT_NOT_FOUND, Rpc("InputText", "Canvas/Nope").resultCode);
        Assert.Equal(ResultCode.GAMEOBJECT_NOT_FOUND, Rpc("Highlight", "Canvas/Nope").resultCode);

        ClickCounter counter = GameObject.Find("Canvas/Grid").AddComponent<ClickCounter>();
        Assert.Equal(100, Rpc("Click", "Canvas/Grid").resultCode);
        Assert.Equal(1, counter.clicks);

        Assert.Equal(100, Rpc("InputText", "Canvas/InputField", text: "hello").resultCode);
        Assert.Equal("hello", GameObject.Find("Canvas/InputField").GetComponent<InputField>().text);
        // An object that exists but has no InputField gives FAIL rather than GAMEOBJECT_NOT_FOUND.
        Assert.Equal(ResultCode.FAIL, Rpc("InputText", "Canvas/Grid", text: "x").resultCode);

        Assert.Equal(100, Rpc("Highlight", "Canvas/Grid2").resultCode);
        Assert.NotNull(GameObject.Find("Canvas/Grid2/highlightMask"));
        Engine.Step(3.1f);
        Game.Frames();
        Assert.Null(GameObject.Find("Canvas/Grid2/highlightMask"));
    }

    [Fact]
    public void InterfaceCallSendsTypedParamsAndAnswersWithTheDto() {
        Game.Start();
        List<Request> sent = new List<Request>();
        Handler<ServerService, Request> record = (ss, req) => sent.Add(req);
        // The handler records every Request sent through onRequest and is removed in finally, so
        // later tests never see it even when an assert fails.
        EventHelper.Ins.Get<SystemEventGroup>().onRequest.AddHandler(record, 0);
        try {
            int exp = Number(Rpc("GetPlayerInfo").extraInfo, "EXP");
            // Each parameter is written as type_value and the parameters are joined by '#'; the
            // last int is the amount, so EXP must rise by exactly 5.
            ResponseData modify = Rpc("InterfaceCall", protocol: "100901", paramList: "int_1060000000#int_1#int_5");
            Assert.Equal(100, modify.resultCode);
            Assert.Equal("Assets.Src.SG.Server.DTO.PlayerDTO", modify.dtoType);
            Assert.Contains("\"exp\":" + (exp + 5), modify.dtoData);
            Assert.Equal(exp + 5, Number(Rpc("GetPlayerInfo").extraInfo, "EXP"));

            // A dto_ parameter is JSON followed by _ and a DTO type name; the recorded third
            // parameter must be an object of that type, not a string.
            ResponseData places = Rpc("InterfaceCall", protocol: "110701", paramList: "int_400#int_400#dto_{\"values\":[]}_PositionListDTO");
            Assert.Equal(100, places.resultCode);
            Assert.Equal("Assets.Src.SG.Server.DTO.PlaceListDTO", places.dtoType);
            Assert.Contains("主城", places.dtoData);
            Assert.Equal("PositionListDTO", sent.Last().ParamList[2].GetType().Name);

            // Only the first underscore splits type from value, so string_a_b gives "a_b", and the
            // long value lies past the int range; the request is still sent before the unknown
            // protocol fails.
            ResponseData unknown = Rpc("InterfaceCall", protocol: "123456", paramList: "int_7#string_a_b#bool_true#long_5000000000");
            Assert.Equal(ResultCode.FAIL, unknown.resultCode);
            Assert.Matches("result code is -?\\d+", unknown.msg);
            Assert.Equal(new object[] { 7, "a_b", true, 5000000000L }, sent.Last().ParamList);
        } finally {
            EventHelper.Ins.Get<SystemEventGroup>().onRequest.RemoveHandler(record);
        }
    }

    [Fact]
    public async System.Threading.Tasks.Task FailingRequestsAreAnsweredAndAnotherTasksAnswerIsPassedOver() {
        Game.Start();
        // An answer for another task is queued first, so the waiting GetRPCResponse meets it, logs
        // the mismatch and must still return the answer for "bad".
        UniytUIAutoService.Ins.AddRPCResponse(new RequestData { taskId = "stale" }, ResultCode.SUCCESS);
        string taskId = UniytUIAutoService.Ins.AddRPCRequest(JsonUtility.ToJson(new RequestData { taskId = "bad", action = "InterfaceCall", protocol = "100901", paramList = "float_1" }));
        var answer = System.Threading.Tasks.Task.Run(() => UniytUIAutoService.Ins.GetRPCResponse(taskId));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => Game.Logged("taskID 不一致"), 5000));
        // A few frames let the bad request be handled; its float_ parameter makes it fail with the
        // message checked below.
        Game.Frames(3);
        ResponseData bad = JsonUtility.FromJson<ResponseData>(await answer.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.Equal("bad", bad.taskId);
        Assert.Equal(ResultCode.FAIL, bad.resultCode);
        Assert.Equal("参数格式错误", bad.msg);
        Assert.Equal(ResultCode.FAIL, Rpc("AddRess").resultCode);
    }

    [Fact]
    public void GameActionsChangeThePlayerAndTheInfoFollows() {
        Game.Start();
        int gold = Number(Rpc("GetResInfo").extraInfo, "GOLD");
        // Resource 1104000002 is the one counted as GOLD: adding 1000 and then removing 300 leaves
        // it 700 above where it started.
        Assert.Equal(100, Rpc("AddRes", protocol: "1104000002", paramList: "1000").resultCode);
        Assert.Equal(gold + 1000, Number(Rpc("GetResInfo").extraInfo, "GOLD"));
        Assert.Equal(100, Rpc("DelRes", protocol: "1104000002", paramList: "300").resultCode);
        Assert.Equal(gold + 700, Number(Rpc("GetResInfo").extraInfo, "GOLD"));

        var before = Numbers(Rpc("GetPackageInfo").extraInfo);
        Assert.Equal(100, Rpc("ClearPackage").resultCode);
        var after = Numbers(Rpc("GetPackageInfo").extraInfo);
        foreach (string id in new[] { "1010000001", "1010000002", "1010000003" }) {
            Assert.NotEqual("0", before[id]);
            Assert.False(after.ContainsKey(id), id + " left in the package");
        }
        foreach (string id in new[] { "1020000001", "1030000001", "1070000001", "1070000002" }) {
            Assert.Equal(before[id], after[id]);
        }

        string dir = Path.Combine(Path.GetTempPath(), "autotests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try {
            string caseFile = Path.Combine(dir, "case.dat");
            InterfaceService.Ins.Clear();
            // One request with amount 2 is saved; running the file with extend "3" must raise EXP
            // by 6, that is three runs of 2, once five frames have passed.
            InterfaceService.Ins.Add(new TRequest(100901, new List<object> { 1060000000, 1, 2 }));
            CaseLibService.Ins.SaveRequestsToFile(caseFile);
            InterfaceService.Ins.Clear();
            int exp = Number(Rpc("GetPlayerInfo").extraInfo, "EXP");
            Assert.Equal(100, Rpc("RunRequestFile", "3", paramList: caseFile).resultCode);
            Game.Frames(5);
            Assert.Equal(exp + 6, Number(Rpc("GetPlayerInfo").extraInfo, "EXP"));
            Assert.Equal(ResultCode.FAIL, Rpc("RunRequestFile", "1", paramList: Path.Combine(dir, "none.dat")).resultCode);

            string shot = Path.Combine(dir, "shot.png");
            Assert.Equal(100, Rpc("Screenshot", paramList: shot).resultCode);
            Assert.True(File.Exists(shot));
        } finally {
            Directory.Delete(dir, true);
        }

    }
}
