/*
 * Plain data holder for a player: a settable Name and Exp.
 */
namespace Assets.Src.SG.M.MPlayer.Domain
{
    public class Player
    {
        public string Name { get; set; }

        public long Exp { get; set; }
    }
}
