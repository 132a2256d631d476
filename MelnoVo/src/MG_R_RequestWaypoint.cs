namespace MelnoVo
{
    /// <summary>
    /// How a waypoint is linked to the road net; stored by callers as a byte.
    /// </summary>
    public enum MG_R_LinkType : byte
    {
        NODE = 0,
        AUTO_LINKING = 1,
        MAINNODE = 2,
        SEGMENT = 3,
        FUZZY_VIA_2 = 4,
        FUZZY_VIA_10 = 5,
        FUZZY_VIA_20 = 6,
        FUZZY_VIA_50 = 7,
        MAIN = MAINNODE,
        HighwayRoad = MAINNODE
    }

    public class MG_R_RequestWaypoint
    {
        public MG_lPoint point;
        public MG_R_LinkType linkType;

        public MG_R_RequestWaypoint(MG_lPoint point, MG_R_LinkType linkType)
        {
            this.point = point;
            this.linkType = linkType;
        }
    }
}
