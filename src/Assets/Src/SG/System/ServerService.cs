/*
 * Sends one protocol call synchronously over the connection. It numbers each request, fires the
 * shared network events around the call and wraps the outcome in a ServerResult that is already
 * done.
 */
using System.Collections.Generic;
using Assets.Src.SG.Net;
using FF.Worker;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// 通过客户端的连接收发协议
    /// </summary>
    public class ServerService
    {
        public enum STATUS
        {
            SUCCEED,
            FAILED,
        }

        /// <summary>
        /// 一次请求的结果，创建时即完成
        /// </summary>
        public class ServerResult : Yieldable
        {
            public ServerResult(STATUS status, Response response)
            {
                Status = status;
                Response = response;
                // Done at construction, so JobCenter does not hold back a job that yields this
                // result.
                SetDone();
            }

            public STATUS Status { get; private set; }

            /// <summary>
            /// Succeed only means a reply arrived; Response.ResultCode must still be checked
            /// against SUCCESS.
            /// </summary>
            public bool Succeed
            {
                get { return Status == STATUS.SUCCEED; }
            }

            public Response Response { get; private set; }
        }

        private IServerConnection mConnection;
        private int mNextID = 1;

        public ServerService(IServerConnection connection)
        {
            mConnection = connection;
        }

        public ServerResult Send(int protocol, IList<object> paramList)
        {
            // IDs start at 1 and grow on every call, failed calls included.
            var request = new Request(mNextID++, protocol, paramList);
            var events = EventHelper.Ins.Get<SystemEventGroup>();
            events.onRequest.Trigger(this, request);
            var response = mConnection.Send(request);
            // With no reply, onResponse is not fired and Response stays null.
            if (response == null)
            {
                return new ServerResult(STATUS.FAILED, null);
            }
            events.onResponse.Trigger(this, response);
            return new ServerResult(STATUS.SUCCEED, response);
        }
    }
}
