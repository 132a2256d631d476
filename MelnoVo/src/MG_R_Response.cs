/*
 * The arrays are replaced with each new result. The two lists are created once with the object and
 * emptied in place.
 */
using System.Collections.Generic;

namespace MelnoVo
{
    /// <summary>
    /// Output of CalcRoute: time in s, distance in m, coordinates in degrees times 100000.
    /// </summary>
    public class MG_R_Response
    {
        public int totalTime;
        public int totalDistance;
        public MG_lRect totalRectangleWGS;
        public string pathDesc;
        public MG_R_ComputedPoint[] computedPoints;
        public MG_R_ComputedSegment[] computedSegments;
        public MG_R_ResponseWaypoint[] waypoints;
        public List<MG_R_TollCountryInfo> tollCountryInfos = new List<MG_R_TollCountryInfo>();
        public List<MG_R_Manoeuvre> manoeuvres = new List<MG_R_Manoeuvre>();

        /// <summary>
        /// Clear resets the object so it can be used again. The lists are cleared, not replaced, so
        /// any other reference to them also sees them empty.
        /// </summary>
        public void Clear()
        {
            totalTime = 0;
            totalDistance = 0;
            totalRectangleWGS = null;
            pathDesc = null;
            computedPoints = null;
            computedSegments = null;
            waypoints = null;
            tollCountryInfos.Clear();
            manoeuvres.Clear();
        }
    }
}
