/*
 * Pairs an action with an index and a target; Run calls the action with both, so MissionCenter<T>
 * can queue it and invoke it later.
 */
using System;

namespace TestCenter.InterfaceAuto
{
    public class Int_T_Mission<T>
    {
        public System.Action<int, T> action;
        public T target;
        public int index;

        public Int_T_Mission(Action<int, T> action, int index, T target)
        {
            this.action = action;
            this.target = target;
            this.index = index;
        }

        public void Run()
        {
            this.action(index, this.target);
        }

    }
}
