using System;

namespace MelnoVo
{
    /// <summary>
    /// Spherical Mercator with a 6371000 m radius. Geographic values are degrees times 100000.
    /// </summary>
    class MG_Transformation
    {
        /// <summary>
        /// Routine für die Konvertierung der Punktkoordinaten vom TCFormat Mercator [m] ins WGS F84 Format [PTV_GEODECIMAL]
        /// </summary>
        /// <param name="xIn">X-Wert der Punktkoordinate im Mercator [m]</param>
        /// <param name="yIn">Y-Wert der Punktkoordinate im Mercator [m]</param>
        /// <param name="xOut">X-Wert der Punktkoordinate im WGS84 [PTV_GEODECIMAL]</param>
        /// <param name="yOut">Y-Wert der Punktkoordinate im WGS84 [PTV_GEODECIMAL]</param>
        /// <returns>Rückgabewert immer 0: die Koordinatentransformation für Mercator -> WGS84 terminiert auch bei Übergabe ungültiger Koordinaten immer sauber mit theoretischen Werten außerhalb des gültigen Mercator-Raums</returns>
        internal static int Mercator_2_GeoDecimal(long xIn, long yIn, out long xOut, out long yOut)
        {
            double xResult;
            double yResult;
            int result = Mercator_2_GeoDecimal((double)xIn, (double)yIn, out xResult, out yResult);
            // Rounds to whole units; a round trip through both conversions can therefore shift a
            // point by one unit.
            xOut = (long)Math.Round(xResult);
            yOut = (long)Math.Round(yResult);
            return result;
        }
        internal static int Mercator_2_GeoDecimal(double xIn, double yIn, out double xOut, out double yOut)
        {
            int nResult = 0;

            double MERCATOR_a = 6371000.0;
            double pi = Math.PI;

            double dx = (double)xIn;
            double dy = (double)yIn;
            double dxResult;
            double dyResult;

            // x is linear in longitude: 6371000 m is one radian, so 1000000 m becomes about 8.993
            // degrees, stored as 899321.
            dxResult = 180.0 / pi * (dx / MERCATOR_a + 0.0);
            // Inverse of the Mercator y formula; dividing by 0.5 undoes the half angle used in the
            // forward conversion.
            dyResult = 180.0 / pi * (Math.Atan(Math.Exp(dy / MERCATOR_a)) - pi / 4.0) / 0.5;

            dx = dxResult;
            dy = dyResult;
            dx *= 100000.0;
            dy *= 100000.0;

            xOut = dx;
            yOut = dy;

            return nResult;
        }


        /// <summary>
        /// Routine für die Konvertierung der Punktkoordinaten vom WGS F84 Format [PTV_GEODECIMAL] ins TCFormat Mercator [m]
        /// </summary>
        /// <param name="xIn">X-Wert der Punktkoordinate im WGS84 [PTV_GEODECIMAL]</param>
        /// <param name="yIn">Y-Wert der Punktkoordinate im WGS84 [PTV_GEODECIMAL]</param>
        /// <param name="xOut">X-Wert der Punktkoordinate im Mercator [m]</param>
        /// <param name="yOut">Y-Wert der Punktkoordinate im Mercator [m]</param>
        /// <returns>Rückgabewert immer 0: die Koordinatentransformation für WGS84 -> Mercator terminiert auch bei Übergabe ungültiger Koordinaten immer sauber mit theoretischen Werten außerhalb des gültigen Mercator-Raums</returns>
        internal static int GeoDecimal_2_Mercator(long xIn, long yIn, out long xOut, out long yOut)
        {
            double xResult;
            double yResult;
            int result = GeoDecimal_2_Mercator((double)xIn, (double)yIn, out xResult, out yResult);
            xOut = (long)Math.Round(xResult);
            yOut = (long)Math.Round(yResult);
            return result;

        }
        internal static int GeoDecimal_2_Mercator(double xIn, double yIn, out double xOut, out double yOut)
        {
            int nResult = 0;

            double MERCATOR_a = 6371000;
            double pi = System.Math.PI;

            double dx = xIn;
            double dy = yIn;

            dx /= 100000.0;
            dy /= 100000.0;

            double x = dx;
            double y = dy;

            dx = MERCATOR_a * (pi / 180 * (x - 0.0));
            // For latitude 90 or more the tangent overflows or turns negative, which gives
            // infinity or NaN rather than an exception.
            dy = MERCATOR_a * Math.Log(Math.Tan(pi / 4.0 + pi / 180.0 * y * 0.5));

            xOut = dx;
            yOut = dy;

            return nResult;
        }
    }
}
