/*
 * Singleton panel whose default area is the bottom third of the screen, starting at two thirds of
 * its height, the same rect LogUI and ResultUI use.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class CaseLibUI : BaseUI
    {

        private static CaseLibUI ins = new CaseLibUI();

        private CaseLibUI(){
            
        }
        
        public static CaseLibUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            UIRect = new Rect(0,Screen.height * 2 / 3,Screen.width,Screen.height / 3);
            return UIRect;
        }
    }
}
