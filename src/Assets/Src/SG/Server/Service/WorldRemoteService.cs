/*
 * Sends the place query through the injected ServerService, which Injector.InjectMember must fill
 * first. The x, y pair and the position list go out as three parameters, in that order.
 */
using System.Collections.Generic;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.System;

namespace Assets.Src.SG.Server.Service
{
    /// <summary>
    /// 世界地图相关协议
    /// </summary>
    public class WorldRemoteService
    {
        [FF.IOC.Injection.Inject]
        private ServerService mServerService;

        /// <summary>
        /// 获取地块；回复PlaceListDTO
        /// </summary>
        public ServerService.ServerResult GetPlaces(int x, int y, PositionListDTO positions)
        {
            return mServerService.Send(GameInfo.GET_PLACES, new List<object> { x, y, positions });
        }
    }
}
