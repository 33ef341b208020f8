/*
 * One map cell at col and row, with its type, level, item ID and name.
 */
using System;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class PlaceDTO : Assets.Src.SG.System.DTO
    {
        public int col;
        public int row;
        public int placeType;
        public int level;
        public int itemID;
        public string name;
    }
}
