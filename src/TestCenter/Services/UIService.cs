/*
 * Holds every panel singleton in one list so panels can be shown exclusively, and manages a mask
 * object on the canvas for the black and lock screens. Panels are registered in the constructor,
 * and only listed panels are touched by JustOpen and CloseAll. Both masks share one object name
 * and one flag, which is how the stop methods find and destroy them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;
using UnityEngine.UI;

namespace TestCenter.Services
{
    public class UIService
    {
        public bool F_BlackOrLockScreen;
        public ToolBarUI ToolBar;
        public MainUI Main;
        public ResultUI Result;
        public AutoUI Auto;
        public CaseLibUI CaseLib;
        public ConfirmUI Confirm;
        public LogUI Log;
        public TestToolUI TestTool;

        private static UIService ins = new UIService();
        private List<BaseUI> UIs = new List<BaseUI>();

        private UIService(){
            ToolBar = ToolBarUI.Ins;
            UIs.Add (ToolBar);
            Main = MainUI.Ins;
            UIs.Add (Main);
            Result = ResultUI.Ins;
            UIs.Add (Result);
            Auto = AutoUI.Ins;
            UIs.Add (Auto);
            CaseLib = CaseLibUI.Ins;
            UIs.Add(CaseLib);
            Confirm = ConfirmUI.Ins;
            UIs.Add (Confirm);
            Log = LogUI.Ins;
            UIs.Add (Log);
            TestTool = TestToolUI.Ins;
            UIs.Add (TestTool);

        }

        public static UIService Ins
        {
            get { return ins; }
        }

        /// <summary>
        /// Closes every registered panel except target, which is opened; a target not in the list
        /// leaves all panels closed and itself unchanged.
        /// </summary>
        public void JustOpen(BaseUI target)
        {
            foreach (BaseUI ui in UIs) {
                if (ui != target) {
                    ui.Close();
                } else {
                    ui.Open();
                }
            }
        }

        public void CloseAll()
        {
            foreach(BaseUI ui in UIs)
            {
                ui.Close();
            }
            
        }

        /// <summary>
        /// Closes all registered panels first, then opens each argument, so exactly the given set
        /// ends open; with no arguments everything is closed.
        /// </summary>
        public void OpenUIs(params BaseUI[] targets)
        {
            CloseAll();
            foreach (BaseUI ui in targets)
            {
                ui.Open();
            }
        }

        /// <summary>
        /// Goes through StopLockScreen first so a flagged mask is removed before a new black one is
        /// added under the object named Canvas at a fixed 720 by 1280 size.
        /// </summary>
        public void BlackScreen()
        {
            StopLockScreen();
            F_BlackOrLockScreen = true;
            GameObject GO = new GameObject();
            GO.name = "BlackOrLockMask";
            Image img = GO.AddComponent<UnityEngine.UI.Image>();
            img.color = Color.black;
            GO.GetComponent<RectTransform>().sizeDelta = new Vector2(720,1280);
            GO.AddTo(UnityEngine.GameObject.Find ("Canvas"));
        }
        public void StopBlackScreen()
        {
            F_BlackOrLockScreen = false;
            GameObject.DestroyObject (UnityEngine.GameObject.Find ("BlackOrLockMask"));
        }
        /// <summary>
        /// Adds a mask with alpha zero only when no mask is flagged, so repeated calls do not stack
        /// masks.
        /// </summary>
        public void LockScreen()
        {
            if (!F_BlackOrLockScreen) {
                F_BlackOrLockScreen = true;
                GameObject GO = new GameObject();
                GO.name = "BlackOrLockMask";
                Image img = GO.AddComponent<UnityEngine.UI.Image>();
                img.color = new Color(255,255,255,0);
                GO.GetComponent<RectTransform>().sizeDelta = new Vector2(720,1280);
                GO.AddTo(UnityEngine.GameObject.Find ("Canvas"));
            }
           
        }

        /// <summary>
        /// Destroys only when the flag is set; the object is found by name, so this removes
        /// whichever of the black or lock masks exists.
        /// </summary>
        public void StopLockScreen()
        {
            if (F_BlackOrLockScreen) {
                F_BlackOrLockScreen = false;
                GameObject.DestroyObject (UnityEngine.GameObject.Find ("BlackOrLockMask"));
            }
            
        }
    }
}
