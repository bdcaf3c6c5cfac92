/*
 * Draws a test image with GDI+, saves it as a PNG in the temp folder, traces it with
 * IXVANORRaster2Vector and checks the curves that Compute produces. The image has four boundaries:
 * the ring's outer and inner edges, the square and the speck. So the joined curves number 4, or 3
 * once the cleaning size removes the speck. Further tests trace the same pixels from an in-memory
 * bitmap and check that the image mesh keeps its fitted size.
 */
using System.Drawing;
using System.IO;
using Rhino.Geometry;
using RhinoEmboss.Commands.Raster2Vector;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class Raster2VectorTests
    {
        /// <summary>
        /// A black ring, a black square and a 2 x 2 speck on a white 200 x 100 image, traced with the
        /// panel's default settings.
        /// </summary>
        private static IXVANORRaster2Vector Trace(int cleaningPixel)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (var bitmap = new Bitmap(200, 100))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.FillEllipse(Brushes.Black, 10, 10, 80, 80);
                    g.FillEllipse(Brushes.White, 30, 30, 40, 40);
                    g.FillRectangle(Brushes.Black, 130, 30, 50, 40);
                    g.FillRectangle(Brushes.Black, 150, 90, 2, 2);
                }
                bitmap.Save(file);
            }
            var trace = new IXVANORRaster2Vector { FileImage = file, SmoothFactor = 50, CleaningPixel = cleaningPixel, Tolerance = 0.25, CornerTolerance = 1 };
            trace.Compute();
            return trace;
        }

        [Fact]
        public void TracesClosedOutlinesWithTheSquaresCornerInTheImagesPlace()
        {
            IXVANORRaster2Vector trace = Trace(1);

            // JoinCurves merges the traced pieces into whole boundaries, so the count is of
            // outlines, not of segments.
            Curve[] outlines = Curve.JoinCurves(trace.Curves);
            Assert.Equal(4, outlines.Length);
            // The 200-pixel width fitted to 100 units gives 0.5 units per pixel around the centre.
            // So pixel (130, 30) maps to x = 130·0.5 − 50 = 15 and y = 25 − 30·0.5 = 10.
            Assert.All(outlines, c => Assert.True(c.IsClosed));
            // Pixel corner (130, 30) of the image fitted to 100 units around the origin, y up.
            Assert.Contains(trace.Curves, c => (c.PointAtStart - new Point3d(15, 10, 0)).Length < 1e-9);
        }

        [Fact]
        public void ALargerCleaningDropsTheSpeck()
        {
            Assert.Equal(3, Curve.JoinCurves(Trace(5).Curves).Length);
        }

        [Fact]
        public void ABitmapInMemoryIsTracedToo()
        {
            // Reuses the PNG written by a file trace, so both paths read the same pixels.
            using (var bitmap = new Bitmap(Trace(1).FileImage))
            {
                var trace = new IXVANORRaster2Vector(bitmap) { SmoothFactor = 50, CleaningPixel = 1, Tolerance = 0.25, CornerTolerance = 1 };
                trace.Compute();
                Assert.Equal(4, Curve.JoinCurves(trace.Curves).Length);
            }
        }

        [Fact]
        public void TheImageMeshAfterATraceIsStillTheImageFittedTo100Units()
        {
            IXVANORRaster2Vector trace = Trace(1);
            trace.ComputeMeshImage();
            BoundingBox box = trace.MeshImage.GetBoundingBox(true);
            // The image is twice as wide as it is high, so fitting it 100 units wide makes it 50
            // high.
            Assert.Equal(100, box.Max.X - box.Min.X, 6);
            Assert.Equal(50, box.Max.Y - box.Min.Y, 6);
        }
    }
}
