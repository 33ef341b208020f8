using System;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// 协议数据对象的基类
    /// </summary>
    [Serializable]
    public abstract class DTO
    {
    }
}
