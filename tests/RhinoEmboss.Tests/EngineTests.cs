/*
 * Drives EmbossProject through its public calls. Each test builds a fresh project on a new
 * plug-in, adds operations whose curves are placed in the active document, and starts a preview or
 * bake. The test then pumps the WinForms message loop until the matching event fires. Heights come
 * back as a row-major float array 100 wide, and the expected values are traced from the
 * operations' heights, ZStarts and curve positions. The last tests check the mesh-to-height-image
 * maker and LockBitmap on their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Interfaces;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.Kernel.Operations;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The relief engine on a 100 x 60 work area of one pixel per unit, its lowest corner at the origin.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// The project is stored on the new plug-in so the engine finds both the project and the
        /// brush library there. All 27 brushes are the same ramp, so whichever index an operation
        /// picks yields the same profile.
        /// </summary>
        static EmbossProject NewProject(ProjectCapType capType = ProjectCapType.None)
        {
            var plugIn = new RhinoEmbossPlugIn { BrushLibrary = new BrushLibrary() };
            // A brush rising along (0,0) (0.5,0.75) (1,1); the sculpt tool takes the 27th.
            var ramp = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(0.5, 0.75, 0), new Point3d(1, 1, 0) });
            for (int i = 0; i < 27; i++) plugIn.BrushLibrary.Brushes.Add(new BrushTemplate(ramp, "ramp" + i));
            plugIn.Project = new EmbossProject(100, 60, 100, 60, 1, ProjectPosition.BottomLeft, capType);
            return plugIn.Project;
        }

        /// <summary>
        /// Adds a closed five-point polyline with corners (x0, y0) and (x1, y1) to the active
        /// document and returns its id, which operations refer to through CurvesID.
        /// </summary>
        static Guid Rectangle(double x0, double y0, double x1, double y1) =>
            RhinoDoc.ActiveDoc.Objects.AddCurve(new PolylineCurve(new[] { new Point3d(x0, y0, 0), new Point3d(x1, y0, 0), new Point3d(x1, y1, 0), new Point3d(x0, y1, 0), new Point3d(x0, y0, 0) }));

        /// <summary>
        /// Gives the operation exactly one rectangle before adding it to the project. The operation
        /// is returned so a test can change it or remove it later.
        /// </summary>
        static T Add<T>(EmbossProject project, T operation, double x0, double y0, double x1, double y1) where T : EmbossOperation
        {
            operation.CurvesID = new List<Guid> { Rectangle(x0, y0, x1, y1) };
            project.AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// Pumps the message loop every 5 ms for up to 60 s, so work handed back to this thread can
        /// run. The final assert fails the test when the time runs out.
        /// </summary>
        static void Wait(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }

        static float[] Preview(EmbossProject project)
        {
            // The handler is attached before Preview starts so a quick finish is not missed. It is
            // detached afterwards so a later preview cannot set this flag.
            bool finished = false;
            EventHandler handler = (s, e) => finished = true;
            project.OnComputeFinish += handler;
            Assert.True(project.Preview());
            Wait(() => finished);
            project.OnComputeFinish -= handler;
            return project.HeightsDataForShader;
        }

        /// <summary>
        /// Row-major lookup in the 100-wide grid. For example, (50, 30) reads index 3050.
        /// </summary>
        static float At(float[] heights, int x, int y) => heights[y * 100 + x];

        [Fact]
        public void PreviewRaisesTheInsideOfTheCurveByExtrudeAndByProfile()
        {
            EmbossProject project = NewProject();
            var extrude = Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 20, 80, 40);
            float[] heights = Preview(project);
            // Inside the rectangle the height is 2. At y = 10 (below the rectangle) and x = 19
            // (just left of its edge at 20) it stays 0.
            Assert.Equal(2, At(heights, 50, 30));
            Assert.Equal(0, At(heights, 50, 10));
            Assert.Equal(0, At(heights, 19, 30));

            project.Operations.Remove(extrude);
            Add(project, new EmbossOperationByProfile { Offset = 8, Height = 4 }, 20, 20, 80, 40);
            heights = Preview(project);
            // Pixel x lies x + 0.5 - 20 from the left edge; the brush is scaled to 8 wide and 4 high.
            foreach (int x in new[] { 20, 22, 24, 26 })
            {
                // The ramp climbs 1.5 per unit up to t = 0.5, then 0.5 per unit. At x = 22, t =
                // 2.5 / 8 = 0.3125, so the brush gives 0.469 and the height is 1.875. At x = 26, t
                // = 0.8125, so the brush gives 0.906 and the height is 3.625.
                double t = (x + 0.5 - 20) / 8, brush = t < 0.5 ? 1.5 * t : 0.75 + 0.5 * (t - 0.5);
                Assert.Equal(4 * brush, At(heights, x, 30), 2);
            }
            // x = 50 lies 30 past the edge, well beyond the 8-unit profile, so it takes the full
            // height of 4.
            Assert.Equal(4, At(heights, 50, 30), 3);
            Assert.Equal(0, At(heights, 10, 30));
        }

        [Fact]
        public void OperationTypesCombineFromTheirZStart()
        {
            // The first extrude reaches 2 over x 20..60. The second reaches ZStart + Height = 1.5
            // over x 40..80. Pixel 50 lies under both and pixel 70 under the second only. For
            // example, Add gives 2 + 1.5 = 3.5 and 0 + 1.5 = 1.5, while Substract gives 2 − 1.5 =
            // 0.5 and 0 − 1.5 = −1.5.
            var expected = new Dictionary<OperationType, float[]>
            {
                { OperationType.Add, new[] { 3.5f, 1.5f } }, { OperationType.Substract, new[] { 0.5f, -1.5f } },
                { OperationType.UnionHighest, new[] { 2f, 1.5f } }, { OperationType.UnionLowest, new[] { 1.5f, 0f } },
                { OperationType.Absolute, new[] { 1.5f, 1.5f } },
            };
            EmbossProject project = NewProject();
            Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 20, 60, 40);
            var second = Add(project, new EmbossOperationExtrude { Height = 0.5, ZStart = 1 }, 40, 20, 80, 40);
            foreach (var rule in expected)
            {
                // Only the second operation's type changes, so each preview recombines the same
                // two shapes.
                second.OperationType = rule.Key;
                float[] heights = Preview(project);
                Assert.Equal(rule.Value, new[] { At(heights, 50, 30), At(heights, 70, 30) });
            }
            project.DeleteBase = true;
            // With DeleteBase set, the pixel at (10, 10) lies outside every curve and must come
            // back as NaN.
            Assert.True(float.IsNaN(At(Preview(project), 10, 10)));
        }

        [Theory]
        [InlineData(ProjectCapType.Core, 0)]
        [InlineData(ProjectCapType.Thickness, 3)]
        public void BakedMeshCarriesTheHeightsOverAClosedBase(ProjectCapType capType, float depth)
        {
            // Set before the project is made. The Thickness case then expects its base at z = −3,
            // while the Core case expects the base at 0.
            Settings.LastMeshThickness = 3;
            EmbossProject project = NewProject(capType);
            Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 20, 80, 40);
            bool generated = false;
            project.OnMeshGenerated += (s, e) => generated = true;
            project.CreateRhinoGeometry();
            Wait(() => generated);

            var mesh = (Mesh)project.Geometry;
            float[] heights = project.HeightsDataForShader;
            // The mesh holds two layers of one vertex per pixel: 2 × 100 × 60 = 12000 vertices.
            // The top layer comes first, then the base layer in the same order.
            Assert.Equal(2 * heights.Length, mesh.Vertices.Count);
            for (int k = 0; k < heights.Length; k++)
            {
                Point3f top = mesh.Vertices[k];
                // Mapping each top vertex back through the bitmap point to a 1D index must give k.
                // This shows vertex k sits over pixel k, so its Z can be compared with heights[k].
                Assert.Equal(k, project.Get1DPositionFrom2D(project.GetPointOnBitmapFromPoint3D(new Point3d(top.X, top.Y, 0)).X, project.GetPointOnBitmapFromPoint3D(new Point3d(top.X, top.Y, 0)).Y));
                Assert.Equal(heights[k], top.Z);
                Assert.Equal(-depth, mesh.Vertices[heights.Length + k].Z);
            }
            Assert.Equal(2, heights.Max());
        }

        [Fact]
        public void GreyScaleBitmapFollowsTheHeights()
        {
            EmbossProject project = NewProject();
            Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 10, 80, 25);
            Preview(project);
            Bitmap bitmap = null;
            project.OnGrayScaleComputingFinish += (s, e) => bitmap = (Bitmap)e.Object;
            project.GetBitmapGrayScale();
            // The grey-scale image is handed over through the event's Object, so the test waits
            // for it to be non-null.
            Wait(() => bitmap != null);
            // The image's top row is the work area's highest Y.
            Assert.Equal(255, bitmap.GetPixel(50, 59 - 15).R);
            Assert.Equal(0, bitmap.GetPixel(50, 15).R);
        }

        [Fact]
        public void StrokesRaiseAndSmoothTheHeightsInPlace()
        {
            EmbossProject project = NewProject();
            var sculpt = new EmbossOperationSculpt { Size = 10, Height = 1, Enable = true };
            var smooth = new EmbossOperationSmooth { Size = 10, Enable = true };
            project.AddOperation(sculpt);
            project.AddOperation(smooth);
            // The stroke runs from x 52 to 48 along y = 30, with size 10 and height 1.
            project.UpdateHeightsDataForShader(sculpt, new List<Point3d> { new Point3d(52, 30, 0), new Point3d(48, 30, 0) });
            // The heights are copied because the smoothing below changes the same array in place.
            float[] raised = (float[])project.HeightsDataForShader.Clone();
            Assert.True(raised.Max() > 0.5);
            // The pixel at (50, 40) is 10 units off the stroke line and must stay at 0.
            Assert.Equal(0, At(raised, 50, 40));

            project.SmoothHeight(smooth, new Point3d(50, 30, 0));
            float[] smoothed = project.HeightsDataForShader;
            // Smoothing around the stroke's middle must lower the peak. The operation records
            // exactly one step.
            Assert.True(smoothed.Max() < raised.Max());
            Assert.Single(smooth.Steps);
        }

        [Fact]
        public void GeometryAndOutlineRaiseThePixelsUnderTheirMeshes()
        {
            EmbossProject project = NewProject();
            // A box from (20,5,1) to (60,25,3).
            var box = new Mesh();
            foreach (int z in new[] { 1, 3 })
            {
                foreach (var p in new[] { new Point3d(20, 5, z), new Point3d(60, 5, z), new Point3d(60, 25, z), new Point3d(20, 25, z) }) box.Vertices.Add(p);
            }
            // The faces are the bottom, top and four sides, each given as a quad by vertex index.
            // The first four vertices are at z = 1 and the last four at z = 3.
            foreach (var f in new[] { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } }) box.Faces.AddFace(f[0], f[1], f[2], f[3]);
            var geometry = new EmbossOperationBasedOnGeometry { GeometryIds = new List<Guid> { RhinoDoc.ActiveDoc.Objects.AddMesh(box) } };
            project.AddOperation(geometry);
            // A tent over the chord y = 45 from x = 30 to 70, 10 high, turned about that chord.
            var outline = new Resources.OutlineOperation();
            outline.CurvesID = new List<Guid> { RhinoDoc.ActiveDoc.Objects.AddCurve(new PolylineCurve(new[] { new Point3d(30, 45, 0), new Point3d(50, 55, 0), new Point3d(70, 45, 0) })) };
            project.AddOperation(outline);
            float[] heights = Preview(project);
            // With the default side the box's top at z 3 is taken. The pixel at (40, 30) lies
            // outside the box's y range of 5..25.
            Assert.Equal(3, At(heights, 40, 15), 3);
            Assert.Equal(0, At(heights, 40, 30));
            // The apex (50, 55) lies 10 from the chord. At x = 40 the polyline is at y = 50, 5
            // from the chord, which gives 5. The point (50, 58) lies beyond the outline, so it
            // stays 0.
            Assert.Equal(10, At(heights, 50, 45), 0);
            Assert.Equal(5, At(heights, 40, 45), 0);
            Assert.Equal(0, At(heights, 50, 58));

            geometry.Side = Side.Down;
            // Side.Down takes the box's bottom at z 1 instead.
            Assert.Equal(1, At(Preview(project), 40, 15), 3);
        }

        [Fact]
        public void BasicTakesThePlacedImageAndHeightFieldItsTextureInsideTheCurves()
        {
            EmbossProject project = NewProject();
            // The placed image covers the work area: white in its upper half, grey below.
            project.PlaceImageBitmap = new Bitmap(100, 60);
            using (var g = Graphics.FromImage(project.PlaceImageBitmap))
            {
                // Grey 102 is 0.4 of 255, so the operation's height of 2 gives 0.8 there.
                g.Clear(Color.FromArgb(102, 102, 102));
                g.FillRectangle(Brushes.White, 0, 0, 100, 30);
            }
            project.PlaceImageMesh = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 100), new Interval(0, 60), 1, 1);
            var basic = Add(project, new Resources.EmbossOperationBasic { Height = 2 }, 20, 10, 80, 50);
            float[] heights = Preview(project);
            // Image rows 0..29 map to the work area's upper half, so (50, 45) is white and gets 2.
            // The point (50, 15) is grey and gets 0.8. The point (10, 45) lies outside the curve
            // and gets 0.
            Assert.Equal(new[] { 2f, 0.8f, 0f }, new[] { At(heights, 50, 45), At(heights, 50, 15), At(heights, 10, 45) });

            project.Operations.Remove(basic);
            // A 2 x 2 texture, white at its top left, tiled every 50 along X.
            var texture = new Bitmap(2, 2);
            texture.SetPixel(0, 0, Color.White);
            Add(project, new EmbossOperationHeightField { Height = 3, BitmapInput = texture, IntervalX = new Interval(0, 50) }, 10, 10, 90, 50);
            heights = Preview(project);
            // x = 20 and x = 70 are 50 apart, so they fall on the same white texel. x = 30 and the
            // lower half at y = 15 fall on dark texels. x = 5 is outside the curve.
            Assert.Equal(new[] { 3f, 0f, 3f, 0f, 0f }, new[] { At(heights, 20, 45), At(heights, 30, 45), At(heights, 70, 45), At(heights, 20, 15), At(heights, 5, 45) });
        }

        [Fact]
        public void NestedCurvesCutHolesAndRaiseIslandsUnlessTheInsideIsDeleted()
        {
            EmbossProject project = NewProject();
            // An outline, a hole in it and an island in the hole.
            var extrude = new EmbossOperationExtrude { Height = 2, CurvesID = new List<Guid> { Rectangle(10, 5, 90, 55), Rectangle(30, 15, 70, 45), Rectangle(45, 25, 55, 35) } };
            project.AddOperation(extrude);
            Func<float[]> row = () => { float[] h = Preview(project); return new[] { At(h, 20, 30), At(h, 35, 30), At(h, 50, 30) }; };
            Assert.Equal(new[] { 2f, 0f, 2f }, row());
            extrude.DeleteInsideNestedCurves = true;
            // With the inside deleted, only the outermost curve counts, so all three pixels are
            // raised.
            Assert.Equal(new[] { 2f, 2f, 2f }, row());
        }

        [Fact]
        public void GeometryBelowZeroKeepsItsHeightsAndItsCachesFollowItsIds()
        {
            EmbossProject project = NewProject();
            // A plate over x 20..60, y 5..25, rising from z -3 to -1 along x.
            var plate = new Mesh();
            foreach (var p in new[] { new Point3d(20, 5, -3), new Point3d(60, 5, -1), new Point3d(60, 25, -1), new Point3d(20, 25, -3) }) plate.Vertices.Add(p);
            plate.Faces.AddFace(0, 1, 2, 3);
            var geometry = new EmbossOperationBasedOnGeometry { OperationType = OperationType.Absolute, GeometryIds = new List<Guid> { RhinoDoc.ActiveDoc.Objects.AddMesh(plate) } };
            project.AddOperation(geometry);
            // z runs linearly from −3 at x 20 to −1 at x 60, so x = 40 gives −2. Absolute keeps
            // the negative value. The range allows for sampling.
            Assert.InRange(At(Preview(project), 40, 15), -2.1, -1.9);
            // The same instance on both calls shows the mesh is built once and then reused.
            Assert.Same(geometry.GetGeomtryMesh(), geometry.GetGeomtryMesh());

            geometry.GeometryIds = new List<Guid>();
            // Clearing the ids must drop the cached outline as well, so no curves are returned.
            Assert.Null(geometry.GetOutLineCurves());
        }

        [Fact]
        public void GreyHeightImageOfATriangleLeavesThePixelsOffItBlack()
        {
            var triangle = new Mesh();
            foreach (var p in new[] { new Point3d(0, 0, 0), new Point3d(20, 0, 0), new Point3d(0, 20, 4) }) triangle.Vertices.Add(p);
            triangle.Faces.AddFace(0, 1, 2);
            // The triangle covers the lower-left half of a 20 x 20 area. Pixel (19, 19) lies at
            // its far corner, off the triangle.
            var maker = new From3DtoBitmap2(triangle, new Size(20, 20), true);
            Assert.True(maker.Compute());
            Assert.Equal(Color.Black.ToArgb(), maker.Bitmap.GetPixel(19, 19).ToArgb());
        }

        [Fact]
        public void LockBitmapWritesThePixelItIsGivenInA24BitImage()
        {
            // Rows of 5 pixels at 3 bytes are padded from 15 to 16 bytes.
            var bitmap = new Bitmap(5, 3, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            var locked = new LockBitmap(bitmap);
            locked.LockBits();
            locked.SetPixel(4, 2, Color.Red);
            locked.UnlockBits();
            // Unlocking copies the locked bytes back to the image, so the read comes after
            // UnlockBits.
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(4, 2).ToArgb());
        }
    }
}
