/*
 * Converts between world coordinates and picture-box pixels for an 800 x 600 box showing Rect. A
 * point sent to a pixel and back lands within one pixel's span of where it started, and converting
 * into a null target point returns 1 instead of 0.
 */
using System.Drawing;
using MelnoVo;
using Xunit;

namespace Tests
{
    public class MelnoVoTests
    {
        private static readonly MG_lRect Rect = new MG_lRect(1200000, 5100000, 1900000, 4800000);

        [Fact]
        public void PixelConversionReturnsToTheStartingPoint()
        {
            Point pixel = new Point();
            MG_lPoint start = new MG_lPoint(1442462, 4997787), back = new MG_lPoint();

            Assert.Equal(0, MG_M_Maps.WGS_2_PictBoxPoint(ref pixel, start, Rect, 800, 600));
            Assert.Equal(0, MG_M_Maps.PictBoxPoint_2_WGS(pixel, back, Rect, 800, 600));

            // One pixel spans Width/800 world units across and Height/600 down, so rounding to a
            // whole pixel may shift the point back by up to that much.
            Assert.InRange(back.x, start.x - Rect.Width / 800, start.x + Rect.Width / 800);
            Assert.InRange(back.y, start.y - Rect.Height / 600, start.y + Rect.Height / 600);
        }

        [Fact]
        public void PixelConversionWithoutTargetPointFails()
        {
            Assert.Equal(1, MG_M_Maps.PictBoxPoint_2_WGS(new Point(10, 10), null, Rect, 800, 600));
        }
    }
}
