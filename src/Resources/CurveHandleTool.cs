/*
 * Puts an interactive handle on a Rhino curve in the viewport: a point the user can drag along the
 * curve, and an optional arrow at one end that reverses the curve when clicked. Setting Active
 * hooks the display overlay and enables the mouse callback. OnDrawOverlay draws the point and the
 * arrow, and it recomputes the pick radius and arrow line that OnMouseMove then uses for hover
 * tests. A left click on the hovered point starts a drag: each move snaps the handle onto the drag
 * curve and raises HandleMoved, and mouse up raises DragCompleted.
 */
using System;
using System.Linq;
using System.Drawing;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;
using Rhino.UI;
using Rhino.Display;
using System.Windows.Forms;

namespace Resources
{
    /// <summary>
    /// Holds one curve plus a separate copy to drag along, with hover and drag flags that the mouse
    /// handlers update between redraws.
    /// </summary>
    class CurveHandleTool : Rhino.UI.MouseCallback, IDisposable
    {
        private Color curveColor;

        private Color tangentColor;

        private Color tangentHighlightColor;

        private Color pointColor;

        private Color hoverPointColor;

        private Curve curve;

        private int handleThickness;

        private bool isReversed;

        private bool active;

        /// <summary>
        /// Chooses the end where the arrow is drawn: the start when false, the end (pointing
        /// backwards) when true.
        /// </summary>
        private bool directionFlipped;

        private Interval curveDomain;

        private bool dragging;

        private bool pointHovered;

        private bool tangentHovered;

        /// <summary>
        /// Arrow line from the last overlay draw, which OnMouseMove reuses for the hover test
        /// against the mouse ray.
        /// </summary>
        private Line tangentLine;

        /// <summary>
        /// World position of the handle, which dragging moves directly while curveParameter is left
        /// unchanged.
        /// </summary>
        private Point3d handlePoint;

        /// <summary>
        /// Pick tolerance in world units, set on each draw to 20 screen pixels at the handle.
        /// </summary>
        private double pickRadius;

        /// <summary>
        /// Copy of the curve that the handle snaps to, trimmed by CurveDomain so a drag can stay
        /// inside a sub-range.
        /// </summary>
        private Curve dragCurve;

        private bool showTangent;

        private bool pointVisible;

        private bool draggable;

        private double curveParameter;

        /// <summary>
        /// Starts the handle at the middle of the domain; a curve with domain [0, 10] gets
        /// parameter 5.
        /// </summary>
        public CurveHandleTool(Curve curve)
        {
            this.curve = curve;
            this.curveParameter = this.curve.Domain.Mid;
            this.handlePoint =
                curve.PointAt(this.curveParameter);
            this.curveDomain = this.curve.Domain;
            // Reversing or trimming later acts on this copy, not on the curve that was passed in.
            this.dragCurve = this.curve.DuplicateCurve();
            this.isReversed = false;
            this.curveColor = Color.Black;
            this.tangentColor = Color.Red;
            this.tangentHighlightColor = Color.Yellow;
            this.handleThickness = 1;
            this.draggable = true;
            this.pointVisible = true;
            this.pointColor = Color.Red;
            this.hoverPointColor = Color.Yellow;
        }

        /// <summary>
        /// Same setup as the other constructor, but the handle starts at the given parameter.
        /// </summary>
        public CurveHandleTool(Curve curve, double parameter)
        {
            this.curve = curve;
            this.curveParameter = parameter;
            this.handlePoint =
                curve.PointAt(this.curveParameter);
            this.curveDomain = this.curve.Domain;
            this.dragCurve = this.curve.DuplicateCurve();
            this.isReversed = false;
            this.curveColor = Color.Black;
            this.tangentColor = Color.Red;
            this.tangentHighlightColor = Color.Yellow;
            this.handleThickness = 1;
            this.draggable = true;
            this.pointVisible = true;
            this.pointColor = Color.Red;
            this.hoverPointColor = Color.Yellow;
        }

        public Color PointColor
        {
            get { return this.pointColor; }
            set { this.pointColor = value; }
        }

        public Color HoverPointColor
        {
            get { return this.hoverPointColor; }
            set { this.hoverPointColor = value; }
        }

        public bool Draggable
        {
            get { return this.draggable; }
            set
            {
                // When dragging is off, the point stays visible only on closed curves.
                this.draggable = value;
                if (this.draggable) this.pointVisible = true;
                if (!this.draggable)
                    if (!this.curve.IsClosed)
                        this.pointVisible = false;
                    else this.pointVisible = true;
            }
        }

        public bool ReverseDirection
        {
            set
            {
                // The curve is reversed only when the value differs from its present direction.
                if (value != this.isReversed) this.ReverseCurve();
            }
        }

        public bool ShowTangent
        {
            get { return this.showTangent; }
            set { this.showTangent = value; }
        }

        public bool IsReversed
        {
            get { return this.isReversed; }
            set { this.isReversed = value; }
        }

        public Color CurveColor
        {
            get { return this.curveColor; }
            set { this.curveColor = value; }
        }

        public Color TangentColor
        {
            get { return this.tangentColor; }
            set { this.tangentColor = value; }
        }

        public Color TangentHighlightColor
        {
            get { return this.tangentHighlightColor; }
            set { this.tangentHighlightColor = value; }
        }

        public int HandleThickness
        {
            get { return this.handleThickness; }
            set { this.handleThickness = value; }
        }

        public double CurveParameter
        {
            get
            {
                // Dragging moves only handlePoint, so the parameter is found again from the
                // closest curve point on each read.
                this.curve.ClosestPoint(this.handlePoint, out this.curveParameter);
                return this.curveParameter;
            }
            set
            {
                this.curveParameter = value;
                this.handlePoint = this.curve.PointAt(this.curveParameter);
            }
        }

        public Interval CurveDomain
        {
            get { return this.curveDomain; }
            set
            {
                this.curveDomain = value;
                // Dragging is limited to this interval from then on, because the handle snaps to
                // dragCurve.
                this.dragCurve = this.curve.Trim(this.curveDomain);
            }
        }

        public bool Active
        {
            get { return this.active; }
            set
            {
                // Enabled switches the mouse callback. The overlay handlers are added or removed only
                // on a change, so they are never hooked twice.
                if (this.active == value) return;
                this.active = value;
                this.Enabled = value;
                if (this.active)
                {
                    DisplayPipeline.CalculateBoundingBox +=
                        new EventHandler<CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
                    DisplayPipeline.DrawOverlay +=
                        new EventHandler<DrawEventArgs>(this.OnDrawOverlay);
                }
                else
                {
                    DisplayPipeline.CalculateBoundingBox -=
                        new EventHandler<CalculateBoundingBoxEventArgs>(this.OnCalculateBoundingBox);
                    DisplayPipeline.DrawOverlay -= new EventHandler<DrawEventArgs>(this.OnDrawOverlay);
                }
            }
        }

        public event EventHandler DragCompleted;

        public event EventHandler HandleMoved;

        public event EventHandler DirectionReversed;

        /// <summary>
        /// Swaps in a new curve and resets colors, thickness, drag copy and flags the same way the
        /// constructors do; Active and event subscribers stay as they are.
        /// </summary>
        public void SetCurve(Curve curve,
            double parameter)
        {
            this.curve = curve;
            this.curveParameter = parameter;
            this.handlePoint =
                curve.PointAt(this.curveParameter);
            this.curveDomain = this.curve.Domain;
            this.dragCurve = this.curve.DuplicateCurve();
            this.isReversed = false;
            this.curveColor = Color.Black;
            this.tangentColor = Color.Red;
            this.tangentHighlightColor = Color.Yellow;
            this.handleThickness = 1;
            this.draggable = true;
            this.pointVisible = true;
            this.pointColor = Color.Red;
            this.hoverPointColor = Color.Yellow;
        }

        private void ReverseCurve()
        {
            this.curve.Reverse();
            this.isReversed = !this.isReversed;
            this.directionFlipped = !this.directionFlipped;
            this.dragCurve.Reverse();
            // Flips the stored interval along with both curves, so it stays in step with their
            // reversed parameters.
            this.curveDomain.Reverse();
            if (this.DirectionReversed != null) this.DirectionReversed(this, null);
        }

        private void OnDrawOverlay(object sender,
            Rhino.Display.DrawEventArgs e)
        {
            double scale;
            // Converts the 20-pixel pick size to world units at the handle; at 4 pixels per unit
            // the radius becomes 5. A failed or near-zero scale keeps the previous radius.
            if (e.Viewport.GetWorldToScreenScale(this.handlePoint,
                out scale))
                if (scale > RhinoMath.SqrtEpsilon)
                    this.pickRadius = 20.0 / scale;
            if (this.pointVisible)
            {
                if (!this.pointHovered)
                    e.Display.DrawPoint(this.handlePoint,
                        PointStyle.ControlPoint, 5, this.pointColor);
                if (this.pointHovered)
                    e.Display.DrawPoint(this.handlePoint,
                        PointStyle.ControlPoint, 5, this.hoverPointColor);
            }
            if (this.showTangent)
            {
                // The tangent is unit length, so scaling it by three pick radii gives an arrow
                // about 60 pixels long at any zoom.
                Vector3d tangent = this.curve.TangentAtStart;
                Point3d start = this.curve.PointAtStart;
                if (this.directionFlipped)
                {
                    tangent = this.curve.TangentAtEnd;
                    tangent.Reverse();
                    start = this.curve.PointAtEnd;
                }
                tangent *= this.pickRadius * 3.0;
                this.tangentLine = new Line(start,
                    tangent);
                if (this.tangentHovered)
                    e.Display.DrawArrow(this.tangentLine, Color.Yellow);
                else
                    e.Display.DrawArrow(this.tangentLine,
                        Color.SaddleBrown);
            }
        }

        protected override void OnMouseMove(Rhino.UI.MouseCallbackEventArgs e)
        {
            base.OnMouseMove(e);
            System.Drawing.Point viewportPoint = e.ViewportPoint;
            Line frustumLine;
            // The mouse position becomes a world-space ray through the view, and every hit test
            // measures distances to it.
            e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y,
                out frustumLine);
            Point3d closestOnLine = frustumLine.ClosestPoint(this.handlePoint, false);
            double pointDistance = closestOnLine.DistanceTo(this.handlePoint);
            // This uses the arrow line from the last draw, so the arrow test lags the view by one
            // frame.
            double tangentDistance = this.tangentLine.MinimumDistanceTo(frustumLine);
            if (!this.dragging)
            {
                // Point hover takes precedence: while the cursor is near the point, the arrow's
                // hover state is left as it is.
                if (pointDistance < this.pickRadius)
                {
                    if (!this.pointHovered)
                    {
                        this.pointHovered = true;
                        e.View.Redraw();
                    }
                }
                else
                {
                    if (this.showTangent)
                        if (tangentDistance < this.pickRadius)
                        {
                            this.tangentHovered = true;
                            e.View.Redraw();
                        }
                        else
                        {
                            this.tangentHovered = false;
                            e.View.Redraw();
                        }
                    if (this.pointHovered)
                    {
                        this.pointHovered = false;
                        e.View.Redraw();
                    }
                }
            }
            else
            {
                Point3d pointOnCurve;
                Point3d pointOnLine;
                // During a drag the handle moves to the point on dragCurve nearest the mouse ray,
                // so it never leaves the curve or the trimmed range.
                this.dragCurve.ClosestPoints(new LineCurve(frustumLine),
                    out pointOnCurve, out pointOnLine);
                this.handlePoint = pointOnCurve;
                if (this.HandleMoved != null) this.HandleMoved(this, null);
                e.View.Redraw();
            }
            // A hidden point can never count as hovered, so a click on it cannot start a drag.
            if (!this.pointVisible) this.pointHovered = false;
        }

        protected override void OnMouseDown(Rhino.UI.MouseCallbackEventArgs e)
        {
            // Only the left button starts a drag or reverses the curve.
            if (e.Button != MouseButtons.Left)
                return;
            System.Drawing.Point viewportPoint = e.ViewportPoint;
            Line frustumLine;
            e.View.ActiveViewport.GetFrustumLine(viewportPoint.X, viewportPoint.Y,
                out frustumLine);
            if (this.pointHovered && this.draggable)
            {
                Point3d pointOnCurve;
                Point3d pointOnLine;
                LineCurve lineCurve = new LineCurve(frustumLine);
                // Cancelling the event keeps Rhino from handling the click itself while the handle
                // takes the drag.
                e.Cancel = true;
                this.dragCurve.ClosestPoints(lineCurve, out pointOnCurve,
                    out pointOnLine);
                this.dragging = true;
            }
            else if (this.tangentHovered)
            {
                this.ReverseCurve();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(Rhino.UI.MouseCallbackEventArgs e)
        {
            // DragCompleted is raised only when the press started a drag; the hover flag is
            // cleared in every case.
            if (this.dragging)
                if (this.DragCompleted != null) this.DragCompleted(this, null);
            this.dragging = false;
            this.pointHovered = false;
            base.OnMouseUp(e);
        }

        private void OnCalculateBoundingBox(object sender,
            Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
        }

        public void Dispose()
        {
            // Turning Active off removes the overlay handlers and disables the mouse callback.
            this.Active = false;
        }
    }
}
