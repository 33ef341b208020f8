/*
 * A lazily created scene object that runs every registered callback once per Unity Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FF.Unity.Worker {
    /// <summary>
    /// 挂在场景对象上, 每帧调用注册的更新回调
    /// </summary>
    public class UnityUpdater : MonoBehaviour {
        static UnityUpdater ins;

        public static UnityUpdater Ins {
            get {
                // Unity's null check is also true for a destroyed updater, so after a scene reset
                // a new one is made, without the old callbacks.
                if (!ins) {
                    ins = new GameObject("UnityUpdater").AddComponent<UnityUpdater>();
                }
                return ins;
            }
        }

        readonly List<Action> updates = new List<Action>();

        public void AddOnUpdate(Action update) {
            // Duplicates are allowed; RemoveOnUpdate drops one occurrence.
            updates.Add(update);
        }

        public void RemoveOnUpdate(Action update) {
            updates.Remove(update);
        }

        void Update() {
            // Runs over a copy, and a throwing callback is logged without stopping the rest.
            foreach (Action update in updates.ToArray()) {
                try {
                    update();
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }
    }
}
