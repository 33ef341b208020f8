/*
 * Wraps the PlaceDTO cells carried in the body of a GetPlaces reply.
 */
using System;
using System.Collections.Generic;

namespace Assets.Src.SG.Server.DTO
{
    [Serializable]
    public class PlaceListDTO : Assets.Src.SG.System.DTO
    {
        public List<PlaceDTO> places;
    }
}
