/*
 * A battle request pairs the BattleService that serves it with its BattlePortParam, which holds a
 * protocol number, the UUReq string and string parameters.
 */
using System.Collections.Generic;
using Hotfix_Lib.SG.M.MBattle.Battle;

namespace Hotfix_Lib.SG.M.MBattle.Framework
{
    /// <summary>
    /// 一个战斗协议
    /// </summary>
    public class BattlePort
    {
        public BattlePort(BattleService service, BattlePortParam param)
        {
            Service = service;
            Param = param;
        }

        public BattleService Service { get; private set; }

        public BattlePortParam Param { get; private set; }
    }

    public class BattlePortParam
    {
        public int Protocol { get; set; }

        public string UUReq { get; set; }

        /// <summary>
        /// Never null: it starts empty and callers fill it in place, since the setter is private.
        /// </summary>
        public List<string> Params { get; private set; } = new List<string>();
    }
}
