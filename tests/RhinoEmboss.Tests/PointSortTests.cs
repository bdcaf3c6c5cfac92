/*
 * Sorts three points with PointSort by X, then by Y, and checks that the chosen coordinate ends up
 * ascending.
 */
using System;
using System.Drawing;
using RhinoEmboss.Kernel;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class PointSortTests
    {
        [Fact]
        public void SortsPointsByTheChosenAxis()
        {
            var points = new[] { new PointF(3, 1), new PointF(1, 3), new PointF(2, 2) };
            Array.Sort(points, new PointSort(PointSort.Mode.X));
            Assert.Equal(new[] { 1f, 2f, 3f }, Array.ConvertAll(points, p => p.X));
            // After the X sort the Y values run 3, 2, 1, so this pass has to reverse the array.
            Array.Sort(points, new PointSort(PointSort.Mode.Y));
            Assert.Equal(new[] { 1f, 2f, 3f }, Array.ConvertAll(points, p => p.Y));
        }
    }
}
