/*
 * Caches the place list from the latest server reply in one shared PlaceService, reached through
 * PlaceServiceFactory.Ins. Load always replaces the whole list. GetPlace looks up a place by grid
 * position.
 */
using System.Collections.Generic;
using Assets.Src.SG.Server.DTO;

namespace Hotfix_Lib.SG.M.MBattleField
{
    /// <summary>
    /// 客户端最近一次从服务器得到的地块
    /// </summary>
    public class PlaceService
    {
        private List<PlaceDTO> mPlaces = new List<PlaceDTO>();

        /// <summary>
        /// 换成服务器回复的地块；为空时清空
        /// </summary>
        public void Load(PlaceListDTO dto)
        {
            mPlaces.Clear();
            if (dto != null && dto.places != null)
            {
                // AddRange copies the elements into mPlaces, so adding to or removing from
                // dto.places later does not change the cache.
                mPlaces.AddRange(dto.places);
            }
        }

        /// <summary>
        /// 该位置的地块，没有时返回null
        /// </summary>
        public PlaceDTO GetPlace(POSDTO pos)
        {
            // This is a linear search in which pos.x is compared with col and pos.y with row. If
            // several places share a cell, the first loaded one wins.
            return mPlaces.Find(p => p.col == pos.x && p.row == pos.y);
        }
    }

    public class PlaceServiceFactory
    {
        private static PlaceServiceFactory ins = new PlaceServiceFactory();

        public static PlaceServiceFactory Ins
        {
            get { return ins; }
        }

        public PlaceService placeService = new PlaceService();
    }
}
