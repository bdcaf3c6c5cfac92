using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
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
        static EmbossProject NewProject(ProjectCapType capType = ProjectCapType.None)
        {
            var plugIn = new RhinoEmbossPlugIn { BrushLibrary = new BrushLibrary() };
            // A brush rising along (0,0) (0.5,0.75) (1,1); the sculpt tool takes the 27th.
            var ramp = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(0.5, 0.75, 0), new Point3d(1, 1, 0) });
            for (int i = 0; i < 27; i++) plugIn.BrushLibrary.Brushes.Add(new BrushTemplate(ramp, "ramp" + i));
            plugIn.Project = new EmbossProject(100, 60, 100, 60, 1, ProjectPosition.BottomLeft, capType);
            return plugIn.Project;
        }

        static T Add<T>(EmbossProject project, T operation, double x0, double y0, double x1, double y1) where T : EmbossOperation
        {
            var rectangle = new PolylineCurve(new[] { new Point3d(x0, y0, 0), new Point3d(x1, y0, 0), new Point3d(x1, y1, 0), new Point3d(x0, y1, 0), new Point3d(x0, y0, 0) });
            operation.CurvesID = new List<Guid> { RhinoDoc.ActiveDoc.Objects.AddCurve(rectangle) };
            project.AddOperation(operation);
            return operation;
        }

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
            bool finished = false;
            EventHandler handler = (s, e) => finished = true;
            project.OnComputeFinish += handler;
            Assert.True(project.Preview());
            Wait(() => finished);
            project.OnComputeFinish -= handler;
            return project.HeightsDataForShader;
        }

        static float At(float[] heights, int x, int y) => heights[y * 100 + x];

        [Fact]
        public void PreviewRaisesTheInsideOfTheCurveByExtrudeAndByProfile()
        {
            EmbossProject project = NewProject();
            var extrude = Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 20, 80, 40);
            float[] heights = Preview(project);
            Assert.Equal(2, At(heights, 50, 30));
            Assert.Equal(0, At(heights, 50, 10));
            Assert.Equal(0, At(heights, 19, 30));

            project.Operations.Remove(extrude);
            var profile = Add(project, new EmbossOperationByProfile { Offset = 8, Height = 4 }, 20, 20, 80, 40);
            heights = Preview(project);
            // Pixel x lies x + 0.5 - 20 from the left edge; the brush is scaled to 8 wide and 4 high.
            foreach (int x in new[] { 20, 22, 24, 26 })
            {
                double t = (x + 0.5 - 20) / 8, brush = t < 0.5 ? 1.5 * t : 0.75 + 0.5 * (t - 0.5);
                Assert.Equal(4 * brush, At(heights, x, 30), 2);
            }
            Assert.Equal(4, At(heights, 50, 30), 3);
            Assert.Equal(0, At(heights, 10, 30));
        }

        [Fact]
        public void OperationTypesCombineFromTheirZStart()
        {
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
                second.OperationType = rule.Key;
                float[] heights = Preview(project);
                Assert.Equal(rule.Value, new[] { At(heights, 50, 30), At(heights, 70, 30) });
            }
            project.DeleteBase = true;
            Assert.True(float.IsNaN(At(Preview(project), 10, 10)));
        }

        [Fact]
        public void BakedMeshCarriesTheHeightsOverAClosedBase()
        {
            EmbossProject project = NewProject(ProjectCapType.Core);
            Add(project, new EmbossOperationExtrude { Height = 2 }, 20, 20, 80, 40);
            bool generated = false;
            project.OnMeshGenerated += (s, e) => generated = true;
            project.CreateRhinoGeometry();
            Wait(() => generated);

            var mesh = (Mesh)project.Geometry;
            float[] heights = project.HeightsDataForShader;
            Assert.Equal(2 * heights.Length, mesh.Vertices.Count);
            for (int k = 0; k < heights.Length; k++)
            {
                Point3f top = mesh.Vertices[k];
                Assert.Equal(k, project.Get1DPositionFrom2D(project.GetPointOnBitmapFromPoint3D(new Point3d(top.X, top.Y, 0)).X, project.GetPointOnBitmapFromPoint3D(new Point3d(top.X, top.Y, 0)).Y));
                Assert.Equal(heights[k], top.Z);
                Assert.Equal(0, mesh.Vertices[heights.Length + k].Z);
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
            project.UpdateHeightsDataForShader(sculpt, new List<Point3d> { new Point3d(52, 30, 0), new Point3d(48, 30, 0) });
            float[] raised = (float[])project.HeightsDataForShader.Clone();
            Assert.True(raised.Max() > 0.5);
            Assert.Equal(0, At(raised, 50, 40));

            project.SmoothHeight(smooth, new Point3d(50, 30, 0));
            float[] smoothed = project.HeightsDataForShader;
            Assert.True(smoothed.Max() < raised.Max());
            Assert.Single(smooth.Steps);
        }
    }
}
