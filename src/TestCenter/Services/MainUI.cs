/*
 * Singleton main panel over the top two thirds of the screen, the same default rect AutoUI
 * computes.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class MainUI : BaseUI
    {

        private static MainUI ins = new MainUI();

        private MainUI(){
            
        }
        
        public static MainUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,0,Screen.width,Screen.height * 2 / 3);
            return UIRect;
        }
    }
}
