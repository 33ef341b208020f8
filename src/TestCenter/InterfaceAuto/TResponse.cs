/*
 * Holds one response's id, protocol, result code and body, and formats them as a single line for
 * display.
 */
using System;

namespace TestCenter.InterfaceAuto
{
    public class TResponse
    {
        public int id;
        public int protocol;
        //100 成功
        public int resultCode;
        public object body;

        public TResponse(int id, int protocol, int resultCode, object body)
        {
            this.id = id;
            this.protocol = protocol;
            this.resultCode = resultCode;
            this.body = body;
        }

        public override string ToString()
        {
            String str;
            // A null body prints as Body=null.
            if (FFExtensions.IsNotNull(this.body))
            {
                str = this.body.ToString();
                if (str.Length > 25)
                    str = str.Substring(25);
            }
            else str = "null";

            return String.Format("Id={0},P={1},R={2},Body={3}",this.id,this.protocol,this.resultCode,str);
        }
    }
}
