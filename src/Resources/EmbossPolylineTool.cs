/*
 * Follows the mouse in a Rhino view while an emboss operation is set, projecting the cursor onto
 * the world XY plane and placing a red preview of the operation's scaled shape polyline there.
 * Each preview vertex takes its height from the project's height data, or zero when it falls off
 * the bitmap. A left press inside the project's bounding box starts a stroke, moves add cursor
 * points to DrawnPoints until the left button is released, and a right click that leaves the
 * camera unmoved raises DrawCancelled. The preview is shared with two display pipeline handlers
 * that the constructor hooks up and Dispose unhooks: one widens the scene bounding box, the other
 * draws the preview.
 */
namespace Resources
{
    using Rhino;
    using Rhino.Display;
    using Rhino.Geometry;
    using Rhino.Geometry.Intersect;
    using Rhino.UI;
    using RhinoEmboss.Kernel.Operations;
    using static RhinoEmboss.RhinoEmbossPlugIn;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    internal class EmbossPolylineTool : MouseCallback, IDisposable
    {
        // Fields
        private bool isActive;
        /// <summary>
        /// Cursor hit on the XY plane with Z forced to zero, or Unset when the last ray missed the
        /// plane.
        /// </summary>
        private Point3d currentPoint;
        /// <summary>
        /// True from a left press inside the project box until the next left release; points are
        /// recorded only while it is set.
        /// </summary>
        private bool isDrawing;
        /// <summary>
        /// Camera location taken on a non-left press, compared on right release to tell a plain
        /// click from a view drag.
        /// </summary>
        private Point3d rightDownCameraLocation;
        private EmbossOperationMouse embossOperation;

        /// <summary>
        /// Null when there is no preview; both display handlers read it.
        /// </summary>
        private Polyline previewPolyline;
        /// <summary>
        /// Unset after a move whose ray misses the plane, which suppresses the preview on the next
        /// move; it starts at the origin, so the first move can already show one.
        /// </summary>
        private Point3d lastPoint;
        /// <summary>
        /// Null until the first left press, then replaced by a new list on each stroke.
        /// </summary>
        protected List<Point3d> drawnPoints;

        // Events
        public event EventHandler PointAdded;

        public event EventHandler DrawStarted;

        public event EventHandler DrawFinished;

        public event EventHandler DrawCancelled;

        public event EventHandler Reset;

        // Properties
        public EmbossOperationMouse EmbossOperation
        {
            get
            {
                return this.embossOperation;
            }
            set
            {
                this.embossOperation = value;
            }
        }

        public Point3d CurrentPoint
        {
            get
            {
                return this.currentPoint;
            }
        }

        public Point3d LastPoint
        {
            get
            {
                return this.lastPoint;
            }
        }

        public List<Point3d> DrawnPoints
        {
            get
            {
                return this.drawnPoints;
            }
        }

        public Mesh IntersectionMesh { get; set; }

        // Methods
        public EmbossPolylineTool(Mesh mesh)
        {
            // A null mesh throws before any pipeline handler is attached, so nothing is left to
            // unhook.
            if (mesh == null)
            {
                throw new Exception(StringTable2.c1b1a2a6e808008e99fb70f2b7c06e2f0(20985));
            }
            this.IntersectionMesh = mesh;
            base.Enabled = true;
            // These are static events, so they keep this instance referenced until Dispose removes
            // the handlers.
            DisplayPipeline.CalculateBoundingBox += new EventHandler<CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
            DisplayPipeline.DrawOverlay += new EventHandler<DrawEventArgs>(this.OnDrawOverlay);
        }

        protected override void OnMouseMove(MouseCallbackEventArgs e)
        {
            if (this.embossOperation != null)
            {
                if (!this.isActive)
                {
                    return;
                }
                e.Cancel = true;
                Line line = e.View.ActiveViewport.ClientToWorld(e.ViewportPoint);
                double t;
                // When the ray runs parallel to the plane, every cursor-dependent field is cleared
                // and the view is not redrawn.
                if (Intersection.LinePlane(line, Plane.WorldXY, out t))
                {
                    this.currentPoint = line.PointAt(t);
                    this.currentPoint.Z = 0.0;
                }
                else
                {
                    this.currentPoint = Point3d.Unset;
                    this.lastPoint = Point3d.Unset;
                    this.previewPolyline = null;
                    return;
                }
                if (this.LastPoint != Point3d.Unset)
                {
                    // The copy is shifted by the cursor position, so a shape vertex at (1,2,0)
                    // with the cursor at (10,5,0) lands at (11,7,0).
                    this.previewPolyline = new Polyline(this.embossOperation.ScaledShapePolyLine);
                    this.previewPolyline.Transform(Transform.Translation(new Vector3d(this.currentPoint)));
                    for (int i = 0; i < this.previewPolyline.Count; i++)
                    {
                        Point3d pointAtCP = this.previewPolyline[i];
                        System.Drawing.Point p = ThePlugIn.Project.GetPointOnBitmapFromPoint3D(pointAtCP);
                        int position = ThePlugIn.Project.Get1DPositionFrom2D(p.X, p.Y);
                        // The index is computed before this check but used only inside it;
                        // vertices with X outside [0, BitmapX) or Y outside [0, BitmapY) get
                        // height zero.
                        if (((p.X < 0) || (p.X >= ThePlugIn.Project.BitmapX)) || ((p.Y < 0) || (p.Y >= ThePlugIn.Project.BitmapY)))
                        {
                            pointAtCP.Z = 0.0;
                        }
                        else
                        {
                            pointAtCP.Z = ThePlugIn.Project.HeightsDataForShader[position];
                        }
                        this.previewPolyline[i] = pointAtCP;
                    }
                    if (this.isDrawing)
                    {
                        // The stored point is the flat cursor position, not a preview vertex, and
                        // it is added only on moves where the previous move also hit the plane.
                        this.DrawnPoints.Add(this.currentPoint);
                        if (this.PointAdded != null)
                        {
                            this.PointAdded(this, null);
                        }
                    }
                }
                else
                {
                    this.previewPolyline = null;
                }
                this.lastPoint = new Point3d(this.currentPoint.X, this.currentPoint.Y, 0.0);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (this.embossOperation != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Line line = e.View.ActiveViewport.ClientToWorld(e.ViewportPoint);
                    Interval interval;
                    // A press whose ray misses the project box clears isActive, so moves are
                    // ignored until a button is released.
                    this.isActive = Intersection.LineBox(line, ThePlugIn.Project.BoundingBox, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, out interval);
                    if (!this.isActive)
                    {
                        return;
                    }
                    // The stroke is seeded with the cursor point from the last move, not from the
                    // press itself.
                    this.drawnPoints = new List<Point3d>
                    {
                        this.currentPoint
                    };
                    this.isDrawing = true;
                    e.Cancel = true;
                    if (this.DrawStarted != null)
                    {
                        this.DrawStarted(this, null);
                    }
                }
                else
                {
                    this.rightDownCameraLocation = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraLocation;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
            // Any release re-enables move handling, so a press outside the box pauses the preview
            // only while the button is held.
            this.isActive = true;
            if (e.Button == MouseButtons.Right)
            {
                // The comparison is exact, so a right drag that pans or rotates the camera does
                // not cancel.
                if (this.rightDownCameraLocation == RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraLocation)
                {
                    e.Cancel = true;
                    this.rightDownCameraLocation = Point3d.Unset;
                    if (this.DrawCancelled != null)
                    {
                        this.DrawCancelled(this, null);
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // DrawFinished fires on every left release, even when the press missed the box and
                // no stroke started.
                this.isDrawing = false;
                if (this.DrawFinished != null)
                {
                    this.DrawFinished(this, null);
                }
            }
            base.OnMouseUp(e);
        }

        public void Dispose()
        {
            // Clearing Enabled also hides the overlay, since OnDrawOverlay checks it.
            base.Enabled = false;
            // A newly built delegate removes the one added in the constructor because delegates
            // compare equal by target and method.
            DisplayPipeline.CalculateBoundingBox -= new EventHandler<CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
            DisplayPipeline.DrawOverlay -= new EventHandler<DrawEventArgs>(this.OnDrawOverlay);
        }

        private void OnDrawOverlay(object sender, DrawEventArgs e)
        {
            if (this.previewPolyline != null)
            {
                if (base.Enabled)
                {
                    e.Display.DrawPolyline(this.previewPolyline, Color.Red);
                }
            }
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (this.previewPolyline != null)
            {
                // Adding the preview's box to the scene bounds keeps the view's clipping range
                // covering the preview.
                e.IncludeBoundingBox(this.previewPolyline.BoundingBox);
            }
        }
    }
}
