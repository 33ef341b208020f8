/*
 * Integer codes placed in ResponseData.resultCode: 100 for success, -1 for generic failure, and
 * named codes for a missing GameObject or InputField.
 */
using UnityEngine;

namespace TestCenter.UIAuto
{
    public class ResultCode
    {
        public ResultCode()
        {
        }

        public static readonly int SUCCESS = 100;
        public static readonly int FAIL = -1;
        public static readonly int GAMEOBJECT_NOT_FOUND = 1001;
        public static readonly int INPUTFIELD_NOT_FOUND = 1002;
 

    }
}
