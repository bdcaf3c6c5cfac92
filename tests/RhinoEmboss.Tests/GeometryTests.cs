/*
 * Checks that SortCurvesOneLevel keeps the curves that are inside no other curve as top curves, in
 * input order, and lists under each top curve the curves it fully contains.
 */
using System.Linq;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class GeometryTests
    {
        static PolylineCurve Square(double x0, double y0, double size) => new PolylineCurve(new[]
        {
            new Point3d(x0, y0, 0), new Point3d(x0 + size, y0, 0), new Point3d(x0 + size, y0 + size, 0),
            new Point3d(x0, y0 + size, 0), new Point3d(x0, y0, 0)
        });

        [Fact]
        public void NestsHolesUnderTheCurvesThatContainThem()
        {
            PolylineCurve outer = Square(0, 0, 10), hole = Square(2, 2, 2), apart = Square(20, 0, 5), crossing = Square(8, 8, 4);
            var sorted = new SortCurvesOneLevel(new[] { outer, hole, apart, crossing }).Curves;

            // The crossing square overlaps the outer one without lying inside it, so it stays a
            // top curve of its own rather than a hole.
            Assert.Equal(new[] { outer, apart, crossing }, sorted.Select(n => n.TopCurve));
            Assert.Equal(new[] { hole }, sorted[0].InsideCurves);
            Assert.Empty(sorted[1].InsideCurves);
            Assert.Empty(sorted[2].InsideCurves);
        }
    }
}
