/*
 * Base for the on-screen test panels: each keeps an open flag, a current rect and a full-screen
 * flag, and each subclass supplies its default rect through InitUIRect.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;

namespace TestCenter.Services
{
    public abstract class BaseUI
    {
        public Rect UIRect = new Rect(0,0,0,0);
        public Vector2 ScrollPosition = Vector2.zero;
        private bool F_UIShow;
        protected Rect _InitUIRect;
        private bool F_FullScreen;

        public BaseUI(){
            // Calls the subclass override from the base constructor, so the default rect uses the
            // screen size at singleton creation, and ResetUIRect restores that rect rather than a
            // recomputed one.
            _InitUIRect = InitUIRect ();
        }
        public abstract Rect InitUIRect();

        public void Open()
        {
            F_UIShow = true;
        }

        public bool isOpening()
        {
            return F_UIShow;
        }

        public bool isFullScreen()
        {
            return F_FullScreen;
        }

        public void Close()
        {
            F_UIShow = false;
        }

        public void SetFullScreen()
        {
            UIRect = new Rect(0,0,Screen.width,Screen.height);
            F_FullScreen = true;
        }

        public void ResetUIRect(){
            UIRect = _InitUIRect;
            F_FullScreen = false;
        }
    }
}
