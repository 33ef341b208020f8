/*
 * Carries a reply's ID, protocol, result code and body; ServerService wraps it in a ServerResult.
 */
namespace Assets.Src.SG.System
{
    /// <summary>
    /// 服务器的回复，ResultCode为100表示成功
    /// </summary>
    public class Response
    {
        public const int SUCCESS = 100;

        public Response(int id, int protocol, int resultCode, object body)
        {
            ID = id;
            Protocol = protocol;
            ResultCode = resultCode;
            Body = body;
        }

        public int ID { get; private set; }

        public int Protocol { get; private set; }

        public int ResultCode { get; private set; }

        public object Body { get; private set; }

        /// <summary>
        /// Body不是T类型(或为空)时返回default(T)
        /// </summary>
        public T GetBody<T>()
        {
            // A null Body, or one of another type, gives default: with a PlayerDTO body,
            // GetBody<PlaceListDTO>() returns null.
            return Body is T ? (T)Body : default(T);
        }
    }
}
