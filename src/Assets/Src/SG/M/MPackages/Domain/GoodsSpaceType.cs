/*
 * Names must match the ItemDTO.kind text exactly, because PackagesService parses kinds by name.
 */
namespace Assets.Src.SG.M.MPackages.Domain
{
    /// <summary>
    /// 物品所在的背包页
    /// </summary>
    public enum GoodsSpaceType
    {
        PACKAGES,
        CHIP,
        MATERIAL,
    }
}
