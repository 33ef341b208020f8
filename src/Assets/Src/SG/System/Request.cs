/*
 * Fixed once built: ServerService gives each request the next sequence ID, the protocol number and
 * the parameter list passed to its Send.
 */
using System.Collections.Generic;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// 发往服务器的请求
    /// </summary>
    public class Request
    {
        public Request(int id, int protocol, IList<object> paramList)
        {
            ID = id;
            Protocol = protocol;
            ParamList = paramList;
        }

        public int ID { get; private set; }

        public int Protocol { get; private set; }

        public IList<object> ParamList { get; private set; }
    }
}
