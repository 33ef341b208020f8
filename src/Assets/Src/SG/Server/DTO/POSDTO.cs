/*
 * Serializable x, y pair; the empty constructor leaves both at 0, and the other sets both.
 */
using System;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class POSDTO : Assets.Src.SG.System.DTO
    {
        public int x;
        public int y;

        public POSDTO()
        {
        }

        public POSDTO(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
