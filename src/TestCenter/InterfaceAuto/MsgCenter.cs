/*
 * Keeps the last three messages, each prefixed with the current time, and draws them as IMGUI
 * labels.
 */
using System;
using System.Collections.Generic;

namespace TestCenter.InterfaceAuto
{
    public class MsgCenter
    {
        public static List<string> msgList;

        public MsgCenter()
        {
        }

        public static void AddMsg(string s)
        {
            // Dropping the oldest before appending keeps the list at the three entries seeded by
            // the static constructor; after one AddMsg("a") it holds two empty strings and the
            // stamped "a".
            MsgCenter.msgList.RemoveAt(0);
            MsgCenter.msgList.Add(DateTime.Now.ToString() + "     " + s);
        }

        public static void ShowMsgs()
        {
            foreach (string msg in MsgCenter.msgList)
            {
                // GUILayout only works when called during OnGUI.
                UnityEngine.GUILayout.Label(msg);     
            }
        }

        static MsgCenter()
        {
            List<string> lst = new List<string>();
            lst.Add(string.Empty);
            lst.Add(string.Empty);
            lst.Add(string.Empty);

            MsgCenter.msgList = lst;
        }
    }
}
