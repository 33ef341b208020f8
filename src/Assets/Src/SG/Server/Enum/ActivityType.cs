/*
 * Two enum values distinguish the staged activity kinds.
 */
namespace Assets.Src.SG.Server.Enum
{
    /// <summary>
    /// 阶段活动类型
    /// </summary>
    public enum ActivityType
    {
        /// <summary>
        /// As the first member it is zero, the enum's default value.
        /// </summary>
        RECHARGE,
        CONSUME,
    }
}
