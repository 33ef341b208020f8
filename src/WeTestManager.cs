using UnityEngine;
using WeTest.U3DAutomation;

public class WeTestManager : MonoBehaviour
{
    Application.LogCallback logCall;
    // Use this for initialization
    void Start()
    {
        // Adds the WeTest automation behaviour to this object at startup so the framework can
        // drive the game.
        this.gameObject.AddComponent<U3DAutomationBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
