/*
 * Measures frames per second over intervals of about updateInterval seconds and draws the result
 * as a label, red below the threshold.
 */
using UnityEngine;

namespace TestCenter.Utils
{
    public class ShowFPS : MonoBehaviour
    {
        float lastInterval;
        int frames = 0;
        public float updateInterval = 0.5f;
        /// <summary>
        /// Static, so every instance writes to and reads from one shared value.
        /// </summary>
        public static float fps;
        private int warnFPS = 40;
        public GUIStyle FPSStyle = new GUIStyle();

        void Start()
        {
            lastInterval = Time.realtimeSinceStartup;
            frames = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                FPSStyle.fontSize = 40;
            }
        }

        void OnGUI()
        {
            if (ShowFPS.fps < warnFPS)
            {
                FPSStyle.normal.textColor = Color.red;
            }
            else
            {
                FPSStyle.normal.textColor = Color.white;
            }
            GUI.Label(new Rect(5, Screen.height / 2 - 80, 80, 50), "FPS:" + ShowFPS.fps.ToString("f2"), FPSStyle);
        }

        void Update()
        {
            ++frames;
            // Uses real time, which Time.timeScale does not affect; for example, 30 frames over
            // 0.52 s gives 57.69.
            if (Time.realtimeSinceStartup > lastInterval + updateInterval)
            {
                ShowFPS.fps = frames / ((Time.realtimeSinceStartup - lastInterval));
                frames = 0;
                lastInterval = Time.realtimeSinceStartup;
            }
        }
    }
}
