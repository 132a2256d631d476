namespace MelnoVo
{
    public class MG_R_Manoeuvre
    {
        /// <summary>
        /// Same members and order as XRoute.ManoeuvreType, which is cast to it.
        /// </summary>
        public enum TYPE { UNDEFINED, START, DESTINATION, VIA, TURN, U_TURN, ENTER, EXIT, ROUNDABOUT, FERRY }

        public MG_lPoint coordWGS = new MG_lPoint();
        public string description;
        public TYPE type;
        public string dirInfoText;
        public string locInfoText;
        public int groupIdx;
        public int segmentIdx;
    }
}
