namespace FF.Worker {
    /// <summary>
    /// 可等待对象: 任务 yield 它后, 直到 IsDone 才继续
    /// </summary>
    public class Yieldable {
        bool mDone;

        public virtual bool IsDone {
            get { return mDone; }
        }

        protected internal void SetDone() {
            mDone = true;
        }
    }
}
