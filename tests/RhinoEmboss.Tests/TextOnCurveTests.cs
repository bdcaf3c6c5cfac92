/*
 * Drives the text-on-curve panel on the active document. Each test adds a rail curve, selects it
 * through the panel, sets the text and presses OK. Only objects whose ids were absent beforehand
 * are read back. One test maps the new outlines to angles along a half circle and groups them into
 * letters. The other extrudes a divide sign and compares the flat faces' extent with the whole
 * solid's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RhinoEmboss.Commands.TextOnCurve;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class TextOnCurveTests
    {
        // The panel's text along a half circle of radius 50 (0° to 180°); the handle starts at 90°.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LettersFollowTheCurveFromTheHandleInOrder(bool reversed)
        {
            var doc = RhinoDoc.ActiveDoc;
            // 181 points at one-degree steps from 0° to 180°, each 50 units from the origin.
            var arc = new PolylineCurve(Enumerable.Range(0, 181).Select(a => new Point3d(50 * Math.Cos(a * Math.PI / 180), 50 * Math.Sin(a * Math.PI / 180), 0)));
            Guid arcId = doc.Objects.AddCurve(arc);
            var before = doc.Objects.GetObjectList(ObjectType.Curve).Select(o => o.Id).ToList();
            var panel = new UserControlTextOnCurve();
            // Searches nested child controls as well and takes the first match by name.
            Control Find(string name) => panel.Controls.Find(name, true)[0];

            doc.Objects.Select(arcId, true);
            ((Button)Find("buttonSelectCurve")).PerformClick();
            doc.Objects.UnselectAll();
            if (reversed) ((Button)Find("buttonFlip")).PerformClick();
            Find("textBoxXText").Text = "ABC";
            ((Button)Find("buttonOk")).PerformClick();

            var outlines = doc.Objects.GetObjectList(ObjectType.Curve).Where(o => !before.Contains(o.Id)).Select(o => (Curve)o.Geometry).ToList();
            var letters = new List<double[]>();
            foreach (var outline in outlines)
            {
                // Fifty spans give 51 points, each of which must lie within 10.1 units of the
                // radius-50 arc.
                var points = outline.DivideByCount(50, true).Select(outline.PointAt).ToList();
                Assert.All(points, p => Assert.InRange(Math.Abs(Math.Sqrt(p.X * p.X + p.Y * p.Y) - 50), 0, 10.1));
                // degrees along the curve from the handle, in the curve's direction
                var along = points.Select(p => (Math.Atan2(p.Y, p.X) * 180 / Math.PI - 90) * (reversed ? -1 : 1)).ToList();
                double lo = along.Min(), hi = along.Max();
                // An outline whose range starts before the previous letter ends, such as a hole
                // inside a letter, is merged into that letter; otherwise it starts a new letter.
                if (letters.Count > 0 && lo < letters.Last()[1])
                    letters[letters.Count - 1] = new[] { Math.Min(lo, letters.Last()[0]), Math.Max(hi, letters.Last()[1]) };
                else
                    letters.Add(new[] { lo, hi });
            }
            Assert.Equal(3, letters.Count);
            // The first letter must begin at the handle, within half a degree.
            Assert.InRange(letters[0][0], -0.5, 0.5);
            // Pressing OK is expected to close and dispose the panel.
            Assert.True(panel.IsDisposed);
        }

        // An extruded letter of three separate regions (÷) gets its caps over every region.
        [Fact]
        public void ExtrudedLetterOfSeveralRegionsIsCappedOverEach()
        {
            var doc = RhinoDoc.ActiveDoc;
            Guid railId = doc.Objects.AddCurve(new LineCurve(new Point3d(0, 0, 0), new Point3d(100, 0, 0)));
            var before = doc.Objects.GetObjectList(ObjectType.Brep).Select(o => o.Id).ToList();
            var panel = new UserControlTextOnCurve();
            Control Find(string name) => panel.Controls.Find(name, true)[0];

            doc.Objects.Select(railId, true);
            ((Button)Find("buttonSelectCurve")).PerformClick();
            doc.Objects.UnselectAll();
            ((CheckBox)Find("checkBoxXSolid")).Checked = true;
            Find("textBoxXText").Text = "\u00F7";
            ((Button)Find("buttonOk")).PerformClick();

            // CreateFromBrep returns one mesh per brep face, so each face is measured separately.
            var faces = doc.Objects.GetObjectList(ObjectType.Brep).Where(o => !before.Contains(o.Id)).SelectMany(o => Mesh.CreateFromBrep((Brep)o.Geometry, MeshingParameters.Default)).ToList();
            Assert.NotEmpty(faces);
            BoundingBox all = BoundingBox.Empty, caps = BoundingBox.Empty;
            foreach (var face in faces)
            {
                var box = face.GetBoundingBox(true);
                all.Union(box);
                // A face with no Z extent is a flat cap. The caps must reach the whole solid's X
                // and Y extent, so the outermost regions, such as both dots, must be capped.
                if (box.Max.Z - box.Min.Z < 1e-6) caps.Union(box);
            }
            Assert.Equal(all.Min.Y, caps.Min.Y, 3);
            Assert.Equal(all.Max.Y, caps.Max.Y, 3);
            Assert.Equal(all.Min.X, caps.Min.X, 3);
            Assert.Equal(all.Max.X, caps.Max.X, 3);
        }
    }
}
