/*
 * Singleton test-tool panel whose default rect is the whole screen, so ResetUIRect and
 * SetFullScreen give the same size while the screen size is unchanged.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class TestToolUI : BaseUI
    {

        private static TestToolUI ins = new TestToolUI();

        private TestToolUI(){
            
        }
        
        public static TestToolUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,0,Screen.width,Screen.height);
            return UIRect;
        }
    }
}
