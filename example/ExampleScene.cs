/*
 * Builds the test scene in code over one server connection: a screen-sized canvas with an
 * EventSystem, the game launched on that server, then objects carrying the test components, a
 * four-frame sprite animation and an InputField. Build registers itself with Engine before
 * anything else, so a reload repeats every step below with the same server. Every UI child is made
 * through UIObject.
 */
using System.Reflection;
using Assets.Src.SG.Net;
using Assets.Src.Test;
using FF.Unity.Visula;
using TestCenter;
using TestCenter.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scene in code, as the game's scene files would.
/// </summary>
public static class ExampleScene {
    public static void Build(IServerConnection server) {
        // The game scene that SceneManager.LoadScene(0) loads again, on the same server.
        Engine.RegisterScene(() => Build(server));
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(720, 1280);
        // The canvas is sized to the screen and centred on it, and the scaler works from a
        // 720x1280 reference layout.
        canvas.GetRectTrans().sizeDelta = new Vector2(Screen.width, Screen.height);
        canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        SGGame.Launch(server);

        GameObject center = new GameObject("TestCenter");
        center.AddComponent<TestManager>();
        center.AddComponent<WeTestManager>();
        center.AddComponent<ShowError>();

        // Grid and Grid2 are both 100x100 and sit 200 units left and right of the centre;
        // ContentRoot is a child of Grid, so it starts inside the first grid.
        GameObject grid = UIObject("Grid", canvas, new Vector2(-200, 0), new Vector2(100, 100));
        grid.AddComponent<TestDropableGrid>();
        UIObject("Grid2", canvas, new Vector2(200, 0), new Vector2(100, 100)).AddComponent<TestDropableGrid>();
        GameObject content = UIObject("ContentRoot", grid, Vector2.zero, new Vector2(80, 80));
        content.AddComponent<TestDragableItem>();
        content.AddComponent<CanvasGroup>();
        new GameObject("temp").AddComponent<temp>();

        TestRotation rotation = new GameObject("Rotation").AddComponent<TestRotation>();
        // Rotation lies at the scene root, outside the canvas; A, B and C sit at local (10,0),
        // (0,10) and the origin.
        rotation.A = UIObject("A", rotation.gameObject, new Vector2(10, 0), Vector2.zero).transform;
        rotation.B = UIObject("B", rotation.gameObject, new Vector2(0, 10), Vector2.zero).transform;
        rotation.C = UIObject("C", rotation.gameObject, Vector2.zero, Vector2.zero).transform;

        UIObject("ScreenShot", canvas, new Vector2(100, 200), new Vector2(200, 100)).AddComponent<TestScreenShot>();
        new GameObject("Touch").AddComponent<TestTouch>().canvas = canvas.GetComponent<Canvas>();

        GameObject anime = UIObject("SpriteAnime", canvas, new Vector2(0, -300), new Vector2(64, 64));
        FFSpriteSheet sheet = anime.AddComponent<FFSpriteSheet>();
        Sprite[] sprites = new Sprite[4];
        // Each frame is a blank 64x64 RGBA32 texture with a bottom-left pivot; the screen command
        // later prints the Image as sprite=frame0[64x64] and so on.
        for (int i = 0; i < sprites.Length; i++) {
            sprites[i] = Sprite.Create(new Texture2D(64, 64, TextureFormat.RGBA32, false), new Rect(0, 0, 64, 64), Vector2.zero);
            sprites[i].name = "frame" + i;
        }
        // The inspector's part: the sheet's serialized sprites.
        typeof(FFSpriteSheet).GetField("sprites", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sheet, sprites);
        FFUISpriteAnime player = anime.AddComponent<FFUISpriteAnime>();
        player.SpriteSheet = sheet;
        player.AddImage(anime.AddComponent<Image>());
        player.Loop = true;
        player.AutoPlay = true;

        UIObject("InputField", canvas, new Vector2(0, 400), new Vector2(300, 40)).AddComponent<InputField>();
    }

    static GameObject UIObject(string name, GameObject parent, Vector2 localPosition, Vector2 size) {
        // The object is parented with worldPositionStays false before it is placed, so
        // localPosition is relative to the parent; it is returned so callers can chain
        // AddComponent.
        GameObject obj = new GameObject(name).AddTo(parent);
        obj.transform.localPosition = localPosition;
        obj.GetRectTrans().sizeDelta = size;
        return obj;
    }
}
