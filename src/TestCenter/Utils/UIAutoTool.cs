/*
 * Hosts the UI automation service. Start initializes the test services and starts the automation
 * server when SGConfig.AUTO_START_TEST_SERVER is set. Each OnGUI call processes pending RPC
 * requests and starts a highlight coroutine when one is pending. It also draws a button that
 * starts the server or, once the server is running, shows its port.
 */
using UnityEngine;
using TestCenter;
using TestCenter.Services;

namespace TestCenter.Utils
{
    /// <summary>
    ///  UI自动化测试的相关操作
    /// </summary>
    public class UIAutoTool : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            //...UI自动化使用的数据需要初始化
            BaseTestService.InitService();
            // InitService is called before the optional auto-start, so in Start the server never
            // starts ahead of it.
            if (SGConfig.AUTO_START_TEST_SERVER)
            {
                UniytUIAutoService.Ins.StartAutoServer();
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnGUI()
        {
            TestService.UIAuto.RunRPCRequest();
            if (TestService.UIAuto.HasHighlightObj())
            {
                // OnGUI can run several times per frame, and a new coroutine starts on every call
                // while HasHighlightObj stays true.
                StartCoroutine(TestService.UIAuto._Highlight(3));
            }
            //...UI自动化开关按钮相关
            if (!UniytUIAutoService.Ins.IsRunning())
            {
                if (GUI.Button(new Rect(0, Screen.height / 2 + 100 * SGTestGUIStyle.scale, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "启动服务", SGTestGUIStyle.button))
                {
                    UniytUIAutoService.Ins.StartAutoServer();
                }
            }
            else
            {
                // The body is empty, so while the server runs this button only displays the port.
                if (GUI.Button(new Rect(0, Screen.height / 2 + 100 * SGTestGUIStyle.scale, 80 * SGTestGUIStyle.scale, 30 * SGTestGUIStyle.scale), "Port:" + TestService.UIAuto.testPort.ToString(), SGTestGUIStyle.button)) { }
            }
        }
    }
}
