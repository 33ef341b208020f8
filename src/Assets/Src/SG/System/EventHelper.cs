/*
 * Hands out one lazily created instance per group type, so ServerService and its listeners share
 * the same SystemEventGroup and reach the same handlers. The first Get of a type builds it with
 * new T().
 */
using System;
using System.Collections.Generic;

namespace Assets.Src.SG.System {
    /// <summary>
    /// 事件组的容器: 每种事件组只有一个实例
    /// </summary>
    public class EventHelper {
        static readonly EventHelper ins = new EventHelper();

        public static EventHelper Ins {
            get { return ins; }
        }

        readonly Dictionary<Type, object> groups = new Dictionary<Type, object>();

        public T Get<T>() where T : new() {
            object group;
            if (!groups.TryGetValue(typeof(T), out group)) {
                group = new T();
                groups[typeof(T)] = group;
            }
            return (T)group;
        }
    }
}
