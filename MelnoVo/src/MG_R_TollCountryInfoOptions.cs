/*
 * Holds the toll country settings of a route request and turns them into the two XRoute option
 * objects that CalcRoute sends: one carrying the vehicle options for the first extended route
 * call, and one without them for the retry after a CountryInfoVehicleOptions error.
 */
namespace MelnoVo
{
    internal class MG_R_TollCountryInfoOptions
    {
        //countryInfos
        private int[] p_reductionIDs;
        private bool p_detailedTollCosts;
        private bool p_allEuro;

        /// <summary>
        /// Defaults: detailed toll costs on, allEuro off, and no reduction IDs.
        /// </summary>
        public MG_R_TollCountryInfoOptions()
        {
            p_reductionIDs = null;
            p_detailedTollCosts = true;
            p_allEuro = false;
        }

        internal int[] reductionIDs
        {
            get { return p_reductionIDs; }
            set { p_reductionIDs = value; }
        }

        internal bool detailedTollCosts
        {
            get { return p_detailedTollCosts; }
            set { p_detailedTollCosts = value; }
        }

        internal bool allEuro
        {
            get { return p_allEuro; }
            set { p_allEuro = value; }
        }

        internal MelnoVo.XRoute.CountryInfoOptions GetCountryInfoOptions()
        {
            MelnoVo.XRoute.CountryInfoOptions cinfo = new MelnoVo.XRoute.CountryInfoOptions();
            cinfo.allEuro = this.allEuro;
            cinfo.detailedTollCosts = detailedTollCosts;
            // The array reference is passed on as is, so both option objects share it with this
            // instance.
            cinfo.wrappedReductionIDs = reductionIDs;
            return cinfo;
        }

        internal MelnoVo.XRoute.CountryInfoVehicleOptions GetCountryInfoVehicleOptions(MG_R_TollVehicleOptions tollVehicleOpt)
        {
            MelnoVo.XRoute.CountryInfoVehicleOptions cinfo = new MelnoVo.XRoute.CountryInfoVehicleOptions();
            cinfo.allEuro = this.allEuro;
            cinfo.detailedTollCosts = detailedTollCosts;
            cinfo.wrappedReductionIDs = reductionIDs;

            MelnoVo.XRoute.VehicleOption[] tmpvo;

            // An empty vehicle option list is sent as null rather than as an empty array;
            // tollVehicleOpt itself must not be null.
            if (tollVehicleOpt.mgCountryInfoVehicleOptions.Count > 0)
            {
                tmpvo = tollVehicleOpt.mgCountryInfoVehicleOptions.ToArray();
            }
            else
            {
                tmpvo = null;
            }
            cinfo.wrappedOptions = tmpvo;
            return cinfo;
        }
    }
}
