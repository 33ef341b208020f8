/*
 * Indexes the resource items of the latest PlayerDTO by ResourcesType and answers lookups with a
 * zeroed Resource when a type is absent.
 */
using System;
using System.Collections.Generic;
using Assets.Src.SG.M.MResources.Domain;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.Server.Enum;

namespace Assets.Src.SG.M.MResources
{
    /// <summary>
    /// 玩家资源，来自服务器回复的PlayerDTO中kind为资源类型名的物品
    /// </summary>
    public class ResourcesService
    {
        private Dictionary<ResourcesType, Resource> mResources = new Dictionary<ResourcesType, Resource>();

        /// <summary>
        /// 用PlayerDTO重新加载；为空时清空
        /// </summary>
        public void Load(PlayerDTO dto)
        {
            mResources.Clear();
            if (dto == null || dto.items == null)
            {
                return;
            }
            foreach (var item in dto.items)
            {
                // Only kinds spelled exactly like a ResourcesType name are kept; unlike bag goods,
                // zero and negative numbers are stored as they are.
                if (item.kind == null || !Enum.IsDefined(typeof(ResourcesType), item.kind))
                {
                    continue;
                }
                var type = (ResourcesType)Enum.Parse(typeof(ResourcesType), item.kind);
                var res = new Resource(type);
                res.Number = item.number;
                res.MaxNumber = item.max;
                // A repeated kind replaces the earlier entry, so the last item of that kind wins.
                mResources[type] = res;
            }
        }

        /// <summary>
        /// 没有该资源时返回数量和上限都为0的资源
        /// </summary>
        public Resource GetResource(ResourcesType t)
        {
            Resource res;
            // The fallback is not stored, so changes to it are lost; with no GOLD item,
            // GetResourceNum(GOLD) returns 0.
            return mResources.TryGetValue(t, out res) ? res : new Resource(t);
        }

        public long GetResourceNum(ResourcesType t)
        {
            return GetResource(t).Number;
        }
    }
}
