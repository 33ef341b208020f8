/*
 * Sets up the test tooling on this GameObject after a delay: Start launches the Init coroutine,
 * which picks a wait time, reads a port from the command line except on Android, waits, then
 * attaches four tool components. The static restartFlag and portFromPy hold state shared across
 * instances.
 */
using UnityEngine;
using System.Collections;
using TestCenter.Utils;
using TestCenter;

namespace TestCenter
{
    public class TestManager : MonoBehaviour
    {
        /// <summary>
        /// 是否重启
        /// </summary>
        public static bool restartFlag = false;
        /// <summary>
        /// python给的端口
        /// </summary>
        public static int portFromPy;

        private IEnumerator Init()
        {
            int initTime = SGConfig.WIN_INIT_TIME;
            if (Application.platform == RuntimePlatform.Android)
            {
                initTime = SGConfig.ANDROID_INIT_TIME;
            }
            else
            {
                string[] strs = System.Environment.GetCommandLineArgs();
                if (strs.Length > 1)
                {
                    // Index 0 is the executable path. A non-numeric first argument leaves the port
                    // at 0, so the server picks a free port.
                    int.TryParse(strs[1], out portFromPy);
                }
            }

            // Checked after the platform choice, so a restart delay replaces whichever platform
            // delay was chosen.
            if (restartFlag)
            {
                initTime = SGConfig.RELOAD_INIT_TIME;
            }

            // The int delay converts implicitly to float, so waits are whole seconds.
            yield return new WaitForSeconds(initTime);
            // Added only after the wait, so these components start once the delay ends.
            gameObject.AddComponent<ShowFPS>();
            gameObject.AddComponent<InterfaceTool>();
            gameObject.AddComponent<UIAutoTool>();
            gameObject.AddComponent<TestTool>();

        }

        void Start()
        {          
            StartCoroutine(Init());
        }

        void Update()
        {
        }

        void OnGUI()
        {
        }
    }
}
