using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.UI;
using Keys = System.Windows.Forms.Keys;

namespace RhinoEmboss.Kernel.Gumballs
{
    /// <summary>
    /// Two-handle tool on a plane. P1 and P2 are opposite corners of a rectangle drawn in the
    /// overlay. Hovering within the pick radius highlights a handle, a left-drag moves it, and a
    /// Shift-drag moves both.
    /// </summary>
    public class Gumball2Points : MouseCallback
    {
        private bool _enableGumball;
        private bool _highLightP1;
        private bool _highLightP2;
        private bool _isDragging;
        /// <summary>
        /// Pick radius in world units. Each overlay draw sets it to 20 pixels at P1's depth, and it
        /// stays 0 until the first draw, so no handle can highlight before then.
        /// </summary>
        private double _maxScreenDist;
        private EventHandler _onChange;
        private EventHandler _onDragging;

        private Color _overColor; // Represents an RGBA value.
        private Plane _myPlane;
        private Point3d _p1; // First corner point.
        private Point3d _p2; // Second corner point.
        private bool _showRectangle;

        private Color _colorMark; // Represents an RGBA value.

        /// <summary>
        /// Initiialize a new instance of a two point gumball.
        /// </summary>
        public Gumball2Points(Plane pla, BoundingBox bbox)
        {
            // Flattened so both corners lie on the plane where the mouse ray is later intersected.
            bbox.Transform(Transform.PlanarProjection(pla)); // normalize to plane
            Color = Color.Red; // Assign a value to the _colorMark field.
            _overColor = Color.YellowGreen; // Assign a value to the _overColor field.
            _myPlane = pla; // Assign a value to the _myPlane field.

            // An invalid box, such as an empty one, gets a 20 by 20 square centred on the plane
            // origin, offset along world X and Y.
            if (!bbox.IsValid) // If bbox.IsValid is false, execute the following block:
            {
                _p1 = new Point3d(pla.OriginX - 10, pla.OriginY - 10, pla.OriginZ);
                _p2 = new Point3d(pla.OriginX + 10, pla.OriginY + 10, pla.OriginZ);
            }
            else
            {
                _p1 = bbox.Min;
                _p2 = bbox.Max;
            }
        }

        /// <summary>
        /// Represents the method that will handle a change event.
        /// </summary>
        public event EventHandler OnChange // Declare a new OnChange event.
        {
            // Lock-free add: the CompareExchange is retried until no other thread replaced the
            // handler list between the read and the write.
            add
            {
                EventHandler eventHandler = _onChange;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _onChange, (EventHandler) Delegate.Combine(comparand, value), comparand);
                } while (eventHandler != comparand);
            }
            remove
            {
                EventHandler eventHandler = _onChange;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _onChange, (EventHandler) Delegate.Remove(comparand, value), comparand);
                } while (eventHandler != comparand);
            }
        }

        /// <summary>
        /// Represents the method that will handle a dragging event.
        /// </summary>
        public event EventHandler OnDragging // Declare a new OnDragging event.
        {
            // Same retry loop as OnChange.
            add
            {
                EventHandler eventHandler = _onDragging;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _onDragging, (EventHandler) Delegate.Combine(comparand, value), comparand);
                } while (eventHandler != comparand);
            }
            remove
            {
                EventHandler eventHandler = _onDragging;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = Interlocked.CompareExchange(ref _onDragging, (EventHandler) Delegate.Remove(comparand, value), comparand);
                } while (eventHandler != comparand);
            }
        }

        /// <summary>
        /// Gets or sets whether to show the bounding box or not.
        /// </summary>
        public bool ShowRectangle
        {
            get { return _showRectangle; }
            set { _showRectangle = value; }
        }

        /// <summary>
        /// Sets a new bounding box and update all the associated internal state.
        /// </summary>
        /// <param name="bbox">The new bounding box to be set.</param>
        /// <returns>True always.</returns>
        public bool SetBoundingBox(BoundingBox bbox)
        {
            // Note, BoundingBox is a struct, and will be passed by value.
            _p1 = bbox.Min;
            // Z is zeroed in world coordinates, so the corners stay on the base plane only when
            // that plane lies at world Z 0.
            _p1.Z = 0; //Collapse to plane
            _p2 = bbox.Max;
            _p2.Z = 0; //Collapse to plane
            return true;
        }

        /// <summary>
        /// Applies a transformation to both points and the base plane.
        /// </summary>
        /// <param name="trans">The new tranformation to be aplied.</param>
        public void ApplyTransformation(Transform trans)
        {
            // Points and plane take the same transform, so the corners stay on the plane used for
            // mouse picking.
            _p1.Transform(trans); // Apply a transformation. 
            _p2.Transform(trans); // Apply a transformation. 
            _myPlane.Transform(trans); // Transforms the Plane in place.
        }

        /// <summary>
        /// Gets or sets the 3d point p1, return the min vertex of the bounding box.
        /// </summary>
        public Point3d P1
        {
            get { return _p1; }
            set { _p1 = value; }
        }

        /// <summary>
        /// Gets or sets the 3d point p2, return the max vertex of the bounding box.
        /// </summary>
        public Point3d P2
        {
            get { return _p2; }
            set { _p2 = value; }
        }

        /// <summary>
        /// The distance between the origin of the plane.
        /// </summary>
        public double Distance => _myPlane.Origin.DistanceTo(_myPlane.Origin);

        /// <summary>
        /// Gets or sets the mark gumball inside the box color. The alpha value is ignored.
        /// </summary>
        public Color Color
        {
            get { return _colorMark; }
            set { _colorMark = value; }
        }

        /// <summary>
        /// Gets or sets the base plane of the current gumball.
        /// </summary>
        public Plane CurrentPlane
        {
            get { return _myPlane; }
            set { _myPlane = value; }
        }

        /// <summary>
        /// Gets or sets the over color of the mark gumball. The alpha value is ignored.
        /// </summary>
        public Color ColorOver
        {
            get { return _overColor; }
            set { _overColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Gumball should be active or not.
        /// </summary>
        public bool EnableGumball
        {
            get { return _enableGumball; }
            set
            {
                _enableGumball = value;
                // Mouse handling and overlay drawing are switched together.
                Enabled = value;
                // Each true adds one subscription and each false removes one, so the property must
                // alternate to keep exactly one pair attached.
                if (_enableGumball)
                {
                    DisplayPipeline.CalculateBoundingBox += ConduitCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay += ConduitDraw;
                }
                else
                {
                    DisplayPipeline.CalculateBoundingBox -= ConduitCalculateBoundingBox;
                    DisplayPipeline.DrawOverlay -= ConduitDraw;
                }
            }
        }

        /// <summary>
        /// Part of the MouseCallback. Raises the MouseMove event.
        /// </summary>
        /// <param name="e">MouseCallbackEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseCallbackEventArgs e) // Override the OnMouseMove method.
        {
            System.Drawing.Point cursorPoint = e.ViewportPoint; // Represents the x- and y- coordinates of the point.
            Rhino.Geometry.Line frustumLine;

            e.View.ActiveViewport.GetFrustumLine(cursorPoint.X, cursorPoint.Y, out frustumLine); // Compute a ray that passes through the given point.

            double intersectionParameter;

            Intersection.LinePlane(frustumLine, _myPlane, out intersectionParameter); // Compute the intersection of a plane and a line

            Point3d p = frustumLine.PointAt(intersectionParameter); // Evaluate the line at the intersection parameter.

            // Projection keeps the point exactly on the plane despite rounding in the
            // intersection.
            p.Transform(Transform.PlanarProjection(_myPlane)); // Project the point onto a plane.

            // Hover phase: only the highlight flags change, and the view redraws only when a flag
            // flips, not on every move.
            if (!_isDragging) // If _isDragging is false, execute the following block:
            {
                // Find the distance to points p1 and p2.
                double distance = p.DistanceTo(_p1);
                double distance2 = p.DistanceTo(_p2);

                // The same radius, measured at P1, is used for both handles. At 0.5 pixels per
                // unit the radius is 40 units.
                if (distance < _maxScreenDist) // If distance is less than set distance, execute the following block::
                {
                    if (!_highLightP1) // If _highLightP1 is false, execute the following block:
                    {
                        _highLightP1 = true;
                        e.View.Redraw(); // Schedule the view for redrawing.
                    }
                }
                else
                {
                    if (_highLightP1) // If _highLightP1 is true, execute the following block:
                    {
                        _highLightP1 = false;
                        e.View.Redraw(); // Schedule the view for redrawing.
                    }
                }

                if (distance2 < _maxScreenDist) // If distance is less than set distance, execute the following block:
                {
                    if (!_highLightP2) // If _highLightP2 is false, execute the following block:
                    {
                        _highLightP2 = true;
                        e.View.Redraw(); // Schedule the view for redrawing.
                    }
                }
                else
                {
                    if (_highLightP2) // If _highLightP2 is true, execute the following block:
                    {
                        _highLightP2 = false;
                        e.View.Redraw(); // Schedule the view for redrawing.
                    }
                }
            }
            else
            {
                // Drag phase: handles highlighted at mouse-down follow the cursor. Without Shift,
                // if both are highlighted, both end on the cursor.
                if (_highLightP1) // If _highLightP1 is true, execute the following block:
                {
                    // Only Shift alone counts; Shift with Ctrl or Alt moves a single handle. The
                    // offset is taken before _p1 is replaced, so the rectangle keeps its size.
                    // With P1 (0,0), P2 (10,5) and the cursor at (3,2), P2 becomes (13,7).
                    if (System.Windows.Forms.Control.ModifierKeys == Keys.Shift) // User's assistive key is pressed, makes this act as a drag.
                    {
                        Vector3d v = p - _p1;
                        _p2.Transform(Transform.Translation(v));
                    }
                    _p1 = p;
                }

                if (_highLightP2) // If _highLightP2 is true, execute the following block:
                {
                    if (System.Windows.Forms.Control.ModifierKeys == Keys.Shift) // User's assistive key is pressed, makes this act as a drag.
                    {
                        Vector3d v = p - _p2;
                        _p1.Transform(Transform.Translation(v));
                    }
                    _p2 = p;
                }
                e.View.Redraw(); // Schedule the view for redrawing.
                // Fires on every move while dragging; OnChange fires only on mouse-up.
                _onDragging?.Invoke(this, null);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Gets the bounding box from the 2 gumball points.
        /// </summary>
        /// <returns>The created bounding box.</returns>
        public BoundingBox GetBoundingBox()
        {
            // Min and Max give a valid box whichever corner each point is. P1 (10,2) and P2 (4,8)
            // give min (4,2) and max (10,8), with Z forced to 0.
            double x1 = Math.Min(P1.X, P2.X);
            double x2 = Math.Max(P1.X, P2.X);
            double y1 = Math.Min(P1.Y, P2.Y);
            double y2 = Math.Max(P1.Y, P2.Y);

            return new BoundingBox(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0));
        }

        /// <summary>
        /// Part of the MouseCallback. Raises the MouseDown event.
        /// </summary>
        /// <param name="e">MouseCallbackEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseCallbackEventArgs e) // Override the OnMouseDown method.
        {
            // Only the left button can start a drag.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;


            // A drag starts only on a handle that an earlier mouse move already highlighted.
            if (_highLightP1 || _highLightP2) // If highlighting either point 1 and 2, execute the following block:
            {
                (e as CancelEventArgs).Cancel = true; // Cancel the default handling of the mouse down.
                _isDragging = true; // Assures that the _isDragging is True.
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Part of the MouseCallback. Raises the MouseUp event.
        /// </summary>
        /// <param name="e">MouseCallbackEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseCallbackEventArgs e)
        {
            // Any button release ends the drag and raises OnChange, even when no drag took place.
            _isDragging = false;
            _onChange?.Invoke(this, null);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Fired when conduit calcs bbox.
        /// </summary>
        /// <param name="sender">The object that sent this event. Can not be null.</param>
        /// <param name="e">Event arguments. Can not be null.</param>
        public void ConduitCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Adds both handles to the view extents so they are not clipped by the view's near and
            // far planes.
            BoundingBox bboxForExtents = e.BoundingBox;
            bboxForExtents.Union(_p1);
            bboxForExtents.Union(_p2);
            e.IncludeBoundingBox(bboxForExtents);
        }

        /// <summary>
        /// Draws the real-time geometry in the overlay pass.
        /// </summary>
        /// <param name="sender">The object that sent this event. Can not be null.</param>
        /// <param name="e">Event arguments. Can not be null.</param>
        public void ConduitDraw(object sender, DrawEventArgs e)
        {
            double screenDist;

            // The radius update is skipped when the scale is unavailable or near zero, which
            // avoids dividing by almost nothing. The previous radius is kept.
            if (e.Viewport.GetWorldToScreenScale(_p1, out screenDist))
            {
                if (screenDist > RhinoMath.SqrtEpsilon)
                {
                    // At 4 pixels per world unit, the radius is 20 / 4 = 5 units.
                    double screenUnitDist = 20/screenDist;
                    _maxScreenDist = screenUnitDist;
                }
            }

            var myCrv = new LineCurve(_p1, _p2);

            Color arrowStart = Color.Red;
            Color arrowEnd = Color.Red;

            if (_highLightP1) // If highlighting point 1, execute the following block:
                arrowStart = _overColor;

            if (_highLightP2) // If highlighting point 2, execute the following block:
                arrowEnd = _overColor;

            // A line has the same tangent at both ends, so negating it at the start makes the two
            // arrowheads point away from each other.
            e.Display.DrawArrowHead(myCrv.PointAtStart, -myCrv.TangentAtEnd, arrowStart, 25, 25);
            e.Display.DrawArrowHead(myCrv.PointAtEnd, myCrv.TangentAtEnd, arrowEnd, 25, 25);

            if (_highLightP1 || _highLightP2) // If either highlighting point 1 or point 2, execute the following block:
            {
                if (_showRectangle)
                    e.Display.DrawBox(GetBoundingBox(), _overColor);

                e.Display.DrawLine(myCrv.Line, _overColor);
            }
            else // Or, execute this block:
            {
                e.Display.DrawLine(myCrv.Line, Color.Red);
            }

            e.Display.DrawBox(GetBoundingBox(), Color.Red);
        }
    }
}
