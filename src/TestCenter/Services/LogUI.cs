/*
 * Singleton log panel over the bottom third of the screen, placed at two thirds of its height with
 * integer division.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class LogUI : BaseUI
    {

        private static LogUI ins = new LogUI();

        private LogUI(){
            
        }
        
        public static LogUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,Screen.height * 2 / 3,Screen.width,Screen.height / 3);
            return UIRect;
        }
    }
}
