using System.Drawing;

namespace MelnoVo
{
    /// <summary>
    /// Input and output of RenderMapBB: the rectangle is replaced by the rectangle actually drawn,
    /// and VectImage is filled in, or left null on failure.
    /// </summary>
    public class MG_M_Request
    {
        public MG_lRect MapRectWGS;
        public int PictBoxHeigth;
        public int PictBoxWidth;
        public Image VectImage;

        /// <summary>
        /// Constructor for Request Map 
        /// </summary>
        /// <param name="left_WGS"></param>
        /// <param name="top_WGS"></param>
        /// <param name="right_WGS"></param>
        /// <param name="bottom_WGS"></param>
        /// <param name="width"></param>
        /// <param name="heigth"></param>
        public MG_M_Request(long left_WGS, long top_WGS, long right_WGS, long bottom_WGS, int width, int heigth)
        {
            // Coordinates are degrees times 100000, and top must be the northern, larger y value.
            MapRectWGS = new MG_lRect(left_WGS, top_WGS, right_WGS, bottom_WGS);
            PictBoxHeigth = heigth;
            PictBoxWidth = width;
            VectImage = null;
        }

    }
}
