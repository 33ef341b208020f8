/*
 * Lets a UI item be dragged and snaps it back to where it started unless a drop handler gave it a
 * new parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 可拖拽的Item测试
/// </summary>
public class TestDragableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    Transform mStartParent;
    Vector3 mStartPosition;
    float mFactor = 1;

    public void OnBeginDrag(PointerEventData eventData) {
        // Turning off raycast blocking lets the pointer hit the drop target under the item, so
        // that target receives the drop.
        GetComponent<CanvasGroup>().blocksRaycasts = false;

        mStartParent = transform.parent;
        mStartPosition = transform.position;

        // 处理屏幕适配后UI元素大小变化的问题. 不然拖拽的时候会造成drop对象不对,或者主动寻最近目标之类的,情况会糟糕
        CanvasScaler canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        if (canvasScaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize) {
            // Converts screen pixels into canvas units: reference width 720 on a 1440-pixel-wide
            // screen gives 0.5.
            mFactor = canvasScaler.referenceResolution.x / Screen.width;
        }
    }

    public void OnDrag(PointerEventData eventData) {
        transform.localPosition += (Vector3)eventData.delta * mFactor;
    }

    public void OnEndDrag(PointerEventData eventData) {
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // An unchanged parent means no drop handler took the item.
        if (transform.parent == mStartParent) {
            transform.position = mStartPosition;
        }
        mStartParent = null;
    }
}
