namespace Assets.Src.SG.System.Domain
{
    /// <summary>
    /// 计时触发器(测试中心只把它当作属性类型)
    /// </summary>
    public class TimeTrigger
    {
    }
}
