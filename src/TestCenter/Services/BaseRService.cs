/*
 * Base for services that keep an ordered list of records of type T and a recording flag that
 * starts false; subclasses supply StartRecord and StopRecord, and the rest edits or reorders the
 * list.
 */
using System.Collections.Generic;

namespace TestCenter.Services
{
    public abstract class BaseRService<T> 
    {
        //控制是否记录标志
        protected bool F_Record;

        //records表，记录所有的请求
        private List<T> RList;

        //构造函数
        public BaseRService()
        {
            RList = new List<T>();
            //默认不记录
            F_Record = false;
        }

        //准备方法，开始记录
        public abstract void StartRecord();

        //准备方法，结束记录
        public abstract void StopRecord();

        //判断是否记录
        public bool isRecording()
        {
            return F_Record;
        }

        /// <summary>
        /// 内部 API
        /// </summary>
        /// <param name="r"></param>
        public void Add(T r)
        {
            RList.Add(r);
        }

        public void AddRange(List<T> target)
        {
            RList.AddRange(target);
        }

        public void Clear()
        {
            RList.Clear();
        }

        public List<T> getAll()
        {
            // Returns the live list, so changes made by the caller show up here.
            return RList;
        }

        public void Insert(int index,T item)
        {
            RList.Insert(index,item);
        }

        public void Remove(T item)
        {
            RList.Remove(item);
        }

        public int CountNum()
        {
            return RList.Count;
        }

        public void ResetFrom(List<T> alist)
        {
            // Adopts the caller's list itself rather than copying it.
            RList = alist;
        }

        public void Extend(List<T> alist)
        {
            RList.AddRange(alist);
        }

        public void MoveUp(int index)
        {
            // Swaps with the previous entry: [a,b,c] with index 2 becomes [a,c,b]; index 0 does
            // nothing.
            if (index>0)
            {
                T item = RList[index - 1];
                RList[index - 1] = RList[index];
                RList[index] = item;
            }
        }

        public void MoveDown(int index)
        {
            // Swaps with the next entry; the last index does nothing.
            if (index < CountNum()-1)
            {
                T item = RList[index];
                RList[index] = RList[index+1];
                RList[index+1] = item;
            }
        }
    }
}
