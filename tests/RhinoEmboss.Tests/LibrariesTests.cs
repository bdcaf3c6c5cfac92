using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using RhinoEmboss.Commands;
using RhinoEmboss.Commands.TextureCreator;
using RhinoEmboss.Kernel.Libraries;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The brush and texture libraries in folders of the test's HOME, as the plug-in's start-up sets them.
    /// </summary>
    public class LibrariesTests
    {
        private readonly RhinoEmbossPlugIn _plugIn = RhinoEmbossPlugIn.ThePlugIn ?? new RhinoEmbossPlugIn();

        public LibrariesTests()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            _plugIn.BrushesFolder = Directory.CreateDirectory(Path.Combine(home, "Brushes")).FullName;
            _plugIn.TexturesFolder = Directory.CreateDirectory(Path.Combine(home, "Textures")).FullName;
            _plugIn.TempFolder = Directory.CreateDirectory(Path.Combine(home, "Temp")).FullName;
            _plugIn.BrushLibrary = new BrushLibrary(true);
            _plugIn.TextureLibrary = new TexturesLibrary();
        }

        private static void Select(GeometryBase geometry)
        {
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            Guid id = geometry is Mesh mesh ? RhinoDoc.ActiveDoc.Objects.AddMesh(mesh) : RhinoDoc.ActiveDoc.Objects.AddCurve((Curve)geometry);
            RhinoDoc.ActiveDoc.Objects.Select(id, true);
        }

        [Fact]
        public void BrushFromACurveIsSavedAtShutDownAndRemovedWithItsFile()
        {
            Select(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 0, 0) }));
            typeof(Command).GetMethod("RunCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CreateBrushByCurve(), new object[] { RhinoDoc.ActiveDoc, RunMode.Interactive });
            _plugIn.BrushLibrary.SaveUnsaved();

            var reloaded = new BrushLibrary(true);
            var brush = Assert.Single(reloaded.Brushes);
            Assert.Equal("B001", brush.Name);
            Assert.Equal(1.0, brush.Curve.GetBoundingBox(true).Max.X, 6);

            reloaded.DeleteByName(brush.Name);
            Assert.Empty(new BrushLibrary(true).Brushes);
        }

        [Fact]
        public void AddedTextureIsListedAndRemovedWithItsFile()
        {
            string file = Path.Combine(_plugIn.TempFolder, "Stripes.png");
            new Bitmap(8, 8).Save(file);

            Assert.True(_plugIn.TextureLibrary.AddNewTexture(file));
            Assert.Contains("Stripes", _plugIn.TextureLibrary.Textures.Select(t => t.Name));

            _plugIn.TextureLibrary.DeleteByName("Stripes");
            Assert.Empty(new TexturesLibrary().Textures);
        }

        [Fact]
        public void TextureCreatorMakesAHeightImageOfThePickedMesh()
        {
            var mesh = new Mesh();
            mesh.Vertices.Add(new Point3d(0, 0, 0));
            mesh.Vertices.Add(new Point3d(4, 0, 1));
            mesh.Vertices.Add(new Point3d(4, 4, 2));
            mesh.Vertices.Add(new Point3d(0, 4, 1));
            mesh.Faces.AddFace(0, 1, 2, 3);
            Select(mesh);
            var control = new TextureCreatorUserControl();
            // The mapper reports its progress from the worker thread: the bar must be reached through the window's thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (var form = new Form())
                {
                    form.Controls.Add(control);
                    form.Show();
                    ((Button)typeof(TextureCreatorUserControl).GetField("button_apply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).PerformClick();
                    var picture = (PictureBox)typeof(TextureCreatorUserControl).GetField("picture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                    for (int i = 0; i < 500 && picture.Image == null; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                    Assert.NotNull(picture.Image);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void HeightImageIsTheMeshSeenFromAboveInTheAskedSize()
        {
            // A 40 x 20 plate rising along x, with a block 5 high over x 2..10, y 12..18.
            var mesh = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 40), new Interval(0, 20), 20, 10);
            for (int k = 0; k < mesh.Vertices.Count; k++)
            {
                Point3f p = mesh.Vertices[k];
                mesh.Vertices[k] = new Point3f(p.X, p.Y, p.X / 40 + (p.X >= 2 && p.X <= 10 && p.Y >= 12 && p.Y <= 18 ? 5 : 0));
            }
            var maker = new Kernel.From3DtoBitmap(Plane.WorldXY, mesh.GetBoundingBox(true), mesh, new Size(200, 100));
            Assert.True(maker.Compute());

            Bitmap image = maker.Bitmap;
            Assert.Equal(new Size(200, 100), image.Size);
            Assert.True(image.GetPixel(30, 25).R > 200);
            Assert.True(image.GetPixel(5, 95).R < image.GetPixel(190, 95).R);
            Assert.True(image.GetPixel(190, 95).R < 100);
        }

        private static T Field<T>(TextureCreatorUserControl control, string name)
        {
            return (T)typeof(TextureCreatorUserControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        [Fact]
        public void TextureCreatorRatioFollowsEachChangeOfWidthAndHeightUpToTheirLimit()
        {
            var control = new TextureCreatorUserControl();
            using (var form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                NumericUpDown width = Field<NumericUpDown>(control, "numeric_width"), height = Field<NumericUpDown>(control, "numeric_height");
                width.Value = 300;
                Assert.Equal(300, height.Value);
                height.Value = 310;
                Assert.Equal(310, width.Value);
                width.Value = 320;
                Assert.Equal(320, height.Value);

                Button ratio = Field<Button>(control, "button_ratio");
                ratio.PerformClick();
                height.Value = 10;
                ratio.PerformClick();
                width.Value = 100;
                Assert.Equal(0, height.Value);
                width.Value = 110;
                Assert.Equal(10, height.Value);
            }
        }

        [Fact]
        public void ABrushFileHoldingATypeThatNoBrushHoldsIsNotRead()
        {
            var brush = new Kernel.BrushTemplate(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 0, 0) }), "Foreign");
            brush.Curve.UserDictionary.Set("Extra", new Mesh());
            Assert.True(brush.Save());
            try
            {
                Assert.Null(new BrushLibrary(true).FindByName("Foreign"));
            }
            finally
            {
                File.Delete(Path.Combine(_plugIn.BrushesFolder, "Foreign.zBRUSH"));
            }
        }

        [Fact]
        public void BrushFromACurveWhosePlaneFacesMinusXFillsTheUnitSquare()
        {
            // A triangle in the plane x = 0, run so that its plane's normal points along -X.
            Select(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(0, 2, 3), new Point3d(0, 4, 0), new Point3d(0, 0, 0) }));
            typeof(Command).GetMethod("RunCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CreateBrushByCurve(), new object[] { RhinoDoc.ActiveDoc, RunMode.Interactive });

            BoundingBox box = Assert.Single(_plugIn.BrushLibrary.Brushes).Curve.GetBoundingBox(true);
            Assert.Equal(new[] { 1.0, 1.0, 0.0 }, new[] { Math.Round(box.Max.X, 6), Math.Round(box.Max.Y, 6), Math.Round(box.Max.Z, 6) });
        }
    }
}
