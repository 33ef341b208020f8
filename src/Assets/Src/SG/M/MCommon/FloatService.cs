/*
 * Float only writes the message to the Unity log, with a prefix.
 */
using UnityEngine;

namespace Assets.Src.SG.M.MCommon
{
    /// <summary>
    /// 飘字提示
    /// </summary>
    public class FloatService
    {
        public void Float(string msg)
        {
            Debug.Log("飘字: " + msg);
        }
    }
}
