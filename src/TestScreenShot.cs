/*
 * Copies the screen area under this object into a new sprite when the button is pressed, and shows
 * it in a child Image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 测试截图
/// </summary>
public class TestScreenShot : MonoBehaviour {
    private bool needScreenShot = false;

    void OnGUI() {
        if (GUI.Button(new Rect(0, 0, 100, 50), "截屏")) {
            needScreenShot = true;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        Debug.Log("-------------------");
    }

    IEnumerator Start() {
        while (true) {
            // Reading after the frame has rendered captures the finished screen; the flag set in
            // OnGUI is checked here.
            yield return new WaitForEndOfFrame();
            if (needScreenShot == true) {
                needScreenShot = false;
                RectTransform rect = gameObject.GetRectTrans();
                Vector3[] vs = new Vector3[4];
                {
                    rect.GetWorldCorners(vs);
                }
                // Corners 0 and 2 are bottom-left and top-right; their difference is the size.
                Rect backgroundRect = new Rect(vs[0].x, vs[0].y, vs[2].x - vs[0].x, vs[2].y - vs[0].y);

                var tex = new Texture2D((int)backgroundRect.width, (int)backgroundRect.height, TextureFormat.RGB24, false);
                // ReadPixels reads from the screen, so the world corners are used as screen
                // pixels; width and height are truncated for the texture.
                tex.ReadPixels(backgroundRect, 0, 0, false);
                tex.Apply();

                var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

                Image img = VisualUtils.NewUIObj<Image>("sss").AddTo(gameObject, true).GetComponent<Image>();
                img.sprite = sprite;
                img.SetNativeSize();

                // The fixed 720 by 1280 size replaces the native size set just above.
                img.gameObject.GetRectTrans().sizeDelta = new Vector2(720, 1280);
            }
        }
    }
}
