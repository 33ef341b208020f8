/*
 * Holds the player's name and experience from the latest PlayerDTO; the constructor loads null, so
 * Player is never null.
 */
using Assets.Src.SG.M.MPlayer.Domain;
using Assets.Src.SG.Server.DTO;

namespace Assets.Src.SG.M.MPlayer
{
    /// <summary>
    /// 玩家基本信息，来自服务器回复的PlayerDTO
    /// </summary>
    public class PlayerService
    {
        public PlayerService()
        {
            Load(null);
        }

        public Player Player { get; private set; }

        /// <summary>
        /// 用PlayerDTO重新加载；为空时清空
        /// </summary>
        public void Load(PlayerDTO dto)
        {
            // Each load makes a new Player, so references to the earlier one keep the old values.
            Player = new Player();
            if (dto == null)
            {
                return;
            }
            Player.Name = dto.name;
            Player.Exp = dto.exp;
            if (dto.items == null)
            {
                return;
            }
            foreach (var item in dto.items)
            {
                if (item.kind == "EXP")
                {
                    // An EXP item overrides dto.exp and the last one wins: exp 10 with an EXP item
                    // of 25 gives 25.
                    Player.Exp = item.number;
                }
            }
        }
    }
}
