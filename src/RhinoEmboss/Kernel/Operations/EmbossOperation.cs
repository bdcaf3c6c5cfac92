using System;
using System.Collections.Generic;
namespace RhinoEmboss.Kernel.Operations
{
    /// <summary>
    /// Contains all information of one curve to be embossed from Rhino.
    /// </summary>
    public abstract class EmbossOperation
    {
        #region Variables

        /// <summary>
        /// Backing delegate for OnModified, changed only through the retry loops in the event
        /// accessors.
        /// </summary>
        private EventHandler onModified;
        private List<Guid> curvesID;
        private List<NestedCurvesOneLevel> nestedCurves;
        private List<Rhino.Geometry.PolylineCurve> openCurves;
        private bool enable;
        private int position;
        private bool needToBeCalculate;
        private System.Drawing.Color color;
        private bool deleteInsideNestedCurves;
        private System.Drawing.Bitmap bitmap;

        private bool showGumballs;
        #endregion
        #region Enter _own _properties
        /// <summary>
        /// Gets or sets the the Height of eacn point of the changed points and its neighbors.
        /// </summary>
        public float[] HeightsDataForShaderAlone
        {
            get
            {
                return _heightsDataForShaderAlone;
            }
            set
            {
                _heightsDataForShaderAlone = value;
            }
        }
        /// <summary>
        /// Store the operation type
        /// </summary>
        public OperationType OperationType
        {
            get
            {
                return _operationType;
            }
            set
            {
                _operationType = value;
            }
        }
        /// <summary>
        /// Store the ZStart operation type
        /// </summary>
        public double ZStart
        {
            get
            {
                return _zStart;
            }
            set
            {
                _zStart = value;
            }
        }
        /// <summary>
        /// Storeds the the Height of eacn point of the changed points and its neighbors.
        /// </summary>
        private float[] _heightsDataForShaderAlone;
        /// <summary>
        /// Store the operation type
        /// </summary>
        private OperationType _operationType;
        /// <summary>
        /// Store the ZStart operation type
        /// </summary>
        private double _zStart;
        #endregion

        #region Methods

        /// <summary>
        /// Occurs when a property changed.
        /// </summary>
        public event EventHandler OnModified
        {
            // Delegates are immutable, so each pass builds a combined delegate and CompareExchange
            // publishes it only if no other thread replaced the field meanwhile; otherwise the
            // loop retries with the newer value.
            add
            {
                EventHandler handler = this.onModified;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.onModified, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            // Same retry loop as add; removing a handler that was never added leaves the
            // invocation list unchanged.
            remove
            {
                EventHandler handler = this.onModified;
                EventHandler handler2;
                do
                {
                    handler2 = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.onModified, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        public abstract EmbossOperation Duplicate();
        /// <summary>
        /// Gets or sets the curves' ids associated with this operations.
        /// </summary>
        /// <value>
        /// Contains the curves' ids associated with this operation.
        /// </value>
        public List<Guid> CurvesID
        {
            get
            {
                return this.curvesID;
            }
            set
            {
                // The caller's list instance is kept as is, so later edits to it are not re-sorted
                // until SortCurves or ReloadCurves runs. Assigning null skips sorting and leaves
                // the previous nested and open lists in place.
                curvesID = value;
                SortCurves();
                RaiseModified();
            }
        }
        public void SetCurvesID(List<Guid> curvesID)
        {
            // The operation's own list is filled from the argument. Clearing first makes repeated
            // calls replace the ids rather than append; a null argument makes AddRange throw.
            if (this.curvesID == null)
            {
                this.curvesID = new List<Guid>();
            }
            this.curvesID.Clear();
            this.curvesID.AddRange(curvesID);
            // Sorting happens before the event so handlers see nested and open curves that match
            // the new ids.
            SortCurves();
            RaiseModified();
        }

        /// <summary>
        /// Gets or sets the status of the operation.
        /// </summary>
        public bool Enable
        {
            get
            {
                return this.enable;
            }
            set
            {
                this.enable = value;
                RaiseModified();
            }
        }
        /// <summary>
        /// Gets or sets the position/priority of the operation.
        /// </summary>
        public int Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
                RaiseModified();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the operation needs to be calculated.
        /// </summary>
        public bool NeedToBeCalculate
        {
            get
            {
                return this.needToBeCalculate;
            }
            set
            {
                this.needToBeCalculate = value;
                RaiseModified();
            }
        }
        /// <summary>
        /// Gets or sets the color of the bitmap when is operation type Picture.
        /// </summary>
        public System.Drawing.Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
                RaiseModified();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete inside nested curves].
        /// </summary>
        /// <value><c>true</c> if [delete inside nested curves]; otherwise, <c>false</c>.</value>
        public bool DeleteInsideNestedCurves
        {
            get
            {
                return deleteInsideNestedCurves;
            }
            set
            {
                deleteInsideNestedCurves = value;
                // The NeedToBeCalculate setter raises OnModified itself, so one assignment here
                // raises the event twice.
                NeedToBeCalculate = true;
                RaiseModified();
            }
        }
        /// <summary>
        /// Gets or sets the bitmap.
        /// </summary>
        /// <value>The bitmap.</value>
        public System.Drawing.Bitmap Bitmap
        {
            get
            {
                return this.bitmap;
            }
            set
            {
                this.bitmap = value;
                RaiseModified();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to show gumballs
        /// </summary>
        public bool ShowGumballs
        {
            get
            {
                return this.showGumballs;
            }
            set
            {
                // Unlike the other setters, this one raises no OnModified.
                showGumballs = value;
            }
        }
        /// <summary>
        /// Gets the polylines select by the user.
        /// </summary>
        /// <value>
        /// Contains the polylines select by the user.
        /// </value>
        public List<Rhino.Geometry.PolylineCurve> GetOpenCurves()
        {
            // Sorting is done lazily on first access; the result stays null while no curve ids are
            // set.
            if (openCurves == null)
            {
                SortCurves();
            }
            return this.openCurves;
        }
        /// <summary>
        /// Gets the curves select by the user sorted by jerarchy.
        /// </summary>
        /// <value>
        /// Contains the curves select by the user sorted by jerarchy.
        /// </value>
        /// <see cref="NestedCurvesOneLevel"/>
        /// <see cref="EmbossOperation.SortCurves"/>
        public List<NestedCurvesOneLevel> GetNestedCurves()
        {
            if (nestedCurves == null)
            {
                SortCurves();
            }
            return this.nestedCurves;
        }
        /// <summary>
        /// Buids a bitmap from the curves to be used in the Bitmap operation.
        /// </summary>
        /// <returns>The bitmap with the curves drawn in their colors.</returns>
        public System.Drawing.Bitmap BitmapSelectionCurves(System.Drawing.Size size)
        {
            // Returns null when there are no ids or when any id is not found in the active
            // document during drawing. Size must be positive.
            var closeCurves = new List<KeyValuePair<System.Drawing.PointF[], System.Drawing.Color>>();
            var openCurves = new List<KeyValuePair<System.Drawing.PointF[], System.Drawing.Color>>();
            var desToCenter = Rhino.Geometry.BoundingBox.Unset;
            if (CurvesID == null || CurvesID.Count < 1) { return null; }
            foreach (Guid item in CurvesID)
            {
                var actual = Rhino.RhinoDoc.ActiveDoc.Objects.Find(item);
                if (actual != null) { desToCenter.Union(actual.Geometry.GetBoundingBox(false)); }
            }

            // Moves the lower-left corner of the curves' bounding box to the origin in X and Y; Z
            // is left unchanged.
            var translation = Rhino.Geometry.Transform.Translation(new Rhino.Geometry.Vector3d(-desToCenter.Min.X, -desToCenter.Min.Y, 0));
            // Inflate pads each side by half the extent, doubling the box: curves spanning 10 by 4
            // give a 20 by 8 box.
            desToCenter.Inflate(Math.Abs(desToCenter.Max.X - desToCenter.Min.X) * 0.5, Math.Abs(desToCenter.Max.Y - desToCenter.Min.Y) * 0.5, 0);
            var width = size.Width;
            var height = size.Height;
            var boxWidth = Math.Abs(desToCenter.Max.X - desToCenter.Min.X);
            var boxHeight = Math.Abs(desToCenter.Max.Y - desToCenter.Min.Y);
            // Uses one uniform factor, the smaller ratio, so the padded box fits both sides: 200
            // by 100 pixels over 20 by 8 gives 10 and 12.5, so 10 is used.
            var resultWidth = width / boxWidth;
            var resultHeight = height / boxHeight;
            if (resultHeight < resultWidth)
            {
                resultWidth = resultHeight;
            }
            else
            {
                resultHeight = resultWidth;
            }
            var bb = Rhino.Geometry.BoundingBox.Unset;
            foreach (Guid item in CurvesID)
            {
                var actual = Rhino.RhinoDoc.ActiveDoc.Objects.Find(item);
                //desemsamblar cada punto transformarlo con la translation y guardar sus datos
                if (actual == null) { return null; }
                if (actual.ObjectType == Rhino.DocObjects.ObjectType.Curve)
                {
                    var curve = (Rhino.Geometry.Curve)actual.Geometry;
                    var copy = curve.DuplicateCurve();
                    copy.Transform(translation);
                    // Scaling is about the origin, so the translated curves stay in the positive
                    // quadrant.
                    copy.Scale(resultWidth);
                    // Each curve is sampled at 50 equal segments, including the end points.
                    var ts = copy.DivideByCount(50, true);
                    var points = new List<System.Drawing.PointF>();
                    foreach (double t in ts)
                    {
                        var point = copy.PointAt(t);
                        var point2 = new System.Drawing.PointF((float)point.X, (float)point.Y);
                        points.Add(point2);
                        // The box of the scaled sample points is used below to centre the drawing.
                        bb.Union(point);
                    }
                    // Uses the object's own colour attribute, not its layer colour.
                    var colorinicial = actual.Attributes.ObjectColor;
                    var actualCurve = new KeyValuePair<System.Drawing.PointF[], System.Drawing.Color>(points.ToArray(), colorinicial);
                    // Closed curves are drawn as polygons, which close back to the first point.
                    // Open curves are drawn as a cardinal spline through the samples.
                    if (copy.IsClosed)
                    {
                        closeCurves.Add(actualCurve);
                    }
                    else
                    {
                        openCurves.Add(actualCurve);
                    }
                }
            }
            var image = new System.Drawing.Bitmap(size.Width, size.Height);
            #region Nuevo
            var graphics = System.Drawing.Graphics.FromImage(image);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            double desToX = bb.Max.X;
            double desToY = bb.Max.Y;
            // Half the space left beyond bb.Max is used as the offset: a width of 200 with Max.X
            // of 100 shifts the drawing by 50.
            var offsetX = (int)((size.Width - desToX) / 2);
            var offsetY = (int)((size.Height - desToY) / 2);
            graphics.TranslateTransform(offsetX, offsetY);
            for (var i = 0; i < closeCurves.Count; i++)
            {
                var actual = closeCurves[i];
                // Integer division sets the pen width to height/25: 100 pixels gives 4, and
                // heights under 25 give 0.
                var pen = new System.Drawing.Pen(actual.Value, (float)(size.Height / 25));
                graphics.DrawPolygon(pen, closeCurves[i].Key);
                pen.Dispose();
            }
            for (var i = 0; i < openCurves.Count; i++)
            {
                var actual = openCurves[i];
                var pen = new System.Drawing.Pen(actual.Value, (float)(size.Height / 25));
                graphics.DrawCurve(pen, openCurves[i].Key);
                pen.Dispose();
            }
            graphics.Dispose();
            #endregion
            // Rotate180FlipX is a vertical flip, turning Y-up model coordinates into top-down
            // image rows.
            image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
            return image;
        }

        /// <summary>
        /// Sorts the curves in the needed structures.
        /// </summary>
        public void SortCurves()
        {
            // With no ids, the method returns at once and keeps the previous nested and open
            // lists. Otherwise both lists are rebuilt from scratch.
            if (curvesID == null) { return; }
            var polylinesCurve = new List<Rhino.Geometry.PolylineCurve>();
            var openPolylinesCurve = new List<Rhino.Geometry.PolylineCurve>();
            nestedCurves = new List<NestedCurvesOneLevel>();
            openCurves = new List<Rhino.Geometry.PolylineCurve>();

            var desToCenter = Rhino.Geometry.BoundingBox.Empty;
            foreach (Guid item in curvesID)
            {
                var actual = Rhino.RhinoDoc.ActiveDoc.Objects.Find(item);

                if (actual != null)
                {
                    if (actual.Geometry is Rhino.Geometry.PolylineCurve)
                    {
                        var actualCurve = actual.Geometry as Rhino.Geometry.PolylineCurve;
                        if (!actualCurve.IsClosed)
                        {
                            // Projection onto world XY flattens the curve to Z = 0 so nesting is
                            // worked out in 2D.
                            _ = actualCurve.Transform(Rhino.Geometry.Transform.PlanarProjection(Rhino.Geometry.Plane.WorldXY));
                            openPolylinesCurve.Add(actualCurve);
                        }
                        else
                        {
                            _ = actualCurve.Transform(Rhino.Geometry.Transform.PlanarProjection(Rhino.Geometry.Plane.WorldXY));
                            polylinesCurve.Add(actualCurve);
                            var bb = actualCurve.GetBoundingBox(true);
                            desToCenter.Union(bb);
                        }
                    }
                    else if (actual.Geometry is Rhino.Geometry.Curve)
                    {
                        var actualCurve = actual.Geometry as Rhino.Geometry.Curve;
                        if (actualCurve != null)
                        {
                            // ToPolyline arguments: no fixed segment count, max angle π, tolerance
                            // 0.01, minimum edge 0.01, maximum edge 0 (no limit), start point
                            // kept.
                            var segmentsTol = 0;
                            if (!actualCurve.IsClosed)
                            {
                                var polyline = actualCurve.ToPolyline(segmentsTol, 0, Math.PI, 0, 0, 0.01, 0.01, 0.0, true);
                                _ = polyline.Transform(Rhino.Geometry.Transform.PlanarProjection(Rhino.Geometry.Plane.WorldXY));
                                openPolylinesCurve.Add(new Rhino.Geometry.PolylineCurve(polyline));
                            }
                            else
                            {
                                var polyline = actualCurve.ToPolyline(segmentsTol, 0, Math.PI, 0, 0, 0.01, 0.01, 0.0, true);
                                _ = polyline.Transform(Rhino.Geometry.Transform.PlanarProjection(Rhino.Geometry.Plane.WorldXY));
                                polylinesCurve.Add(new Rhino.Geometry.PolylineCurve(polyline));
                                var bb = actualCurve.GetBoundingBox(true);
                                desToCenter.Union(bb);
                            }
                        }
                    }
                }
            }
            // Only closed polylines are passed to SortCurvesOneLevel; open ones skip it and keep
            // document order.
            var sorted = new SortCurvesOneLevel(polylinesCurve);

            nestedCurves.AddRange(sorted.Curves);

            openCurves.AddRange(openPolylinesCurve);
        }
        /// <summary>
        /// Sorts the curves in the needed structures again.
        /// </summary>
        public void ReloadCurves()
        {
            SortCurves();
        }
        /// <summary>
        /// Raises the OnModified event.
        /// </summary>
        internal void RaiseModified()
        {
            if (onModified != null)
            {
                // Handlers receive null event args.
                onModified(this, null);
            }
        }
        #endregion
    }
}
