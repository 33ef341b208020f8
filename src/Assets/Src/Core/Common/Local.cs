/*
 * Looks up display values by key in a fixed table behind one shared instance. A missing key comes
 * back unchanged, so Local.Ins["X"] yields "X". The result is typed object and must be cast.
 */
using System.Collections.Generic;

namespace Assets.Src.Core.Common
{
    /// <summary>
    /// 本地化字符串表；没有的键原样返回
    /// </summary>
    public class Local
    {
        private static Local ins = new Local();

        private Dictionary<string, object> mTable = new Dictionary<string, object>
        {
            { "STAGED_ACTIVITY_NAME_NOT_OPEN", "未开启" },
            { "STAGED_ACTIVITY_NAME_OPEN", "进行中" },
            { "STAGED_ACTIVITY_NAME_CLOSED", "已结束" },
        };

        public static Local Ins
        {
            get { return ins; }
        }

        public object this[string key]
        {
            get
            {
                object value;
                return mTable.TryGetValue(key, out value) ? value : key;
            }
        }
    }
}
