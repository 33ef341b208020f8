/*
 * Singleton result panel over the bottom third of the screen, the same default rect as LogUI and
 * CaseLibUI.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class ResultUI : BaseUI
    {

        private static ResultUI ins = new ResultUI();

        private ResultUI(){
            
        }
        
        public static ResultUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,Screen.height * 2 / 3,Screen.width,Screen.height / 3);
            return UIRect;
        }
    }
}
