/*
 * Collects XRoute vehicle options in call order; CalcRoute and MG_R_TollCountryInfoOptions read
 * the internal list directly, and CalcRoute scans it for axle count and emission class.
 */
using System.Collections.Generic;

namespace MelnoVo
{
    public class MG_R_TollVehicleOptions
    {
        internal List<MelnoVo.XRoute.VehicleOption> mgCountryInfoVehicleOptions = new List<XRoute.VehicleOption>();

        public void AddVehicleOption(MelnoVo.XRoute.VehicleOption xVehicleOpt)
        {
            mgCountryInfoVehicleOptions.Add(xVehicleOpt);
        }

        public void ClearVehicleOptions()
        {
            mgCountryInfoVehicleOptions.Clear();
        }

        public MelnoVo.XRoute.VehicleOption this[int i]
        {
            get => mgCountryInfoVehicleOptions[i];
        }

        public int Count => mgCountryInfoVehicleOptions.Count;

    }


}
