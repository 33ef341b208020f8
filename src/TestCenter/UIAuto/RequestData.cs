/*
 * RPC request filled from JSON by field name; actions reuse protocol and paramList for values such
 * as resource type, amount or file name.
 */
using UnityEngine;

namespace TestCenter.UIAuto
{
    public class RequestData
    {
        public string taskId;
        public string action;
        public string locator = string.Empty;
        public string extend = string.Empty ;
        public string text = string.Empty;
        public string protocol = string.Empty;
        public string paramList = string.Empty;
        public RequestData()
        {
        }
    }
}
