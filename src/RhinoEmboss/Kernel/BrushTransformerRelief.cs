/*
 * Gives the relief height at a distance from a brush centre by looking it up on a brush profile
 * curve. The brush's curve is copied and scaled so its bounding box is Offset wide and Height
 * tall, and it is flipped top to bottom when the brush is not closed. ComputeDelta then intersects
 * a vertical segment at the given distance with that curve and returns the Y of the hit. Changing
 * Offset or IsClosed rebuilds the scaled curve.
 */
using System;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace RhinoEmboss.Kernel
{
    public class BrushTransformerRelief
    {
        #region Variables
        private readonly double _height;
        private BrushTemplate _brush;
        private double _offset;
        private Curve _reliefCurve;
        private bool _isClosed;
        #endregion Variables

        #region Class methodes

        public BrushTransformerRelief(bool isClosed, BrushTemplate brush, double offset, double height)
        {
            // With a null brush every field keeps its default and the relief curve stays null, so
            // ComputeDelta returns false.
            if (brush == null) return;
            _brush = brush;
            _offset = offset;
            _height = height;
            _reliefCurve = brush.Curve.DuplicateCurve();
            _isClosed = isClosed;
            BrushBBox();
        }

        public BrushTemplate Brush {
            get { return _brush; }
            // Assigning Brush alone does not rebuild the relief curve, which still follows the
            // earlier brush until Offset or IsClosed is set.
            set { _brush = value; }
        }
        public double Offset
        {
            // Setting Offset rebuilds the scaled relief curve, as the IsClosed setter does.
            get { return this.BrushOffset; }
            set { this._offset = value; BrushBBox(); }
        }
        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value;  BrushBBox(); }
        }
        public double BrushOffset
        {
            get { return _offset; }
        }
        public double BrushHeight
        {
            get { return _height; }
        }
        #endregion Class methodes
        #region Scale methodes
        /// <summary>
        /// Scalling Brush
        /// </summary>
        private void BrushBBox()
        {
            Curve curve = _brush.Curve.DuplicateCurve();

            BoundingBox bbox = curve.GetBoundingBox(true);
            double dx = Math.Abs(bbox.Max.X - bbox.Min.X);
            double dy = Math.Abs(bbox.Max.Y - bbox.Min.Y);
            // These factors stretch the bounding box to Offset by Height about the world origin: a
            // 2 × 4 box with offset 10 and height 2 gives 5 and 0.5.
            double scx = BrushOffset /dx;
            double scy = BrushHeight / dy;

            curve.Transform(Rhino.Geometry.Transform.Scale(Rhino.Geometry.Plane.WorldXY, scx, scy,1));
            if (!_isClosed)
            {
                Point3d base2 = new Point3d(BrushOffset / 2, BrushHeight / 2, 0);
                // A half-turn about an X-parallel axis at mid-height maps y to Height − y, so y =
                // 0 becomes y = Height and the reverse.
                curve.Rotate(Math.PI, Rhino.Geometry.Plane.WorldXY.XAxis, base2);
            }
            _reliefCurve = curve.DuplicateCurve();
        }
        #endregion

       

        /// <summary>
        /// Gets a the interpolate height
        /// </summary>
        /// <param name="distance">input distance value </param>
        /// <param name="delta">output height</param>
        /// <returns>True if delta can be computed, other way False</returns>
        public bool ComputeDelta(double distance, ref double delta)
        {
            if (_reliefCurve == null) return false;
            if (!_isClosed)
            {
                // An open brush gives zero beyond its reach, while a closed one keeps full height
                // there.
                if (distance >= this.BrushOffset)
                {
                    delta = 0;
                    return true;
                }
                // Within tolerance of the centre the height is preset, but the intersection below
                // still runs and replaces it when it finds a hit.
                if (distance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                {
                    delta = this.BrushHeight;
                }
            }
            else if (distance >= this.BrushOffset)
            {
                delta = this.BrushHeight;
                return true;
            }
            Point3d pt0 = new Point3d(distance, 0, 0);
            Point3d pt1 = new Point3d(distance, this.BrushHeight, 0);
            // This vertical segment from y = 0 to y = Height at the given distance is intersected
            // with the profile, and the first hit's Y is the height. The tolerance comes from
            // RhinoDoc.ActiveDoc, so an active document is needed.
            LineCurve lincrv = new LineCurve(new Line(pt0, pt1));
            
            
            CurveIntersections ccx = Intersection.CurveCurve(_reliefCurve, lincrv, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);


            if (ccx == null || ccx.Count==0) return false;

            Point3d pt = _reliefCurve.PointAt(ccx[0].ParameterA);
            delta = pt.Y;
            return true;
        }
    }
}
