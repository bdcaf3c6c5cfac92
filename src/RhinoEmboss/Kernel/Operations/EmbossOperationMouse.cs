using System;
using Rhino.Geometry;

namespace RhinoEmboss.Kernel.Operations
{
    /// <summary>
    /// Represents the operations when use the mouse as point selection tool with GumballPro
    /// </summary>
    public class EmbossOperationMouse : EmbossOperation
    {
        #region Variables
        /// <summary>
        /// Represents the size of the operation (the diameter of the operation)
        /// </summary>
        protected double _size;
        /// <summary>
        /// Represents the middle size of the operation
        /// </summary>
        protected double _sizeMid;
        /// <summary>
        /// Represents the curve with the size of the operation 
        /// (the unscaled and unrotate curve is a circule of radius 0.5)
        /// </summary>
        protected Curve _scaledCircle;
        /// <summary>
        /// Represents the polyline scaled that shows the operation 
        /// result (it's necesary a polyline because of performance issues with curves)
        /// </summary>
        protected Polyline _scaledShapePolyLine;
        #endregion
        #region Methods
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public EmbossOperationMouse()
        {
        }
        /// <summary>
        /// Gets or sets the size of the operation (the diameter of the operation)
        /// </summary>
        public double Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
                // SizeMid stays at half of Size: a size of 2 gives 1.
                _sizeMid = value / 2.0;
                ScaleCircle();
            }
        }
        /// <summary>
        /// Gets the middle size of the operation (the radius of the operation/mouse diameters)
        /// </summary>
        public double SizeMid
        {
            get
            {
                return _sizeMid;
            }
        }
        /// <summary>
        /// Gets the polyline with the size of the operation 
        /// </summary>
        public Polyline ScaledShapePolyLine
        {
            get
            {
                return _scaledShapePolyLine;
            }
        }

        /// <summary>
        /// Scales the operation curve to the actual size
        /// </summary>
        protected void ScaleCircle()
        {
            // A circle of radius 0.5 has diameter 1, so scaling by _size gives a diameter equal to
            // Size: Size 2 gives radius 1.
            var circle = new Circle(Plane.WorldXY, 0.5).ToNurbsCurve();
            _scaledCircle = circle.ToNurbsCurve();
            _ = _scaledCircle.Scale(_size);
            // Arguments: max angle π, chord length ratio 10, tolerance 0.01, minimum edge 0.01,
            // maximum edge 10, start point kept.
            var result = _scaledCircle.ToPolyline(0, 0, Math.PI, 10, 0, 0.01, 0.01, 10.0, true);
            // The boolean result is discarded; the polyline is kept for display.
            _ = result.TryGetPolyline(out _scaledShapePolyLine);
        }
        public override EmbossOperation Duplicate()
        {
            return null;
        }
        #endregion
    }
}
