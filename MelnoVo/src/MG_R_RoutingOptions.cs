namespace MelnoVo
{
    public class MG_R_RoutingOptions
    {
        /// <summary>
        /// Each vehicle option goes to the server as a routing option named after its parameter; no
        /// options (or null) give null, which leaves them out of the request.
        /// </summary>
        internal MelnoVo.XRoute.RoutingOption[] GetRoutingOptions(MG_R_TollVehicleOptions tollVehicleOpt)
        {
            if (tollVehicleOpt == null || tollVehicleOpt.Count == 0)
                return null;
            return tollVehicleOpt.mgCountryInfoVehicleOptions.ConvertAll(vo => new MelnoVo.XRoute.RoutingOption { parameter = vo.parameter.ToString(), value = vo.value }).ToArray();
        }
    }
}
