/*
 * Small shared enumerations and an empty settings class.
 */
namespace Common
{
    public static class Defines
    {
        public enum CorrectionType : byte
        {
            cor_Standard = 1,
            cor_Backward = 2
        }
    }

    public static class Texts
    {
        public enum Idx
        {
            id_external = 10238,
            number_order = 10301,
            name = 10304,
            description = 10308,
            nezadano = 10388
        }
    }

    public enum ETFuelSource : byte
    {
        None = 0,
        Flowmeter = 1,
        Tankmeter = 2,
        /// <summary>
        /// Both is 3, which equals Flowmeter | Tankmeter (1 | 2).
        /// </summary>
        Both = 3
    }

    public class EQSettings
    {
    }
}
