/*
 * The player reply body that every Load reads; a null items list loads no items.
 */
using System;
using System.Collections.Generic;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class PlayerDTO : Assets.Src.SG.System.DTO
    {
        public string name;
        public long exp;
        public List<ItemDTO> items;
    }
}
