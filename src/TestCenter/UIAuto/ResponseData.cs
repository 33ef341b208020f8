/*
 * Reply to one RPC request, matched to it by taskId and returned as JSON by GetRPCResponse.
 */
using UnityEngine;

namespace TestCenter.UIAuto
{
    public class ResponseData
    {
        public string taskId;
        public int resultCode;
        public string msg;
        public string extraInfo;
        public string dtoData;
        public string dtoType;
        public ResponseData(string taskId,int resultCode,string msg = "",string extraInfo = "",string dtoData = "",string dtoType = ""){
            this.taskId = taskId;
            this.resultCode = resultCode;
            this.extraInfo = extraInfo;
            this.msg = msg;
            this.dtoData = dtoData;
            this.dtoType = dtoType;
        }
        /// <summary>
        /// Short text form, e.g. 100,Finish Click,,7 for code, msg, empty extraInfo and taskId;
        /// dtoData and dtoType are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}",resultCode.ToString(),msg,extraInfo,taskId);
        }
    }
}
