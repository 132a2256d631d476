namespace MelnoVo.XRoute
{
    public partial class SegmentAttributes
    {
        /// <summary>
        /// Packs the flags into bits in declaration order, hasExtraToll = bit 0 ... isPedestrianZone = bit 9;
        /// no attributes give 0.
        /// </summary>
        public static explicit operator uint(SegmentAttributes a)
        {
            if (a == null) return 0;
            bool[] flags = { a.hasExtraToll, a.hasSeparator, a.hasTollCar, a.hasTollTruck, a.hasVignetteCar,
                a.hasVignetteTruck, a.isBlockedCar, a.isBlockedTruck, a.isFerry, a.isPedestrianZone };
            uint res = 0;
            for (int i = 0; i < flags.Length; i++)
                if (flags[i]) res |= 1u << i;
            return res;
        }
    }
}
