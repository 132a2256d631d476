/*
 * Builds the point list for an address lookup. Callers add MG_L_Location entries to the request's
 * list, and GetLocations turns each one into an XLocate.Location for the service call.
 */
using System.Collections.Generic;

namespace MelnoVo
{
    public class MG_L_Location
    {
        public MG_lPoint point;

        public MG_L_Location(MG_lPoint point)
        {
            this.point = point;
        }
    }

    public class MG_L_Locations
    {
        public List<MG_L_Location> mgLocations = new List<MG_L_Location>();

        public void AddLocation(MG_L_Location location)
        {
            mgLocations.Add(location);
        }

        /// <summary>
        /// One service location per entry, in list order, in degrees times 100000.
        /// </summary>
        internal MelnoVo.XLocate.Location[] GetLocations()
        {
            // x and y are copied unchanged into the service's double fields. For example, a point
            // stored as 1450000 is sent as 1450000.0.
            return mgLocations.ConvertAll(l => new MelnoVo.XLocate.Location
            {
                coordinate = new MelnoVo.XLocate.Point { point = new MelnoVo.XLocate.PlainPoint { x = l.point.x, y = l.point.y } }
            }).ToArray();
        }
    }

    public class MG_L_LocationRequest
    {
        public MG_L_Locations locations = new MG_L_Locations();
    }
}
