/*
 * Takes a dragged item dropped on this object as its child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可接收Drop的Grid测试,也可以挂在角色身上,计算角色身上的装备
/// </summary>
public class TestDropableGrid : MonoBehaviour, IDropHandler {
    public void OnDrop(PointerEventData eventData) {
        GameObject drag = eventData.pointerDrag;
        // Skipping an existing child leaves its parent unchanged, so TestDragableItem snaps it
        // back.
        if (drag.transform.parent != transform) {
            drag.AddTo(gameObject, true).ResetPosition(Space.Self); // 直接放到格子上,位置会偏移,这里偏移回中心
        }
    }
}
