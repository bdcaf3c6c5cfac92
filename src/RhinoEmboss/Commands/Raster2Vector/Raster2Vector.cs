using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace RhinoEmboss.Commands.Raster2Vector
{
    /// <summary>
    /// Traces the black regions of a binary image (bool[x, y], true = black) into closed outlines made of
    /// line and cubic Bezier segments, in pixel units with y pointing down.
    /// </summary>
    public static class Raster2Vector
    {
        #region Settings

        public static bool Cancel;
        /// <summary>Outlines enclosing less than this many pixels are dropped.</summary>
        public static int Turdsize = 2;
        /// <summary>A vertex that turns more than Alphamax * 60 degrees is a corner; 0 makes every vertex one.</summary>
        public static double Alphamax = 1.0;
        /// <summary>Largest distance, in pixels, that merging neighbouring segments may move the outline.</summary>
        public static double Tolerance = 0.2;
        public static bool optimize = true;

        #endregion

        #region Types

        public enum CurveKind { Line, Bezier }

        public struct PointD
        {
            public double x, y;
            public PointD(double x, double y) { this.x = x; this.y = y; }
            public static PointD operator +(PointD a, PointD b) { return new PointD(a.x + b.x, a.y + b.y); }
            public static PointD operator -(PointD a, PointD b) { return new PointD(a.x - b.x, a.y - b.y); }
            public static PointD operator *(double f, PointD a) { return new PointD(f * a.x, f * a.y); }
            public double Length { get { return Math.Sqrt(x * x + y * y); } }
        }

        public struct Curve
        {
            public CurveKind Kind;
            public PointD A, ControlPointA, ControlPointB, B;

            public Curve(CurveKind kind, PointD a, PointD controlPointA, PointD controlPointB, PointD b)
            {
                Kind = kind; A = a; ControlPointA = controlPointA; ControlPointB = controlPointB; B = b;
            }

            public PointD At(double t)
            {
                double s = 1 - t;
                return s * s * s * A + 3 * s * s * t * ControlPointA + 3 * s * t * t * ControlPointB + t * t * t * B;
            }
        }

        // Directions: 0 right, 1 down, 2 left, 3 up. A boundary edge runs between pixel corners with a
        // black pixel on its right and a white one on its left.
        private static readonly int[] DX = { 1, 0, -1, 0 }, DY = { 0, 1, 0, -1 };

        #endregion

        #region Bitmaps

        /// <summary>
        /// A pixel is black when it is darker than threshold percent of white (transparent counts as white).
        /// </summary>
        public static bool[,] BitMapToBinary(Bitmap bitmap, int threshold)
        {
            bool[,] matrix = new bool[bitmap.Width, bitmap.Height];
            for (int x = 0; x < bitmap.Width && !Cancel; x++)
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    matrix[x, y] = (765 - c.R - c.G - c.B) * c.A * 100 > (100 - threshold) * 765 * 255;
                }
            return matrix;
        }

        public static Bitmap BinaryToBitmap(bool[,] matrix, bool blackOnWhite)
        {
            Bitmap bitmap = new Bitmap(matrix.GetLength(0), matrix.GetLength(1));
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    bitmap.SetPixel(x, y, matrix[x, y] == blackOnWhite ? Color.Black : Color.White);
            return bitmap;
        }

        #endregion

        #region Tracing

        /// <summary>
        /// Adds to curves one ArrayList per black region (4-connected): its outline first, then the
        /// outlines of its holes, each a closed Curve[].
        /// </summary>
        public static void Draw(bool[,] matrix, ArrayList curves)
        {
            int w = matrix.GetLength(0), h = matrix.GetLength(1), regions = 0;
            int[,] region = new int[w, h];
            bool[,,] used = new bool[w + 1, h + 1, 4];
            var groups = new Dictionary<int, ArrayList>();
            // Rows run from the top, so a region's outline is met before any of its holes.
            for (int y = 0; y < h && !Cancel; y++)
                for (int x = 0; x < w; x++)
                {
                    if (used[x, y, 0] || !IsEdge(matrix, x, y, 0)) continue;
                    if (region[x, y] == 0) Fill(matrix, region, x, y, ++regions);
                    List<Point> path = Trace(matrix, used, x, y);
                    ArrayList group;
                    if (Math.Abs(Area(path)) < Turdsize) continue;
                    if (!groups.TryGetValue(region[x, y], out group))
                    {
                        group = new ArrayList();
                        groups.Add(region[x, y], group);
                        curves.Add(group);
                    }
                    group.Add(Segments(Polygon(path)));
                }
        }

        private static bool Black(bool[,] m, int x, int y)
        {
            return x >= 0 && y >= 0 && x < m.GetLength(0) && y < m.GetLength(1) && m[x, y];
        }

        private static bool IsEdge(bool[,] m, int x, int y, int d)
        {
            int rx = d == 1 || d == 2 ? x - 1 : x, ry = d >= 2 ? y - 1 : y;
            return Black(m, rx, ry) && !Black(m, rx + DY[d], ry - DX[d]);
        }

        private static void Fill(bool[,] m, int[,] region, int x, int y, int label)
        {
            var stack = new Stack<Point>();
            stack.Push(new Point(x, y));
            region[x, y] = label;
            while (stack.Count > 0)
            {
                Point p = stack.Pop();
                for (int d = 0; d < 4; d++)
                {
                    int nx = p.X + DX[d], ny = p.Y + DY[d];
                    if (Black(m, nx, ny) && region[nx, ny] == 0)
                    {
                        region[nx, ny] = label;
                        stack.Push(new Point(nx, ny));
                    }
                }
            }
        }

        /// <summary>
        /// Follows the boundary from the top edge of pixel (x, y) back to it, giving the corners passed.
        /// Turning right first keeps black pixels that touch only at a corner in separate outlines.
        /// </summary>
        private static List<Point> Trace(bool[,] m, bool[,,] used, int x, int y)
        {
            var path = new List<Point>();
            int d = 0;
            do
            {
                used[x, y, d] = true;
                path.Add(new Point(x, y));
                x += DX[d];
                y += DY[d];
                foreach (int turn in new[] { 1, 0, 3 })
                    if (IsEdge(m, x, y, (d + turn) % 4))
                    {
                        d = (d + turn) % 4;
                        break;
                    }
            } while (!used[x, y, d]);
            return path;
        }

        private static double Area(List<Point> path)
        {
            double area = 0;
            for (int i = 0; i < path.Count; i++)
            {
                Point a = path[i], b = path[(i + 1) % path.Count];
                area += a.X * b.Y - b.X * a.Y;
            }
            return area / 2;
        }

        #endregion

        #region Fitting

        /// <summary>
        /// The boundary's corners, thinned so that no dropped corner lies more than a pixel from the
        /// polygon kept (pixel steps become straight edges).
        /// </summary>
        private static List<PointD> Polygon(List<Point> path)
        {
            var corners = new List<PointD>();
            for (int i = 0; i < path.Count; i++)
            {
                Point a = path[(i + path.Count - 1) % path.Count], b = path[i], c = path[(i + 1) % path.Count];
                if ((b.X - a.X) * (c.Y - b.Y) != (b.Y - a.Y) * (c.X - b.X)) corners.Add(new PointD(b.X, b.Y));
            }
            int far = 0;
            for (int i = 1; i < corners.Count; i++)
                if ((corners[i] - corners[0]).Length > (corners[far] - corners[0]).Length) far = i;
            bool[] keep = new bool[corners.Count];
            keep[0] = keep[far] = true;
            Split(corners, keep, 0, far);
            Split(corners, keep, far, corners.Count);
            var polygon = new List<PointD>();
            for (int i = 0; i < corners.Count; i++)
                if (keep[i]) polygon.Add(corners[i]);
            return polygon.Count < 3 ? corners : polygon;
        }

        private static void Split(List<PointD> p, bool[] keep, int a, int b)
        {
            int best = -1;
            double max = 1.0;
            for (int i = a + 1; i < b; i++)
            {
                double d = Distance(p[i], p[a], p[b % p.Count]);
                if (d > max) { max = d; best = i; }
            }
            if (best < 0) return;
            keep[best] = true;
            Split(p, keep, a, best);
            Split(p, keep, best, b);
        }

        private static double Distance(PointD p, PointD a, PointD b)
        {
            PointD ab = b - a, ap = p - a;
            double len2 = ab.x * ab.x + ab.y * ab.y;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, (ap.x * ab.x + ap.y * ab.y) / len2));
            return (ap - t * ab).Length;
        }

        /// <summary>
        /// A smooth vertex is rounded by a Bezier that leaves and rejoins the polygon's edges within half
        /// the shorter edge; a corner keeps its point. Straight lines join them.
        /// </summary>
        private static Curve[] Segments(List<PointD> v)
        {
            int n = v.Count;
            var start = new PointD[n];
            var end = new PointD[n];
            var curves = new List<Curve>();
            for (int i = 0; i < n; i++)
            {
                PointD pin = v[i] - v[(i + n - 1) % n], pout = v[(i + 1) % n] - v[i];
                double turn = Math.Abs(Math.Atan2(pin.x * pout.y - pin.y * pout.x, pin.x * pout.x + pin.y * pout.y));
                double reach = turn > Alphamax * Math.PI / 3 ? 0 : Math.Min(pin.Length, pout.Length) / 2;
                start[i] = v[i] - reach / pin.Length * pin;
                end[i] = v[i] + reach / pout.Length * pout;
            }
            for (int i = 0; i < n; i++)
            {
                if ((end[i] - start[i]).Length > 0)
                    curves.Add(new Curve(CurveKind.Bezier, start[i], start[i] + 2.0 / 3 * (v[i] - start[i]), end[i] + 2.0 / 3 * (v[i] - end[i]), end[i]));
                PointD next = start[(i + 1) % n];
                if ((next - end[i]).Length > 0)
                    curves.Add(new Curve(CurveKind.Line, end[i], end[i], next, next));
            }
            if (optimize)
                for (int i = 0; i + 1 < curves.Count; )
                {
                    Curve merged;
                    if (Merge(curves[i], curves[i + 1], out merged))
                    {
                        curves[i] = merged;
                        curves.RemoveAt(i + 1);
                    }
                    else i++;
                }
            return curves.ToArray();
        }

        /// <summary>
        /// Replaces two neighbouring lines by one line, or two neighbouring Beziers by one Bezier through
        /// their joint with the same end tangents, when the result stays within Tolerance of both.
        /// </summary>
        private static bool Merge(Curve first, Curve second, out Curve merged)
        {
            merged = new Curve(first.Kind, first.A, first.ControlPointA, second.ControlPointB, second.B);
            if (first.Kind != second.Kind) return false;
            if (first.Kind == CurveKind.Line)
            {
                return Distance(first.B, first.A, second.B) <= Tolerance;
            }
            PointD u1 = first.ControlPointA - first.A, u2 = second.ControlPointB - second.B;
            PointD r = 1.0 / 3 * (8 * first.B - 4 * first.A - 4 * second.B);
            double det = u1.x * u2.y - u1.y * u2.x;
            if (Math.Abs(det) < 1e-9) return false;
            double alpha = (r.x * u2.y - r.y * u2.x) / det, beta = (u1.x * r.y - u1.y * r.x) / det;
            if (alpha <= 0 || beta <= 0) return false;
            merged.ControlPointA = first.A + alpha * u1;
            merged.ControlPointB = second.B + beta * u2;
            foreach (Curve part in new[] { first, second })
                for (double t = 0.25; t < 1; t += 0.25)
                {
                    double nearest = double.MaxValue;
                    for (int k = 0; k <= 40; k++)
                        nearest = Math.Min(nearest, (merged.At(k / 40.0) - part.At(t)).Length);
                    if (nearest > Tolerance) return false;
                }
            return true;
        }

        #endregion
    }
}
