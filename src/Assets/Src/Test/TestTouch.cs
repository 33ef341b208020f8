/*
 * While the left mouse button is held and the pointer is not over any UI element, logs the current
 * touch count every frame, as a way to check how many touches Unity reports.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Src.Test
{
    /// <summary>
    /// 测试Touch的数量
    /// </summary>
    class TestTouch : MonoBehaviour
    {
        public Canvas canvas;

        public void Start()
        {

        }

        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
            }

            if (Input.GetMouseButtonUp(0))
            {
            }

            if (Input.GetMouseButton(0))
            {
                if (!EventSystem.current.IsPointerOverGameObject()) // 鼠标不在UI上才触发.
                {
                    Debug.Log(string.Empty + Input.touchCount);
                }
            }

            if (Input.touchCount == 1)
            {
            }
        }
    }
}
