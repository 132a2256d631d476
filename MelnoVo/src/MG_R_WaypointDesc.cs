/*
 * Keeps a route's waypoints in insertion order and converts them into the XRoute waypoint
 * descriptions that CalcRoute sends, with one coordinate and one link type per waypoint.
 */
using System.Collections.Generic;

namespace MelnoVo
{
    public class MG_R_WaypointDesc
    {


        public List<MG_R_RequestWaypoint> mgReqRouteWeyPoints = new List<MG_R_RequestWaypoint>();

        public void AddRouteWayPoint(MG_R_RequestWaypoint rrwp)
        {
            mgReqRouteWeyPoints.Add(rrwp);
        }

        public void ClearRouteWayPoints()
        {
            mgReqRouteWeyPoints.Clear();
        }

        internal MelnoVo.XRoute.WaypointDesc[] GetWaypointDesc()
        {
            int i;
            // One entry per waypoint, in list order; an empty list gives an empty array.
            MelnoVo.XRoute.WaypointDesc[] tmpWD = new MelnoVo.XRoute.WaypointDesc[mgReqRouteWeyPoints.Count];

            i = 0;
            foreach (MG_R_RequestWaypoint rrwp in mgReqRouteWeyPoints)
            {
                MelnoVo.XRoute.WaypointDesc cWD = new MelnoVo.XRoute.WaypointDesc();
                // Each waypoint becomes a single GEODECIMAL coordinate, copied unchanged.
                cWD.wrappedCoords = new MelnoVo.XRoute.Point[] { new MelnoVo.XRoute.Point() };
                cWD.wrappedCoords[0].point = new MelnoVo.XRoute.PlainPoint();
                cWD.wrappedCoords[0].point.x = rrwp.point.x;
                cWD.wrappedCoords[0].point.y = rrwp.point.y;

                switch (rrwp.linkType)
                {
                    case MG_R_LinkType.NODE: cWD.linkType = MelnoVo.XRoute.LinkType.NEXT_NODE; break;
                    case MG_R_LinkType.AUTO_LINKING: cWD.linkType = MelnoVo.XRoute.LinkType.AUTO_LINKING; break;
                    case MG_R_LinkType.MAINNODE: cWD.linkType = MelnoVo.XRoute.LinkType.NEXT_MAIN_NODE; break;
                    case MG_R_LinkType.SEGMENT: cWD.linkType = MelnoVo.XRoute.LinkType.NEXT_SEGMENT; break;

                    // The four fuzzy cases all map to FUZZY_LINKING and differ only in the
                    // fuzzyRadius they set: 2000, 10000, 20000 or 50000.
                    case MG_R_LinkType.FUZZY_VIA_2: cWD.linkType = MelnoVo.XRoute.LinkType.FUZZY_LINKING; cWD.fuzzyRadius = 2000; break;
                    case MG_R_LinkType.FUZZY_VIA_10: cWD.linkType = MelnoVo.XRoute.LinkType.FUZZY_LINKING; cWD.fuzzyRadius = 10000; break;
                    case MG_R_LinkType.FUZZY_VIA_20: cWD.linkType = MelnoVo.XRoute.LinkType.FUZZY_LINKING; cWD.fuzzyRadius = 20000; break;
                    case MG_R_LinkType.FUZZY_VIA_50: cWD.linkType = MelnoVo.XRoute.LinkType.FUZZY_LINKING; cWD.fuzzyRadius = 50000; break;
                    // Any other link type value falls back to NEXT_SEGMENT, the same as SEGMENT.
                    default: cWD.linkType = MelnoVo.XRoute.LinkType.NEXT_SEGMENT; break;
                }
                tmpWD[i] = cWD;
                i++;
            }
            return tmpWD;
        }
    }
}
