using System.Linq;

namespace MelnoVo
{
    /// <summary>
    /// Toll of one country on the route; price and distance are summed over all toll types.
    /// </summary>
    public class MG_R_TollCountryInfo
    {
        public string countryCode;
        public MelnoVo.XRoute.Currency currency;
        public string currencyName;
        public int tollPrice;
        public int tollDistance;

        internal void cloneFrom(MelnoVo.XRoute.CountryInfo ci)
        {
            countryCode = ci.countryCode;
            currency = ci.currency;
            currencyName = ci.currencyName;
            tollPrice = ci.wrappedPerTypeTollPrice == null ? 0 : ci.wrappedPerTypeTollPrice.Sum();
            tollDistance = ci.wrappedPerTypeTollDistance == null ? 0 : ci.wrappedPerTypeTollDistance.Sum();
        }
    }
}
