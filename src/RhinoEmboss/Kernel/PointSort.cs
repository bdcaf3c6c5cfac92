using System;
using System.Collections.Generic;

using System.Collections;

using System.Drawing;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// Sort PointF's based on their X or Y value.
    /// </summary>
    public class PointSort : IComparer
    {
        /// <summary>
        /// Sort mode.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Sort based on x.
            /// </summary>
            X,

            /// <summary>
            /// Sort based on y.
            /// </summary>
            Y
        };

        /// <summary>
        /// Comparison sentinel
        /// </summary>
        private readonly PointSort.Mode crtmode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mode">Sort mode.</param>
        public PointSort(PointSort.Mode mode)
        {
            crtmode = mode;
        }

        /// <summary>
        /// Comparison function.
        /// </summary>
        /// <param name="x">As defined by IComparer</param>
        /// <param name="y">As defined by IComparer</param>
        /// <returns>As defined by IComparer</returns>
        int IComparer.Compare(Object x, Object y)
        {
            // Both arguments must be boxed PointF values; anything else, including null, throws on
            // the unboxing cast.
            PointF ptX = (PointF)x;
            PointF ptY = (PointF)y;

            // Only Mode.X compares X; every other mode value, including an undefined one, compares
            // Y.
            if (crtmode == PointSort.Mode.X)
            {
                if (ptX.X > ptY.X)
                {
                    return 1;
                }
                else if (ptX.X < ptY.X)
                {
                    return -1;
                }
                else
                {
                    // Equal keys return 0, and so does any NaN coordinate since both tests fail;
                    // Array.Sort is not stable, so tied points may change order.
                    return 0;
                }
            }
            else
            {
                if (ptX.Y > ptY.Y)
                {
                    return 1;
                }
                else if (ptX.Y < ptY.Y)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
