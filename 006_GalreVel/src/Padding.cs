/*
 * Holds four pixel insets, one per side, that can't be changed after construction; Horizontal and
 * Vertical give the sums of opposite sides.
 */
using System;

namespace GalreVel
{
    /// <summary>
    /// Innenabstand (links, oben, rechts, unten) in Pixeln
    /// </summary>
    [Serializable]
    public struct Padding
    {
        /// <summary>
        /// No setters exist, so a different padding needs a new value; default(Padding) has all
        /// four sides at zero.
        /// </summary>
        private int left;
        private int top;
        private int right;
        private int bottom;

        /// <summary>
        /// Uses one inset for every side, so Padding(5) gives Horizontal 10 and Vertical 10.
        /// </summary>
        public Padding(int all) : this(all, all, all, all)
        {
        }
        public Padding(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
        public int Left { get { return left; } }
        public int Top { get { return top; } }
        public int Right { get { return right; } }
        public int Bottom { get { return bottom; } }
        /// <summary>
        /// Summe links + rechts
        /// </summary>
        public int Horizontal { get { return left + right; } }
        /// <summary>
        /// Summe oben + unten
        /// </summary>
        public int Vertical { get { return top + bottom; } }
    }
}
