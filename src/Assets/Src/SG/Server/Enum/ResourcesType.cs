/*
 * Member names must equal the ItemDTO.kind text, because ResourcesService parses kinds by name,
 * not by number.
 */
namespace Assets.Src.SG.Server.Enum
{
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum ResourcesType
    {
        GOLD,
        IRON,
        WOOD,
        FOOD,
        SILVER,
        SYCEE,
        BOOM,
        CONTRIBUTIONS,
        ENERGY,
        PRESTIGE,
        COLISEUM_SCORE,
    }
}
