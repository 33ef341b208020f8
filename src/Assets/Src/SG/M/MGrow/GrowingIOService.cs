/*
 * Keeps one shared instance whose TrackBattlePort writes a single log line with the port's
 * protocol, UUReq and parameters formatted with a comma separator; the request, the response and
 * the failure flag do not appear in that line.
 */
using Hotfix_Lib.SG.M.MBattle.Framework;
using UnityEngine;

namespace Assets.Src.SG.M.MGrow
{
    /// <summary>
    /// 数据统计；上报没有重建，只在日志中记下统计的战斗协议
    /// </summary>
    public class GrowingIOService
    {
        private static GrowingIOService ins = new GrowingIOService();

        public static GrowingIOService Ins
        {
            get { return ins; }
        }

        public void TrackBattlePort(BattlePort port, object request, object response, bool failed)
        {
            Debug.Log(string.Format("TrackBattlePort protocol={0},UUReq={1},params=[{2}]",
                port.Param.Protocol, port.Param.UUReq, port.Param.Params.ToString(",")));
        }
    }
}
