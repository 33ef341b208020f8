/*
 * The positions list sent as the third parameter of GetPlaces.
 */
using System;
using System.Collections.Generic;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class PositionListDTO : Assets.Src.SG.System.DTO
    {
        public List<PositionDTO> values;
    }
}
