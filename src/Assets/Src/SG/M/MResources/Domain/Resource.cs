/*
 * Holds one resource's amount and storage cap; the type is fixed at construction and both numbers
 * start at 0.
 */
using Assets.Src.SG.Server.Enum;

namespace Assets.Src.SG.M.MResources.Domain
{
    public class Resource
    {
        public Resource(ResourcesType type)
        {
            Type = type;
        }

        public ResourcesType Type { get; private set; }

        public long Number { get; set; }

        /// <summary>
        /// 仓库上限
        /// </summary>
        public long MaxNumber { get; set; }
    }
}
