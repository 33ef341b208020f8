/*
 * A col and row pair naming one map cell.
 */
using System;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class PositionDTO : Assets.Src.SG.System.DTO
    {
        public int col;
        public int row;
    }
}
