/*
 * Tests the brush and texture libraries, the commands and controls that fill them, and the
 * mesh-to-height-image makers. The libraries keep their entries as files in the folders set up by
 * the constructor, so a test reloads a fresh library to see what reached disk, and a test that
 * writes a file removes it. Dialogs that ask or report are answered by a timer that runs while the
 * modal loop pumps messages. Private fields and protected methods are reached by reflection.
 */
using System;
using System.Collections.Generic;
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
using RhinoEmboss.Kernel;
using RhinoEmboss.Kernel.Libraries;
using RhinoEmboss.UI.Dialogs;
using RhinoEmboss.UI.Settings;
using Xunit;

namespace RhinoEmboss.Tests
{
    /// <summary>
    /// The brush and texture libraries in folders of the test's HOME, as the plug-in's start-up sets them.
    /// </summary>
    public class LibrariesTests
    {
        /// <summary>
        /// Reuses the plug-in instance when one exists, otherwise makes one. The folders and
        /// libraries set below go on that instance.
        /// </summary>
        private readonly RhinoEmbossPlugIn _plugIn = RhinoEmbossPlugIn.ThePlugIn ?? new RhinoEmbossPlugIn();

        public LibrariesTests()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            _plugIn.UserFolder = home;
            _plugIn.BrushesFolder = Directory.CreateDirectory(Path.Combine(home, "Brushes")).FullName;
            _plugIn.TexturesFolder = Directory.CreateDirectory(Path.Combine(home, "Textures")).FullName;
            _plugIn.TempFolder = Directory.CreateDirectory(Path.Combine(home, "Temp")).FullName;
            // Both libraries are rebuilt after the folders change, so they read the HOME folders
            // set just above.
            _plugIn.BrushLibrary = new BrushLibrary(true);
            _plugIn.TextureLibrary = new TexturesLibrary();
        }

        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Hands each modal window (message box, file dialog) to answer while the returned timer runs.
        /// </summary>
        private static System.Windows.Forms.Timer Answer(Action<Form> answer)
        {
            // Each tick runs on the UI thread, so ticks happen only while messages are pumped, as
            // inside a modal loop. Disposing the returned timer ends the answering.
            var timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (modal != null) answer(modal);
            };
            timer.Start();
            return timer;
        }

        private static void Select(GeometryBase geometry)
        {
            // Clears the selection first, so the command that follows sees only the object added
            // here.
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            Guid id = geometry is Mesh mesh ? RhinoDoc.ActiveDoc.Objects.AddMesh(mesh) : RhinoDoc.ActiveDoc.Objects.AddCurve((Curve)geometry);
            RhinoDoc.ActiveDoc.Objects.Select(id, true);
        }

        [Fact]
        public void BrushFromACurveIsSavedAtShutDownAndRemovedWithItsFile()
        {
            Select(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 0, 0) }));
            // RunCommand is protected on Command, so it is invoked through reflection.
            typeof(Command).GetMethod("RunCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CreateBrushByCurve(), new object[] { RhinoDoc.ActiveDoc, RunMode.Interactive });
            _plugIn.BrushLibrary.SaveUnsaved();

            var reloaded = new BrushLibrary(true);
            var brush = Assert.Single(reloaded.Brushes);
            // The new brush is held in memory until SaveUnsaved writes it. The reload then finds
            // it under the generated name B001.
            Assert.Equal("B001", brush.Name);
            // The triangle is 4 wide, and its maximum X of 1 shows the brush was scaled to unit
            // width.
            Assert.Equal(1.0, brush.Curve.GetBoundingBox(true).Max.X, 6);

            reloaded.DeleteByName(brush.Name);
            // Deleting by name must remove the file too, so a freshly loaded library is empty.
            Assert.Empty(new BrushLibrary(true).Brushes);
        }

        [Fact]
        public void AddedTextureIsListedAndRemovedWithItsFile()
        {
            string file = Path.Combine(_plugIn.TempFolder, "Stripes.png");
            new Bitmap(8, 8).Save(file);

            Assert.True(_plugIn.TextureLibrary.AddNewTexture(file));
            // The texture is listed under its file name without the extension.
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
                    Field<Button>(control, "button_apply").PerformClick();
                    var picture = Field<PictureBox>(control, "picture");
                    // Polls for up to 500 × 10 ms = 5 s.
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
            // The image is 200 x 100 for a 40 x 20 plate, which is 5 pixels per unit.
            var maker = new From3DtoBitmap(Plane.WorldXY, mesh.GetBoundingBox(true), mesh, new Size(200, 100));
            Assert.True(maker.Compute());

            Bitmap image = maker.Bitmap;
            Assert.Equal(new Size(200, 100), image.Size);
            // With the top row at the highest Y, pixel (30, 25) is at x = 6, y = 15, which lies on
            // the block.
            Assert.True(image.GetPixel(30, 25).R > 200);
            Assert.True(image.GetPixel(5, 95).R < image.GetPixel(190, 95).R);
            // Both points on the bottom row are on the ramp. x = 1 must be darker than x = 38, and
            // since the block is about 5 above the ramp's rise of 1, even x = 38 stays dark.
            Assert.True(image.GetPixel(190, 95).R < 100);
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
                // While the ratio is kept, each change of one value sets the other. Starting 1:1,
                // width 300 gives height 300, and so on.
                Assert.Equal(300, height.Value);
                height.Value = 310;
                Assert.Equal(310, width.Value);
                width.Value = 320;
                Assert.Equal(320, height.Value);

                Button ratio = Field<Button>(control, "button_ratio");
                // The ratio button is clicked twice around the height change.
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
        public void BrushManagerRemovesTheSelectedBrushAndItsFile()
        {
            _plugIn.BrushLibrary.SaveOrReplace(new BrushTemplate(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1, 1, 0) }), "Ridge"));
            using (var form = new Form())
            using (Answer(modal => modal.DialogResult = DialogResult.Yes))
            {
                var control = new BrushManagerControl();
                form.Controls.Add(control);
                form.Show();
                control.RefreshBrushes();
                var list = Field<ListView>(control, "beListView1");
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "Ridge").Selected = true;
                Field<Button>(control, "btnRemove").PerformClick();
            }
            Assert.DoesNotContain("Ridge", _plugIn.BrushLibrary.Brushes.Select(b => b.Name));
            // The brush must be gone both from the live library and from disk.
            Assert.DoesNotContain("Ridge", new BrushLibrary(true).Brushes.Select(b => b.Name));
        }

        [Fact]
        public void TextDroppedOnTheBrushManagerAddsNothing()
        {
            int brushes = _plugIn.BrushLibrary.Brushes.Count;
            using (var control = new BrushManagerControl())
            {
                // Carries only text, with no file list, so there is nothing to import.
                var drop = new DragEventArgs(new DataObject(DataFormats.Text, "Ridge"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                // OnDragDrop is protected, so it is invoked through reflection on the list view.
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<ListView>(control, "beListView1"), new object[] { drop });
            }
            Assert.Equal(brushes, _plugIn.BrushLibrary.Brushes.Count);
        }

        [Fact]
        public void CancellingTheAddTextureFileDialogShowsNoMessage()
        {
            var modals = new List<Form>();
            using (var control = new TextureManagerControl())
            using (Answer(modal => { modals.Add(modal); (modal.CancelButton ?? modal.AcceptButton).PerformClick(); }))
            {
                Field<Button>(control, "btnAddTexture").PerformClick();
            }
            Assert.Single(modals);
        }

        [Fact]
        public void APreviewAskedForWhileAnotherIsComputedComesInItsSize()
        {
            var mesh = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(0, 40), new Interval(0, 20), 2, 1);
            for (int k = 0; k < mesh.Vertices.Count; k++)
                mesh.Vertices[k] = new Point3f(mesh.Vertices[k].X, mesh.Vertices[k].Y, mesh.Vertices[k].X / 40);
            using (var dlg = new ToBitmapDlg(RhinoDoc.ActiveDoc, mesh))
            {
                // Showing starts the 256 x 256 preview; accept asks for one 64 wide before it ends.
                dlg.Show();
                // Showing starts the preview, and this width of 64 is asked for before that
                // preview ends.
                Field<NumericUpDown>(dlg, "numParameter0").Value = 64;
                Field<Button>(dlg, "btnAccept").PerformClick();
                var preview = Field<PictureBox>(dlg, "imgPreview");
                // Polls for up to 1000 × 10 ms = 10 s, until an image 64 wide arrives.
                for (int i = 0; i < 1000 && (preview.BackgroundImage == null || preview.BackgroundImage.Width != 64); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // The width follows the new request while the height stays 256.
                Assert.Equal(new Size(64, 256), preview.BackgroundImage?.Size);
            }
        }

        [Fact]
        public void ABrushFileHoldingATypeThatNoBrushHoldsIsNotRead()
        {
            var brush = new BrushTemplate(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 0, 0) }), "Foreign");
            // The curve's user dictionary holds a mesh, which is saved into the brush file with
            // it.
            brush.Curve.UserDictionary.Set("Extra", new Mesh());
            Assert.True(brush.Save());
            try
            {
                // The library must skip this file, so no brush is found under that name.
                Assert.Null(new BrushLibrary(true).FindByName("Foreign"));
            }
            finally
            {
                // The file is removed even when the assert fails, so later loads of the folder do
                // not meet it.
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
            // After mapping, the brush's bounding box reaches (1, 1, 0): the unit square in the XY
            // plane.
            Assert.Equal(new[] { 1.0, 1.0, 0.0 }, new[] { Math.Round(box.Max.X, 6), Math.Round(box.Max.Y, 6), Math.Round(box.Max.Z, 6) });
        }

        [Fact]
        public void BrushDeletedInTheSelectorStaysDeletedAfterARestart()
        {
            _plugIn.BrushLibrary.SaveOrReplace(new BrushTemplate(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1, 1, 0) }), "Ridge"));
            // The selector is opened with null.
            using (var dlg = new UI.Selectors.SelectorBrushDlg(null))
            {
                dlg.Show();
                Field<ListView>(dlg, "listViewBrushes").Items.Cast<ListViewItem>().Single(i => i.Text == "Ridge").Selected = true;
                Field<Button>(dlg, "buttonXDelete").PerformClick();
            }
            // A fresh library read from the folder must no longer hold the brush, which shows its
            // file was deleted too.
            Assert.DoesNotContain("Ridge", new BrushLibrary(true).Brushes.Select(b => b.Name));
        }
    }
}
