/*
 * Singleton confirm panel centred horizontally: on a 1000-wide screen, 1000 / 8 = 125 gives x 125
 * and width 750; it also carries a file name and a fixed default target path.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class ConfirmUI : BaseUI
    {

        private static ConfirmUI ins = new ConfirmUI();

        public string fileName = string.Empty;
        public string newFile = @"C:\VSTest\newFile.dat";
        
        private ConfirmUI(){
            
        }
        
        public static ConfirmUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(Screen.width / 8,Screen.height / 3,Screen.width / 8 * 6,Screen.height / 4);
            return UIRect;
        }
    }
}
