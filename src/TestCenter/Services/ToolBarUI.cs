/*
 * Singleton toolbar panel; InitUIRect returns the still-empty field, so its default and reset rect
 * is zero-sized at the origin.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public class ToolBarUI : BaseUI
    {

        private static ToolBarUI ins = new ToolBarUI();
        
        private ToolBarUI(){
            
        }
        
        public static ToolBarUI Ins
        {
            get { return ins; }
        }

        public override Rect InitUIRect(){
            return UIRect;
        }
    }
}
