// Stand-in for the game's server (in-process): answers the client's requests from a JSON data file, no network.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Src.SG.Net;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.System;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// 服务器替身：登录、GM修改物品、获取地块；其他协议回复非100的结果码
    /// </summary>
    public class GameServerStub : IServerConnection
    {
        public const int OK = 100;
        public const int BAD_PARAMS = 400;
        public const int UNKNOWN_PROTOCOL = 404;
        public const int UNKNOWN_ITEM = 410;
        public const int NOT_ENOUGH = 411;

        private ServerData mData;

        /// <summary>
        /// dataFile为空时用环境变量GAMESERVER_DATA，再没有就用程序旁的player.json
        /// </summary>
        public GameServerStub(string dataFile = null)
        {
            if (string.IsNullOrEmpty(dataFile))
            {
                dataFile = Environment.GetEnvironmentVariable("GAMESERVER_DATA");
            }
            if (string.IsNullOrEmpty(dataFile))
            {
                dataFile = Path.Combine(AppContext.BaseDirectory, "player.json");
            }
            mData = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(dataFile));
            mData.player = mData.player ?? new ServerPlayer();
            mData.player.items = mData.player.items ?? new List<ServerItem>();
            mData.places = mData.places ?? new List<PlaceDTO>();
        }

        public Response Send(Request request)
        {
            int code;
            object body = null;
            switch (request.Protocol)
            {
                case GameInfo.LOGIN:
                    code = OK;
                    body = PlayerBody();
                    break;
                case GameInfo.GM_MODIFY:
                    code = Modify(request.ParamList);
                    if (code == OK)
                    {
                        body = PlayerBody();
                    }
                    break;
                case GameInfo.GET_PLACES:
                    code = GetPlaces(request.ParamList, out body);
                    break;
                default:
                    code = UNKNOWN_PROTOCOL;
                    break;
            }
            return new Response(request.ID, request.Protocol, code, body);
        }

        private int Modify(IList<object> p)
        {
            long itemId, op, num;
            if (p == null || p.Count != 3 || !ToLong(p[0], out itemId) || !ToLong(p[1], out op) || !ToLong(p[2], out num)
                || (op != 1 && op != 2) || num < 0)
            {
                return BAD_PARAMS;
            }
            var item = mData.player.items.Find(i => i.id == itemId);
            if (item == null)
            {
                return UNKNOWN_ITEM;
            }
            if (op == 2 && item.count < num)
            {
                return NOT_ENOUGH;
            }
            item.count += op == 1 ? num : -num;
            return OK;
        }

        private int GetPlaces(IList<object> p, out object body)
        {
            long x, y;
            body = null;
            if (p == null || p.Count != 3 || !ToLong(p[0], out x) || !ToLong(p[1], out y) || !(p[2] is PositionListDTO))
            {
                return BAD_PARAMS;
            }
            var list = new PlaceListDTO();
            list.places = new List<PlaceDTO>();
            foreach (var place in mData.places)
            {
                list.places.Add(new PlaceDTO { col = place.col, row = place.row, placeType = place.placeType,
                    level = place.level, itemID = place.itemID, name = place.name });
            }
            body = list;
            return OK;
        }

        private PlayerDTO PlayerBody()
        {
            var dto = new PlayerDTO();
            dto.name = mData.player.name;
            dto.items = new List<ItemDTO>();
            foreach (var item in mData.player.items)
            {
                dto.items.Add(new ItemDTO { itemID = item.id, name = item.name, kind = item.kind, number = item.count, max = item.max });
                if (item.kind == "EXP")
                {
                    dto.exp = item.count;
                }
            }
            return dto;
        }

        private static bool ToLong(object o, out long value)
        {
            value = 0;
            if (o is int || o is long || o is short)
            {
                value = Convert.ToInt64(o);
                return true;
            }
            return false;
        }

        private class ServerData
        {
            public ServerPlayer player;
            public List<PlaceDTO> places;
        }

        private class ServerPlayer
        {
            public string name;
            public List<ServerItem> items;
        }

        private class ServerItem
        {
            public int id;
            public string name;
            public string kind;
            public long count;
            public long max;
        }
    }
}
