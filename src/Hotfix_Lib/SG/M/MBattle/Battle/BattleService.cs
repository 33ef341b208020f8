/*
 * Defines an empty BattleService and a singleton factory whose one static instance owns a single
 * shared BattleService.
 */
namespace Hotfix_Lib.SG.M.MBattle.Battle
{
    public class BattleService
    {
    }

    public class BattleServiceFactory
    {
        private static BattleServiceFactory ins = new BattleServiceFactory();

        public static BattleServiceFactory Ins
        {
            get { return ins; }
        }

        public BattleService BattleService = new BattleService();
    }
}
