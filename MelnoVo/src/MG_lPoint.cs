/*
 * Holds a point as two long coordinates and prints them, divided by 100000, as semicolon-separated
 * text.
 */
namespace MelnoVo
{
    public class MG_lPoint
    {
        public long x;
        public long y;

        /// <summary>
        /// Constructor (point coordinates: 0,0)
        /// </summary>
        public MG_lPoint()
        {
            // Both coordinates keep their default of 0.
            return;
        }

        /// <summary>
        /// Constructor (point coordinates defined by X, Y)
        /// </summary>
        /// <param name="X">x coordinate</param>
        /// <param name="Y">y coordinate</param>
        public MG_lPoint(long X, long Y)
        {
            this.x = X;
            this.y = Y;
        }

        public string ToString(string predp)
        {
            // Example: x 850000 and y 5000000 with predp "A" give "A_X;8.5;A_Y;50;"; float keeps
            // about seven significant digits, and the decimal separator follows the current
            // culture.
            float realx = (float)x / 100000;
            float realy = (float)y / 100000;
            string res = predp + "_X;" + realx.ToString() + ";" + predp + "_Y;" + realy.ToString() + ";";
            return res;
        }

        public override string ToString()
        {
            float realx = (float)x / 100000;
            float realy = (float)y / 100000;
            string res = "X;" + realx.ToString() + ";Y;" + realy.ToString() + ";";
            return res;
        }
    }
}
