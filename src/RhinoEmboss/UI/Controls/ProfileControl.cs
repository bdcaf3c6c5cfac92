/*
 * Edits a bas-relief profile as a list of points in a unit square, drawn scaled to the control's
 * width. Mouse handlers pick a point under the cursor on move, drag it while a button is held,
 * delete it with a right-click, or add a point where a press is released without moving; Shift at
 * release marks the new point as a break. Points is kept sorted by X, and Paint splits it at break
 * points into runs drawn as lines or curves, then closes the shape through (1,1) and fills it.
 * Edits push a copy of Points onto _undo first, and MakeUndo pops it. The Brush property and
 * GetProfileCurve copy Points into ProfileCurve to hand the result out, and the Brush setter reads
 * Points back from a curve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Rhino.Geometry;
using RhinoEmboss.Kernel;
using static RhinoEmboss.Kernel.Tools.Geometry;

namespace RhinoEmboss.UI.Controls
{
    /// <summary>
    /// Control to create a bas-relief profile curve.
    /// </summary>
    public class ProfileControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Profile points in normalized coordinates, 0 to 1 across the control. SortPts replaces
        /// this list with a new one, so a reference taken before a sort does not see later edits.
        /// </summary>
        public List<ProfilePoint> Points;
        /// <summary>
        /// Cached template handed out by Brush; later gets reuse it and only swap its Curve.
        /// </summary>
        private BrushTemplate _brush = null;
        public ProfileCurve ProfileCurve;
        /// <summary>
        /// The getter converts Points to a curve through ProfileCurve.ToRhinoCurve and returns null
        /// when that curve is null or invalid. An empty Points is first seeded with (1,1) and
        /// (0,0). The setter keeps a duplicate of the given template, or a line from (1,1,0) to
        /// (0,0,0) when given null, and loads Points from its curve.
        /// </summary>
        public BrushTemplate Brush
        {
            get
            {
                if (ProfileCurve == null) { ProfileCurve = new ProfileCurve(); }
                // A fresh list on each get, so repeated gets do not pile up copies of the same
                // points.
                ProfileCurve.ProfilePointsList = new List<ProfilePoint>();
                if (Points == null) { Points = new List<ProfilePoint>(); }
                if (!Points.Any())
                {
                    Points.Add(new ProfilePoint(new PointF(1, 1), false));
                    Points.Add(new ProfilePoint(new PointF(0, 0), false));
                }
                ProfileCurve.ProfilePointsList.AddRange(Points);
                Curve rc;
                ProfileCurve.ToRhinoCurve(out rc);
                if (rc == null || !rc.IsValid) { return null; }
                if (_brush == null) { _brush = new BrushTemplate(rc); }
                else { _brush.Curve = rc; }
                return _brush;
            }
            set
            {
                if (value != null) _brush = value.Duplicate();
                else
                {
                    var ln = new LineCurve(new Point3d(1, 1, 0), new Point3d(0, 0, 0));
                    _brush = new BrushTemplate(ln.ToNurbsCurve());
                }
                if (ProfileCurve == null) { ProfileCurve = new ProfileCurve(); }
                ProfileCurve.FromRhinoCurve(_brush.Curve);
                // Points now shares ProfilePointsList with ProfileCurve until the next sort
                // replaces it.
                Points = ProfileCurve.ProfilePointsList;
            }
        }
        /// <summary>
        /// _mouseOver gates drawing of point markers; _adjusting is true from MouseDown to MouseUp
        /// and turns MouseMove into a drag.
        /// </summary>
        private bool _mouseOver, _adjusting;
        /// <summary>
        /// Normalized press position, compared at MouseUp to tell a click from a drag.
        /// </summary>
        private PointF _mouseDown;
        /// <summary>
        /// Index into Points of the hovered or dragged point, or -1 for none.
        /// </summary>
        private int _closestPt;
        /// <summary>
        /// Stack of Points snapshots; each entry is a new list holding the same ProfilePoint items.
        /// </summary>
        private readonly List<List<ProfilePoint>> _undo;
        private readonly Pen _pen;
        private readonly System.Drawing.Brush _borders;
        private readonly System.Drawing.Brush _breaks;
        private readonly System.Drawing.Brush _closest;
        private readonly System.Drawing.Brush _fill;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProfileControl()
        {
            InitializeComponent();
            _undo = new List<List<ProfilePoint>>();
            // Paint scales drawing by Width, so the pen width is given in unit coordinates: 3/240
            // = 0.0125 units is 3 pixels at the default size.
            _pen = new Pen(Color.Chocolate, 3f / Width);
            _borders = Brushes.Brown;
            _breaks = Brushes.Green;
            _closest = Brushes.Yellow;
            _fill = Brushes.PeachPuff;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = global::Resources.StringTable2.GetString(53334);
            Size = new Size(240, 240);
            Load += ProfileControl_Load;
            Paint += profileControl_Paint;
            MouseDown += profileControl_MouseDown;
            MouseUp += profileControl_MouseUp;
            MouseEnter += profileControl_MouseEnter;
            MouseLeave += profileControl_MouseLeave;
            MouseMove += profileControl_MouseMove;
            ResumeLayout(false);
        }

        #region Methods and Subroutines

        /// <summary>
        /// Ensures a starting list and records it as the first undo entry, which MakeUndo never
        /// removes.
        /// </summary>
        private void ProfileControl_Load(object sender, EventArgs e)
        {
            if (Points == null)
            {
                Points = new List<ProfilePoint>
                {
                    new ProfilePoint(new Point(1, 1), false),
                    new ProfilePoint(new Point(0, 0), false)
                };
            }
            if (Points != null)
            {
                _undo.Add(new List<ProfilePoint>(Points));
            }
        }

        /// <summary>
        /// Paint routine for proile UI control.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void profileControl_Paint(object sender, PaintEventArgs e)
        {
            // Both axes are scaled by Width, so 0 to 1 spans Width pixels; pen and marker sizes
            // below are divided by Width to stay a fixed pixel size.
            var rad = Width;
            var g = e.Graphics;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.ScaleTransform(rad, rad);
            var pn = new Pen(Color.WhiteSmoke, 1f / Width);
            // Grid lines every 0.1 units.
            for (var x = 0f; x < 1; x += 0.1f)
            {
                g.DrawLine(pn, x, 0f, x, Height);
            }
            for (var y = 0f; y < 1; y += 0.1f)
            {
                g.DrawLine(pn, 0f, y, 1f, y);
            }
            var clip = new System.Drawing.Drawing2D.GraphicsPath();
            // An empty Points is reloaded from the cached brush curve when one exists.
            if (Points == null || (!Points.Any() && _brush != null))
            {
                ProfileCurve.FromRhinoCurve(_brush.Curve);
                Points = ProfileCurve.ProfilePointsList;
            }
            // Still empty: falls back to the diagonal from (0,1) to (1,0), the same line Reset
            // makes.
            if (Points == null || !Points.Any())
            {
                Points = new List<ProfilePoint>
                {
                    new ProfilePoint(new PointF(0, 1), false),
                    new ProfilePoint(new PointF(1, 0), false)
                };
            }

            SortPts();
            List<PointF[]> pf;
            SplitListOfPoints(Points, out pf);
            var border = new System.Drawing.Drawing2D.GraphicsPath();
            foreach (var pts in pf)
            {
                // A run of one point draws nothing, two draw a straight segment, and three or more
                // are sorted by X and drawn as a smooth curve through them.
                switch (pts.Length)
                {
                    case 1:
                        break;
                    case 2:
                        border.AddLine(pts[0], pts[1]);
                        g.FillPath(_fill, clip);
                        g.DrawLine(_pen, pts[0], pts[1]);
                        break;
                    default:
                        Array.Sort(pts, new PointSort(PointSort.Mode.X));
                        border.AddCurve(pts);
                        g.DrawCurve(_pen, pts);
                        break;
                }
            }
            // Closes the outline from the last point to (1,1) and back to the first. With the
            // default (0,1) and (1,0) the filled area is the triangle (0,1), (1,0), (1,1), the
            // lower right half on screen.
            border.AddLine(Points[Points.Count - 1].Pt, new Point(1, 1));
            border.AddLine(new Point(1, 1), Points[0].Pt);
            g.FillPath(_fill, border);
            // Markers 10 pixels across, centered on each point: yellow for the hovered one, green
            // for breaks, brown otherwise.
            if (_mouseOver)
            {
                for (var i = 0; i < Points.Count; i++)
                {
                    var p = Points[i];
                    if (_closestPt == i)
                    {
                        g.FillEllipse(_closest, p.Pt.X - 5f / Width, p.Pt.Y - 5f / Width,
                            10f / Width, 10f / Width);
                    }
                    else
                    {
                        g.FillEllipse(p.IsBreak ? _breaks : _borders, p.Pt.X - 5f / Width, p.Pt.Y - 5f / Width,
                            10f / Width, 10f / Width);
                    }
                }
            }
            pn.Dispose();
            clip.Dispose();
            border.Dispose();
        }

        /// <summary>
        /// A right-click on a hovered point snapshots and removes it; any other press records where
        /// it happened and starts adjusting, snapshotting first when a point is hovered so the drag
        /// can be undone.
        /// </summary>
        private void profileControl_MouseDown(object sender, MouseEventArgs e)
        {
            var pt = e.Location;
            // Mouse pixels to unit coordinates, e.g. (120,60) in a 240 by 240 control gives
            // (0.5,0.25).
            var mp = new PointF((float)pt.X / Width, (float)e.Location.Y / Height);
            if (e.Button == MouseButtons.Right)
            {
                if (_closestPt > -1)
                {
                    UpdateUndo();
                    Points.RemoveAt(_closestPt);
                    Refresh();
                    return;
                }
            }
            else if (_closestPt != -1)
            {
                UpdateUndo();
            }
            _mouseDown = mp;
            _adjusting = true;
        }

        private void profileControl_MouseUp(object sender, MouseEventArgs e)
        {
            var brk = !((Control.ModifierKeys & Keys.Shift) == 0);
            var pt = e.Location;
            var mp = new PointF((float)pt.X / Width, (float)e.Location.Y / Height);
            // A release within one pixel of the press counts as a click and adds a point there,
            // even when a point was hovered; at width 240 the limit is 1/240, about 0.0042 units.
            if (GetDist(mp, _mouseDown) < 1 / (float)Width)
            {
                var p = new ProfilePoint { Pt = mp, IsBreak = brk };
                UpdateUndo();
                AddPoint(p);
            }
            _closestPt = -1;
            _adjusting = false;
        }

        /// <summary>
        /// Snapshots the list before an edit so MakeUndo can restore it.
        /// </summary>
        private void UpdateUndo()
        {
            _undo.Add(new List<ProfilePoint>(Points));
        }

        private void profileControl_MouseMove(object sender, MouseEventArgs e)
        {
            var pt = e.Location;
            var mp = new PointF((float)pt.X / Width, (float)e.Location.Y / Height);
            if (_adjusting)
            {
                // A drag that began away from any point changes nothing.
                if (_closestPt < 0) { return; }
                // Replacing the entry keeps the point's break flag. Points is sorted by X again here,
                // as Paint does, and _closestPt follows the dragged point to its new place.
                var moved = new ProfilePoint(mp, Points[_closestPt].IsBreak);
                Points[_closestPt] = moved;
                SortPts();
                _closestPt = Points.IndexOf(moved);
                Refresh();
                return;
            }
            // The first point within 5 pixels wins, not the nearest one.
            var cp = -1;
            for (var i = 0; i < Points.Count; i++)
            {
                if (GetDist(mp, Points[i].Pt) < 5 / (float)Width)
                {
                    cp = i;
                    break;
                }
            }
            if (_closestPt != cp)
            {
                if (cp > -1)
                {
                    // Points lying exactly at (1,0) or (0,1) are not made the hovered point, so
                    // hovering gives no handle to drag or delete them.
                    if (Points[cp].Pt != new PointF(1, 0))
                    {
                        if (Points[cp].Pt != new PointF(0, 1))
                        {
                            _closestPt = cp;
                            Refresh();
                        }
                    }
                }
                else
                {
                    _closestPt = cp;
                    Refresh();
                }
            }
        }

        private void profileControl_MouseEnter(object sender, EventArgs e)
        {
            _mouseOver = true;
            Refresh();
        }

        private void profileControl_MouseLeave(object sender, EventArgs e)
        {
            _mouseOver = false;
            Refresh();
        }

        #region SortPt

        private void SortPts()
        {
            // OrderBy is stable, so points with equal X keep their relative order; the result is a
            // new list.
            Points = Points.OrderBy(pt => pt.Pt.X).ToList();
        }

        #endregion

        #region AddPt
        /// <summary>
        /// Adds a point to the profile curve.
        /// </summary>
        /// <param name="pt">Point.</param>
        private void AddPoint(ProfilePoint pt)
        {
            Points.Add(pt);
            SortPts();
            Refresh();
        }

        #endregion

        #region SplitListOfPoints
        /// <summary>
        /// Splits a list of points at breaks.
        /// </summary>
        /// <param name="pts">List of points.</param>
        /// <param name="l">Lit to which the separated polylines will be attached.</param>
        private void SplitListOfPoints(IEnumerable<ProfilePoint> pts,
            out List<PointF[]> l)
        {
            // A break point ends the current run and also starts the next, so A, B(break), C gives
            // runs [A,B] and [B,C].
            l = new List<PointF[]>();
            var pr = new List<PointF>();
            foreach (var p in pts)
            {
                if (p.IsBreak)
                {
                    pr.Add(p.Pt);
                    l.Add(pr.ToArray());
                    pr.Clear();
                    pr.Add(p.Pt);
                }
                else
                {
                    pr.Add(p.Pt);
                }
            }
            l.Add(pr.ToArray());
        }

        #endregion

        #region GetDist

        private float GetDist(PointF pa, PointF pb)
        {
            var dx = pb.X - pa.X;
            var dy = pb.Y - pa.Y;
            var dist = System.Math.Sqrt(dx * dx + dy * dy);
            return (float)dist;
        }

        #endregion

        #region MakeUndo
        /// <summary>
        /// Reverts the profile curve to the last state.
        /// </summary>
        public void MakeUndo()
        {
            // The oldest entry is always kept. After Load the stack holds one entry; an edit
            // pushes the pre-edit state, undo restores it and pops back to one, and further undo
            // calls do nothing.
            if (_undo == null || _undo.Count <= 1) { return; }
            Points = new List<ProfilePoint>(_undo[_undo.Count - 1]);
            _undo.RemoveAt(_undo.Count - 1);
            Refresh();
        }

        #endregion

        /// <summary>
        /// Updates the profile curve in the control.
        /// </summary>
        public void UpdateProfileCurve()
        {
            // Shares the list instead of copying it; ProfileCurve must already be set.
            ProfileCurve.ProfilePointsList = Points;
        }

        /// <summary>
        /// Resets the profile curve to a straight line.
        /// </summary>
        public void Reset()
        {
            // Does not push an undo snapshot.
            Points = new List<ProfilePoint>();
            Points.Clear();
            Points.Add(new ProfilePoint(new PointF(0, 1), false));
            Points.Add(new ProfilePoint(new PointF(1, 0), false));
            Refresh();
        }

        /// <summary>
        /// Sets the profile curve to the provided curve.
        /// </summary>
        /// <param name="pc">Profile curve geometry.</param>
        public void SetProfileCurve(ProfileCurve pc)
        {
            // Stores the reference only; Points is unchanged, and the next Brush get or
            // GetProfileCurve overwrites this curve's point list with Points.
            ProfileCurve = pc;
        }

        /// <summary>
        /// Gets the current profile curve.
        /// </summary>
        /// <returns>Profile curve from control.</returns>
        public ProfileCurve GetProfileCurve()
        {
            // A copy, so later edits to Points do not change the returned curve's list until the
            // next call.
            ProfileCurve.ProfilePointsList = new List<ProfilePoint>();
            ProfileCurve.ProfilePointsList.AddRange(Points);
            return ProfileCurve;
        }

        #endregion
    }
}
