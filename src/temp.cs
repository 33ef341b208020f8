/*
 * Drives a simulated drag on the object named ContentRoot, using three buttons that send
 * begin-drag, drag and end-drag events through the EventSystem.
 */
using FF.Event;
using UnityEngine;
using UnityEngine.EventSystems;

public class temp : MonoBehaviour
{
    private float mFactor = 1f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        // The buttons are stacked 30 pixels apart, starting near a third of the screen height; at
        // height 900 their tops are 485, 515 and 545.
        if (GUI.Button(new Rect(0, Screen.height / 3 + 30 * 7 - 25, 50, 30), "start"))
        {
            GameObject gameObject = GameObject.Find("ContentRoot");
            // Fresh event data is built on each click, with pointerDrag and pointerEnter both set
            // to the target, so handlers see it as both the dragged and the hovered object.
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.pointerDrag = gameObject;
            pointerData.pointerEnter = gameObject;
            pointerData.delta = new Vector2(0, 0);
            ExecuteEvents.Execute(gameObject, pointerData, ExecuteEvents.beginDragHandler);
        }

        if (GUI.Button(new Rect(0, Screen.height / 3 + 30 * 8 - 25, 50, 30), "run"))
        {
            GameObject gameObject = GameObject.Find("ContentRoot");
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.pointerDrag = gameObject;
            pointerData.pointerEnter = gameObject;
            // Each click sends a single drag step of 30 pixels to the right, so moving further
            // takes repeated clicks.
            pointerData.delta = new Vector2(30, 0);
            ExecuteEvents.Execute(gameObject, pointerData, ExecuteEvents.dragHandler);
        }
        if (GUI.Button(new Rect(0, Screen.height / 3 + 30 * 9 - 25, 50, 30), "stop"))
        {
            GameObject gameObject = GameObject.Find("ContentRoot");
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.pointerDrag = gameObject;
            pointerData.pointerEnter = gameObject;
            // No delta is set here, so the end event carries the default zero delta.
            ExecuteEvents.Execute(gameObject, pointerData, ExecuteEvents.endDragHandler);
        }
    }
}
