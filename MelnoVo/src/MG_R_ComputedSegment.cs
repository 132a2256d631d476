namespace MelnoVo
{
    /// <summary>
    /// One route segment; the point indexes refer to MG_R_Response.computedPoints.
    /// </summary>
    public class MG_R_ComputedSegment
    {
        public int accDist;
        public int accTime;
        public string countryCode;
        public int firstComputedPointIdx;
        public int lastComputedPointIdx;
        public MelnoVo.XRoute.NetworkClass networkClass;
        public uint segmentAttributes;
    }
}
