using System.Drawing;
using System.Drawing.Drawing2D;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Resources;

namespace RhinoEmboss.Kernel.Operations
{
    /// <summary>
    /// Represents the operations when use the mouse as point selection tool with GumballPro, but in this case it's specific for the Sculpt operation (Difference from the Mesh Operation)
    /// </summary>
    public class EmbossOperationSculpt : EmbossOperationMouse, IHeightProvider
    {
        #region Variables
        private BrushTemplate brush;
        private Curve shapeCurve;
        private double _height;
        #endregion
        #region Methods
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public EmbossOperationSculpt()
        {
            // The Size setter also sets SizeMid and builds the scaled circle: diameter 2 and
            // radius 1 by default.
            Size = 2;
            Height = 0.15;

            ScaleCircle();
            // The default brush is library entry 26, taken only when the library holds at least 27
            // brushes; otherwise brush and shape curve stay null until Brush is set.
            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Count > 26)
            {
                brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[26];
            }
            shapeCurve = brush?.Curve;
        }
        /// <summary>
        /// Gets the curve with the shape of the operation 
        /// </summary>
        public Curve ShapeCurve
        {
            get
            {
                return shapeCurve;
            }
        }


        /// <summary>
        /// Gets the height of the operation between 0 and 1
        /// </summary>
        /// <param name="distance">The distance between 0 and _radius</param>
        /// <returns>Result</returns>
        public double GetHeigth(double distance)
        {
            // Maps the centre, distance 0, to parameter 1 and the edge, distance SizeMid, to 0:
            // with SizeMid 1, a distance of 0.25 gives 0.75. Distances beyond SizeMid give
            // negative parameters, and SizeMid 0 divides by zero.
            var parameter = (1.0 - (distance / _sizeMid));
            // The normalized parameter is mapped into the brush curve's domain, and that point's Y
            // is scaled by Height.
            return (shapeCurve.PointAt(shapeCurve.Domain.ParameterAt(parameter))).Y * Height;
        }
        public override EmbossOperation Duplicate()
        {
            var result = new EmbossOperationSculpt();
            result.brush = brush?.Duplicate();
            if (_scaledCircle != null)
            {
                result._scaledCircle = _scaledCircle.DuplicateCurve();
            }
            if (_scaledShapePolyLine != null)
            {
                result._scaledShapePolyLine = new Polyline(_scaledShapePolyLine);
            }
            if (shapeCurve != null)
            {
                result.shapeCurve = shapeCurve.DuplicateCurve();
            }
            result._size = _size;
            result._sizeMid = _sizeMid;
            if (Bitmap != null)
            {
                result.Bitmap = new Bitmap(Bitmap);
            }
            if (this.HeightsDataForShaderAlone != null)
            {
                result.HeightsDataForShaderAlone = (float[])this.HeightsDataForShaderAlone.Clone();
            }
            result.Color = this.Color;
            result.Enable = this.Enable;
            result.CurvesID = this.CurvesID == null ? null : new System.Collections.Generic.List<System.Guid>(this.CurvesID);
            result.Height = this.Height;
            result.ZStart = this.ZStart;
            result.OperationType = this.OperationType;
            return result;
        }
        /// <summary>
        /// Gets or sets the height of the operation between 0 and 1
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        /// <summary>
        /// Gets or sets the brush of the operation
        /// </summary>
        public BrushTemplate Brush
        {
            get
            {
                return brush;
            }
            set
            {
                brush = value;
                // The shape curve is refreshed so GetHeigth follows the new brush; a null brush
                // throws here.
                shapeCurve = brush.Curve;
            }
        }
        #endregion
    }
}
