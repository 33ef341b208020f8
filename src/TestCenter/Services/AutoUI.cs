/*
 * Singleton panel whose default area is the top two thirds of the screen; with integer division a
 * 1920-pixel-high screen gives a rect 1280 high.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class AutoUI : BaseUI
    {

        private static AutoUI ins = new AutoUI();
        
        private AutoUI(){
            
        }
        
        public static AutoUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,0,Screen.width,Screen.height * 2 / 3);
            return UIRect;
        }
    }
}
