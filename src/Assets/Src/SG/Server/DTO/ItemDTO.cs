/*
 * One player-reply item; the four services pick items by kind, and only ResourcesService reads
 * max.
 */
using System;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class ItemDTO : Assets.Src.SG.System.DTO
    {
        public int itemID;
        public string name;
        /// <summary>
        /// ResourcesType或GoodsSpaceType的名字，或EQUIP、EXP等
        /// </summary>
        public string kind;
        public long number;
        public long max;
    }
}
