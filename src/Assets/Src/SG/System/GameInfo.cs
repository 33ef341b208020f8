/*
 * Collects the protocol numbers that requests carry, with a description for each. actionInfo is
 * keyed by the same constants, so actionInfo[request.Protocol] gives the text for a listed
 * protocol and throws KeyNotFoundException for any other.
 */
using System.Collections.Generic;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// 协议号及其描述
    /// </summary>
    public static class GameInfo
    {
        public const int LOGIN = 100101;
        public const int HEARTBEAT = 100501;
        public const int GM_MODIFY = 100901;
        public const int GET_PLACES = 110701;
        public const int SYNC_VIEW = 110703;

        public static Dictionary<int, string> actionInfo = new Dictionary<int, string>
        {
            { LOGIN, "登录" },
            { HEARTBEAT, "心跳" },
            { GM_MODIFY, "GM修改物品" },
            { GET_PLACES, "获取地块" },
            { SYNC_VIEW, "同步世界视野" },
        };
    }
}
