/*
 * Stores a rectangle as four long edges and offers its size, a strict containment test and a copy
 * into another instance.
 */
using System;

namespace MelnoVo
{
    public class MG_lRect
    {
        public long left;
        public long top;
        public long right;
        public long bottom;

        public MG_lRect()
        {
            this.left = 0;
            this.top = 0;
            this.right = 0;
            this.bottom = 0;
        }
        public MG_lRect(long left, long top, long right, long bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
        /// <summary>
        /// Width and Height count both edges and ignore edge order: left 10 and right 20 give 11,
        /// as do left 20 and right 10.
        /// </summary>
        public long Width { get { return Math.Abs(left - right) + 1; } }
        public long Height { get { return Math.Abs(top - bottom) + 1; } }

        public bool IsInside(MG_lRect borderRect)
        {
            // Every edge must lie strictly inside, so an edge touching a border yields false; the
            // test assumes left < right and top > bottom, i.e. y growing upward.
            if ((borderRect.left < this.left) && (this.left < borderRect.right)
                && (borderRect.left < this.right) && (this.right < borderRect.right)
                && (this.top < borderRect.top) && (this.top > borderRect.bottom)
                && (this.bottom < borderRect.top) && (this.bottom > borderRect.bottom))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Copies into an existing instance instead of creating a new one.
        /// </summary>
        public void CloneTo(MG_lRect newRect)
        {
            newRect.left = this.left;
            newRect.right = this.right;
            newRect.top = this.top;
            newRect.bottom = this.bottom;
        }
    }
}
