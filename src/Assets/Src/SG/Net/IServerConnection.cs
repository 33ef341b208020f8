/*
 * ServerService calls Send once per request and treats a null Response as a failure.
 */
using Assets.Src.SG.System;

namespace Assets.Src.SG.Net
{
    /// <summary>
    /// 客户端到服务器的连接：发出请求，得到回复
    /// </summary>
    public interface IServerConnection
    {
        Response Send(Request request);
    }
}
