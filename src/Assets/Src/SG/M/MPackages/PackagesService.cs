/*
 * Keeps the bag contents from the latest PlayerDTO and hands out the stacks of one page at a time.
 */
using System;
using System.Collections.Generic;
using Assets.Src.SG.M.MPackages.Domain;
using Assets.Src.SG.Server.DTO;

namespace Assets.Src.SG.M.MPackages
{
    /// <summary>
    /// 背包物品，来自服务器回复的PlayerDTO中kind为背包页名、数量大于0的物品
    /// </summary>
    public class PackagesService
    {
        private List<Goods> mGoods = new List<Goods>();

        /// <summary>
        /// 用PlayerDTO重新加载；为空时清空
        /// </summary>
        public void Load(PlayerDTO dto)
        {
            mGoods.Clear();
            if (dto == null || dto.items == null)
            {
                return;
            }
            foreach (var item in dto.items)
            {
                // Kinds are matched to GoodsSpaceType names case-sensitively; a null kind is
                // skipped first, because Enum.IsDefined throws on null.
                if (item.kind == null || !Enum.IsDefined(typeof(GoodsSpaceType), item.kind) || item.number <= 0)
                {
                    continue;
                }
                var goods = new Goods();
                goods.Name = item.name;
                goods.ItemID = item.itemID;
                // Counts above the int range are clamped: a number of 3000000000 becomes
                // 2147483647.
                goods.Number = (int)Math.Min(item.number, int.MaxValue);
                goods.Space = (GoodsSpaceType)Enum.Parse(typeof(GoodsSpaceType), item.kind);
                mGoods.Add(goods);
            }
        }

        /// <summary>
        /// 每次返回新的列表
        /// </summary>
        public List<Goods> GetGoodsList(GoodsSpaceType space)
        {
            // Stacks come back in the order of dto.items.
            return mGoods.FindAll(g => g.Space == space);
        }
    }
}
