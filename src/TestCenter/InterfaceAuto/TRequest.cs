/*
 * Describes one request by protocol number, parameter list and a free-text description, and can be
 * cloned so a stored case can be changed without touching the original.
 */
using System;
using System.Collections.Generic;

namespace TestCenter.InterfaceAuto
{
    [Serializable]
    public class TRequest : ICloneable
    {
        public int protocol;
        public IList<object> paramList;

        //测试用例自定义描述
        public String des = "空描述";

        public TRequest(int protocol, IList<object> paramList)
        {
            this.protocol = protocol;
            this.paramList = paramList;
        }

        public object Clone()
        {
            // MemberwiseClone copies protocol and des; paramList is then replaced by a new list
            // whose ICloneable entries are cloned and whose other entries are shared with the
            // original. A null paramList stays null in the copy.
            TRequest copy = (TRequest)this.MemberwiseClone();
            if (this.paramList != null)
            {
                List<object> newList = new List<object>();
                foreach (var obj in this.paramList)
                {
                    ICloneable cloneable = obj as ICloneable;
                    newList.Add(cloneable != null ? cloneable.Clone() : obj);
                }
                copy.paramList = newList;
            }
            return copy;
        }

        public override string ToString()
        {
            String s = "[";


            // A null paramList prints as protocol=N,paramList=[].
            if (FFExtensions.IsNotNull(this.paramList))
            {
                List<string> lstS = new List<string>();
                foreach (var obj in this.paramList)
                {
                    lstS.Add(obj.ToString());
                }
                s += lstS.ToString(",");

            }
            s += "]";
            return String.Format("protocol={0},paramList={1}",this.protocol,s);
        }
    }
}
