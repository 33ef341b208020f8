/*
 * Advances every running job one step per frame through UnityUpdater. A job is held while the
 * Yieldable it yielded is not done, and JobCenter unhooks itself when no jobs remain.
 */
using System;
using System.Collections.Generic;
using FF.Unity.Worker;
using UnityEngine;

namespace FF.Worker {
    /// <summary>
    /// 任务中心: 每帧推进一次所有任务; 任务 yield 的 Yieldable 未完成时, 任务等待
    /// </summary>
    public class JobCenter {
        /// <summary>
        /// A Job is itself a Yieldable and gets SetDone when its body ends, so one job can yield
        /// another and wait for it.
        /// </summary>
        class Job : Yieldable {
            public IEnumerator<Yieldable> body;
            public Yieldable waiting;
        }

        static readonly JobCenter ins = new JobCenter();

        public static JobCenter Ins {
            get { return ins; }
        }

        readonly List<Job> jobs = new List<Job>();

        public Yieldable RunJob(IEnumerator<Yieldable> body) {
            Job job = new Job { body = body };
            // 场景重置会换掉更新器: 每次都登记到当前的更新器上(先撤后加, 不重复), 等待中的任务也随之继续
            UnityUpdater.Ins.RemoveOnUpdate(Update);
            UnityUpdater.Ins.AddOnUpdate(Update);
            jobs.Add(job);
            return job;
        }

        void Update() {
            foreach (Job job in jobs.ToArray()) {
                // A job that yielded null advances on the next frame.
                if (job.waiting != null && !job.waiting.IsDone) {
                    continue;
                }
                bool more;
                try {
                    more = job.body.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    // An exception is logged and ends the job, which is still marked done.
                    more = false;
                }
                job.waiting = more ? job.body.Current : null;
                if (!more) {
                    jobs.Remove(job);
                    job.SetDone();
                }
            }
            // Unhooking when no jobs remain is why RunJob hooks in again every time.
            if (jobs.Count == 0) {
                UnityUpdater.Ins.RemoveOnUpdate(Update);
            }
        }
    }
}
