/*
 * Pairs an action with a target so that Run calls the action on that target later, as queued by
 * MissionCenter<T>.
 */
using System;

namespace TestCenter.InterfaceAuto
{
    public class T_Mission<T>
    {
        public System.Action<T> action;
        public T target;

        public T_Mission(Action<T> action,T target)
        {
            this.action = action;
            this.target = target;
        }

        public void Run()
        {
            this.action(this.target);
        }

    }
}
