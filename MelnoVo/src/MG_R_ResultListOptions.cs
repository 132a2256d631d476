namespace MelnoVo
{
    public class MG_R_ResultListOptions
    {
        /// <summary>
        /// Asks for every part of the route that CalcRoute reads back.
        /// </summary>
        internal MelnoVo.XRoute.ResultListOptions GetResultListOptions()
        {
            MelnoVo.XRoute.ResultListOptions rlo = new MelnoVo.XRoute.ResultListOptions();
            rlo.polygon = true;
            rlo.segments = true;
            rlo.segmentAttributes = true;
            rlo.manoeuvres = true;
            rlo.texts = true;
            rlo.totalRectangle = true;
            rlo.binaryPathDesc = true;
            return rlo;
        }
    }
}
