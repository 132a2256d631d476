/*
 * Holds one computed route point: its coordinate and its distance and time values.
 */
namespace MelnoVo
{
    public class MG_R_ComputedPoint
    {
        public double accDist;
        public double accTime;
        public MG_lPoint coordWGS = new MG_lPoint();
        public double myDistToNextPoint;
    }
}
