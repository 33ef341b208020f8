/*
 * GetName on OPEN gives OPEN, so the label key is STAGED_ACTIVITY_NAME_OPEN.
 */
namespace Assets.Src.SG.Server.Enum
{
    /// <summary>
    /// 活动状态，名称见Local中的STAGED_ACTIVITY_NAME_状态名
    /// </summary>
    public enum ActivityState
    {
        NOT_OPEN,
        OPEN,
        CLOSED,
    }
}
