namespace MelnoVo
{
    /// <summary>
    /// Input of CalcRoute; every part starts empty, so a plain route needs only waypoints.
    /// </summary>
    public class MG_R_Request
    {
        public string vehicleProfileOnXSrvr = "";
        public bool calculateToll = false;
        public MG_R_WaypointDesc waypointsDesc = new MG_R_WaypointDesc();
        public MG_R_RoutingOptions routingOptions = new MG_R_RoutingOptions();
        public MG_R_ResultListOptions resultListOptions = new MG_R_ResultListOptions();
        public MelnoVo.XRoute.ExceptionPath[] ExPaths = null;
        internal MG_R_TollCountryInfoOptions countryInfoOptions = new MG_R_TollCountryInfoOptions();
        public MG_R_TollVehicleOptions vehicleOptions = new MG_R_TollVehicleOptions();
    }
}
