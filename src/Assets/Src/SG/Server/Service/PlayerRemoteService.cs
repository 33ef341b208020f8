/*
 * Sends the GM item-change protocol through the injected ServerService. The field must be filled
 * by Injector.InjectMember before TestModify runs, and the call returns only after the connection
 * has answered.
 */
using System.Collections.Generic;
using Assets.Src.SG.System;

namespace Assets.Src.SG.Server.Service
{
    /// <summary>
    /// 玩家相关协议
    /// </summary>
    public class PlayerRemoteService
    {
        [FF.IOC.Injection.Inject]
        private ServerService mServerService;

        /// <summary>
        /// GM修改物品数量：op为1增加，为2减少；回复整个PlayerDTO
        /// </summary>
        public ServerService.ServerResult TestModify(int itemId, int op, int num)
        {
            return mServerService.Send(GameInfo.GM_MODIFY, new List<object> { itemId, op, num });
        }
    }
}
