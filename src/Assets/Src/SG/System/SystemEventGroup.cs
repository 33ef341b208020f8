/*
 * Its single instance comes from EventHelper; handlers receive the sending ServerService and the
 * Request or Response.
 */
using FF.Event;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// 网络收发事件：每个请求发出前触发onRequest，收到回复后触发onResponse
    /// </summary>
    public class SystemEventGroup
    {
        public Event<ServerService, Request> onRequest = new Event<ServerService, Request>();

        public Event<ServerService, Response> onResponse = new Event<ServerService, Response>();
    }
}
