/*
 * Keeps handlers sorted by priority and calls them in that order when an Event is triggered, in
 * one- and two-argument forms.
 */
using System.Collections.Generic;

namespace FF.Event {
    public delegate void Handler<T>(T a);

    public delegate void Handler<T1, T2>(T1 a, T2 b);

    /// <summary>
    /// 事件的处理者列表: 优先级高的先执行, 同优先级按添加顺序; 同一个处理者只添加一次
    /// </summary>
    public class HandlerList<H> where H : class {
        class Entry {
            public H handler;
            public int priority;
            public bool once;
        }

        readonly List<Entry> entries = new List<Entry>();

        public void AddHandler(H handler, int priority = 0, bool once = false) {
            // Duplicates are found with Equals, so a delegate to the same method and target is
            // added only once and keeps its first priority.
            if (entries.Exists(e => e.handler.Equals(handler))) {
                return;
            }
            // A new handler goes before the first lower priority: with [5,0,0], adding 3 gives
            // [5,3,0,0], and another 0 goes last.
            int index = entries.FindIndex(e => e.priority < priority);
            entries.Insert(index < 0 ? entries.Count : index, new Entry { handler = handler, priority = priority, once = once });
        }

        public void RemoveHandler(H handler) {
            entries.RemoveAll(e => e.handler.Equals(handler));
        }

        protected void Each(System.Action<H> call) {
            // Iterates a copy, so handlers may add or remove handlers mid-trigger; such changes
            // take effect from the next trigger.
            foreach (Entry e in entries.ToArray()) {
                // A once-entry leaves the list before it runs, so it is gone even if its handler
                // throws.
                if (e.once) {
                    entries.Remove(e);
                }
                call(e.handler);
            }
        }
    }

    public class Event<T> : HandlerList<Handler<T>> {
        public void Trigger(T a) {
            Each(h => h(a));
        }
    }

    public class Event<T1, T2> : HandlerList<Handler<T1, T2>> {
        public void Trigger(T1 a, T2 b) {
            Each(h => h(a, b));
        }
    }
}
