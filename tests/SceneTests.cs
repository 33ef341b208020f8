/*
 * Tests the example scene's scripts with the game started without attaching the test tools:
 * dragging onto grids, the run and stop buttons, a rotation, a screenshot, touch logging, sprite
 * animation, the error listener window, the black and lock masks, object-name logging, the
 * automation behaviour and an activity's state text. Near and LogCount are shared helpers for
 * position and log checks.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Src.SG.M.MStagedActivity.Domain;
using Assets.Src.SG.Server.Enum;
using FF.Unity.Visula;
using TestCenter.Services;
using UnityEngine;
using UnityEngine.UI;
using WeTest.U3DAutomation;
using Xunit;

/// <summary>The example's scene scripts (jobs 11-21) and faults 3-5 of issue 7.</summary>
[Collection("game")]
public class SceneTests {
    /// <summary>
    /// Passes when the squared distance is below 1e-4, i.e. within 0.01 units, and names both
    /// vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) {
        Assert.True((expected - actual).x * (expected - actual).x + (expected - actual).y * (expected - actual).y
            + (expected - actual).z * (expected - actual).z < 1e-4f, "expected " + expected + ", got " + actual);
    }

    static int LogCount(string text) {
        // Counts exact matches only, so a longer line containing the text does not count.
        lock (Game.Logs) { return Game.Logs.Count(l => l == text); }
    }

    [Fact]
    public void DragDropsOnAGridOrSnapsBack() {
        Game.Start(attachTools: false);
        GameObject item = GameObject.Find("ContentRoot"), grid = GameObject.Find("Grid"), grid2 = GameObject.Find("Grid2");
        Vector3 start = item.transform.position;
        // Dropped on nothing, the item returns to Grid at its start position; dropped on Grid2 it
        // becomes its child at local zero, with raycasts blocking again afterwards.
        Program.Drag(item, null);
        Assert.Same(grid.transform, item.transform.parent);
        Near(start, item.transform.position);
        Program.Drag(item, grid2);
        Assert.Same(grid2.transform, item.transform.parent);
        Near(Vector3.zero, item.transform.localPosition);
        Assert.True(item.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void TempRunMovesContentRootByTheCanvasFactorAndStopSnapsBack() {
        Game.Start(attachTools: false);
        Transform item = GameObject.Find("ContentRoot").transform;
        Vector3 start = item.localPosition;
        Game.Click("start");
        Game.Click("run");
        // Run moves 30 units scaled by 720/Screen.width, e.g. 20 units at a width of 1080; stop
        // puts it back.
        Near(start + new Vector3(30 * 720f / Screen.width, 0, 0), item.localPosition);
        Game.Click("stop");
        Near(start, item.localPosition);
    }

    [Fact]
    public void RotationCTurnsADirectionIntoBsAndFollowsA() {
        Game.Start(attachTools: false);
        TestRotation rotation = GameObject.Find("Rotation").GetComponent<TestRotation>();
        Game.Frames();
        // B should sit at C's rotation applied to A's position, and still do so one frame after A
        // moves.
        Near(rotation.B.position, rotation.C.rotation * rotation.A.position);
        rotation.A.localPosition = new Vector3(-10, 0, 0);
        Game.Frames();
        Near(rotation.B.position, rotation.C.rotation * rotation.A.position);
    }

    [Fact]
    public void ScreenShotAddsAFullScreenImageWhoseTextureHasTheRectsSize() {
        Game.Start(attachTools: false);
        GameObject shot = GameObject.Find("ScreenShot");
        Game.Click("截屏");
        Image image = shot.transform.FindChild("sss").GetComponent<Image>();
        // The image is 720 by 1280, while its texture takes the ScreenShot rect's size truncated
        // to int.
        Assert.Equal(new Vector2(720, 1280), image.gameObject.GetRectTrans().sizeDelta);
        Vector2 size = shot.GetRectTrans().sizeDelta;
        Assert.Equal((int)size.x, image.sprite.texture.width);
        Assert.Equal((int)size.y, image.sprite.texture.height);
    }

    [Fact]
    public void TouchCountIsLoggedEachFrameWhileTheMouseIsHeld() {
        Game.Start(attachTools: false);
        // Three held frames log "7" three times; released frames add none, and TouchCount returns
        // to 0 for later tests.
        Engine.TouchCount = 7;
        Engine.MouseDown = true;
        Game.Frames(3);
        Assert.Equal(3, LogCount("7"));
        Engine.MouseDown = false;
        Game.Frames(3);
        Assert.Equal(3, LogCount("7"));
        Engine.TouchCount = 0;
    }

    [Fact]
    public void SpriteAnimationChangesFramesLoopsAndCountsRounds() {
        Game.Start(attachTools: false);
        FFUISpriteAnime anime = GameObject.Find("SpriteAnime").GetComponent<FFUISpriteAnime>();
        Image image = anime.GetComponent<Image>();
        int rounds = anime.TotalRound;
        var shown = new List<string>();
        for (int i = 0; i < 40; i++) {
            Game.Frames();
            // Records each sprite name only when it changes, so the list is the sequence of frames
            // shown.
            if (shown.Count == 0 || shown[shown.Count - 1] != image.sprite.name) {
                shown.Add(image.sprite.name);
            }
        }
        int start = shown.IndexOf("frame0");
        Assert.Equal(new[] { "frame0", "frame1", "frame2", "frame0" }, shown.Skip(start).Take(4));
        // Every frame0 after the first entry is a wrap, and TotalRound must rise by the same
        // number.
        int wraps = shown.Where((name, i) => i > 0 && name == "frame0").Count();
        Assert.True(wraps >= 2);
        Assert.Equal(wraps, anime.TotalRound - rounds);

        // A finished one-shot animation plays its round again.
        anime.Loop = false;
        // Waits at most 40 frames for the one-shot to stop before Play restarts it.
        for (int i = 0; i < 40 && anime.Playing; i++) {
            Game.Frames();
        }
        Assert.False(anime.Playing);
        anime.Play();
        Game.Frames(2);
        Assert.True(anime.Playing);
    }

    [Fact]
    public void WithOneAnimationPerFrameEveryAnimationStillAdvances() {
        Game.Start(attachTools: false);
        FFUISpriteAnime first = GameObject.Find("SpriteAnime").GetComponent<FFUISpriteAnime>();
        first.FrameRate = 60; // its sprite changes on every update
        GameObject obj = new GameObject("SpriteAnime2");
        FFUISpriteAnime second = obj.AddComponent<FFUISpriteAnime>();
        second.SpriteSheet = first.SpriteSheet;
        Image image = obj.AddComponent<Image>();
        second.AddImage(image);
        second.Loop = true;
        second.Play();
        Image firstImage = first.GetComponent<Image>();
        var firstShown = new HashSet<string>();
        var secondShown = new HashSet<string>();
        // One animation updated per frame, restored to 5 in finally; both animations must still
        // show at least two sprites, with "none" standing for the second's empty sprite.
        FFUISpriteAnime.updateAnimePreFrame = 1;
        try {
            for (int i = 0; i < 30; i++) {
                Game.Frames();
                firstShown.Add(firstImage.sprite.name);
                secondShown.Add(image.sprite?.name ?? "none");
            }
        } finally {
            FFUISpriteAnime.updateAnimePreFrame = 5;
        }
        Assert.True(firstShown.Count >= 2);
        Assert.True(secondShown.Count(n => n != "none") >= 2, string.Join(",", secondShown));
    }

    [Fact]
    public void ShowErrorListsErrorsWhileListeningAndClears() {
        Game.Start(attachTools: false);
        Game.Click("显示");
        Assert.True(Game.Shows("Window", "Log监听"));
        // Cleared first so only lines from this test are listed; while listening, errors appear
        // and plain logs do not.
        Game.Click("清空记录");
        Game.Click("监听Log");
        Debug.Log("an ordinary line");
        Debug.LogError("the game failed");
        Game.Frames();
        Assert.True(Game.Shows("Label", "the game failed"));
        Assert.False(Game.Shows("Label", "an ordinary line"));
        Game.Click("清空记录");
        Assert.Empty(Game.Texts("Label"));
        // After stopping, new errors are not listed and the button reads 监听Log again; hiding
        // leaves only the 显示 button.
        Game.Click("停止监听");
        Debug.LogError("after stop");
        Game.Frames();
        Assert.Empty(Game.Texts("Label"));
        Assert.True(Game.Shows("Button", "监听Log"));
        Game.Click("隐藏");
        Assert.False(Game.Shows("Window", "Log监听"));
        Assert.True(Game.Shows("Button", "显示"));
    }

    [Fact]
    public void BlackScreenAddsAndRemovesTheMaskUnderCanvas() {
        Game.Start(attachTools: false);
        // The black mask is created under Canvas with a red of 0; one stop removes it and clears
        // F_BlackOrLockScreen.
        UIService.Ins.BlackScreen();
        GameObject mask = GameObject.Find("Canvas/BlackOrLockMask");
        Assert.NotNull(mask);
        Assert.Equal(0f, mask.GetComponent<Image>().color.r);
        UIService.Ins.StopBlackScreen();
        Assert.Null(GameObject.Find("BlackOrLockMask"));
        Assert.False(UIService.Ins.F_BlackOrLockScreen);

        // Black over a lock screen, twice: one stop clears the screen.
        UIService.Ins.LockScreen();
        UIService.Ins.BlackScreen();
        UIService.Ins.BlackScreen();
        UIService.Ins.StopBlackScreen();
        Assert.Null(GameObject.Find("BlackOrLockMask"));
    }

    [Fact]
    public void JustTestLogsEveryObjectsName() {
        Game.Start(attachTools: false);
        // Every GameObject, including those FindObjectsOfTypeAll returns outside the scene, must
        // have its name logged, plus the line "_ContentRoot_Grid".
        TestService.JustTest();
        foreach (GameObject one in (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject))) {
            Assert.True(Game.Logged(one.name), one.name);
        }
        Assert.True(Game.Logged("_ContentRoot_Grid"));
    }

    [Fact]
    public void WeTestManagerAddsTheAutomationBehaviour() {
        Game.Start(attachTools: false);
        Assert.NotNull(GameObject.Find("TestCenter").GetComponent<U3DAutomationBehaviour>());
    }

    [Fact]
    public void StagedActivityStateDescFollowsItsState() {
        // StateDesc follows State after each change: OPEN gives "进行中", CLOSED gives "已结束".
        var activity = new StagedActivity(ActivityType.RECHARGE) { State = ActivityState.OPEN };
        Assert.Equal("进行中", activity.StateDesc);
        activity.State = ActivityState.CLOSED;
        Assert.Equal("已结束", activity.StateDesc);
    }
}
