/*
 * Static entry point that exposes each service singleton through a property, so callers write
 * TestService.Log or TestService.UI instead of the Ins members, plus thin wrappers around Unity's
 * warning and error logs.
 */
using UnityEngine;
using System.Net.Sockets;
using Assets.Src.SG;
using System.Diagnostics;
    
namespace TestCenter.Services
{
    public class TestService
    {
        public TestService()
        {
        }

        public static RequestService Request
        {
            get{ return RequestService.Ins; }
        }

        public static ResponseService Response
        {
            get{ return ResponseService.Ins; }
        }

        public static InterfaceService Interface
        {
            get{ return InterfaceService.Ins; }
        }

        public static BaseTestService Base
        {
            get{ return BaseTestService.Ins; }
        }

        public static CaseLibService caseLib
        {
            get{ return CaseLibService.Ins; }
        }

        public static LogService Log
        {
            get{ return LogService.Ins; }
        }

        public static UniytUIAutoService UIAuto
        {
            get{ return UniytUIAutoService.Ins; }
        }

        public static UIService UI
        {
            get{ return UIService.Ins; }
        }

        public static void LogWarning(string s){
            UnityEngine.Debug.LogWarning (s);
        }
        public static void LogError(string s){
            UnityEngine.Debug.LogError (s);
        }
        /// <summary>
        /// Logs every GameObject Resources can return, inactive ones included, each followed by a
        /// locator built by walking up through GetParent. A name is appended before each step up,
        /// and the loop stops at the object with no parent, so the root is left out: for
        /// Canvas/Panel/Button the Button locator is "_Button_Panel".
        /// </summary>
        public static void JustTest(){
            GameObject[] all = (GameObject[])Resources.FindObjectsOfTypeAll (typeof(GameObject));
            foreach (GameObject one in all) {
                string locator = string.Empty;
                UnityEngine.Debug.LogWarning (one.name);
                for(GameObject cur = one;cur.GetParent().IsNotNull();cur=cur.GetParent()){
                    locator += "_" + cur.name;
                }
                UnityEngine.Debug.LogWarning (locator);
            }
            
            
        }
    }



        
}
