/*
 * Holds one route waypoint copied from the XRoute result, with its given and matched coordinates
 * stored as whole numbers.
 */
using System;

namespace MelnoVo
{
    public class MG_R_ResponseWaypoint
    {
        public MG_lPoint coordWGS = new MG_lPoint();
        public MG_lPoint matchCoordWGS = new MG_lPoint();
        public int accDist;
        public int accTime;
        public string countryCode;
        public int segmentIdx;
        public int polyIdx;
        public MelnoVo.XRoute.WayPointType wayPointType;

        /// <summary>
        /// Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4. The cast to long
        /// then keeps that whole value. The other fields are copied as they are.
        /// </summary>
        internal void cloneFrom(MelnoVo.XRoute.WayPoint wp)
        {
            coordWGS.x = (long)Math.Round(wp.locationCoord.point.x);
            coordWGS.y = (long)Math.Round(wp.locationCoord.point.y);
            matchCoordWGS.x = (long)Math.Round(wp.matchCoord.point.x);
            matchCoordWGS.y = (long)Math.Round(wp.matchCoord.point.y);
            accDist = wp.accDist;
            accTime = wp.accTime;
            countryCode = wp.countryCode;
            segmentIdx = wp.segmentIdx;
            polyIdx = wp.polyIdx;
            wayPointType = wp.wayPointType;
        }
    }
}
