using Rhino.Geometry;
using Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// BrushTemplate class, representing a brush template as a planar contour on the WorldXY plane with 1x1 margins based
    /// on the corner at Point3d.Origin
    /// </summary>
    [Serializable()]
    public class BrushTemplate
    {
        private string _name;
        /// <summary>
        /// This field holds a NURBS copy, because the Curve setter duplicates its value and never
        /// stores the caller's instance.
        /// </summary>
        private Curve _curve;

        // Constructor
        public BrushTemplate(Curve c) : this(c, null) { }

        /// <summary>
        /// BrushTemplate constructor
        /// </summary>
        /// <param name="c"> Closed planar curve representing a brush contour</param>
        /// <param name="name" >Brush template nae</param>
        public BrushTemplate(Curve c, string name)
        {
            if (c == null)
                throw new NullReferenceException(Properties.Resources.RhinoEmboss_ExceptionMessage_CurveNotNull);

            // Get a local and flattened version of the curve
            Curve = c.DuplicateCurve().ToNurbsCurve();

            // Get curve plane and orient it to WorldXY
            Plane inPlane;
            // A non-planar curve is flattened onto WorldXY by projection.
            if (!Curve.TryGetPlane(out inPlane))
            {
                // If we can't get the curve base plane we try to
                // fix the curve by projecting it 2 the XY plane
                Curve.Transform(Transform.PlanarProjection(Plane.WorldXY));
            }

            // Determine if curve in plane is CCW, determine rotation quaternion and rotate curve
            Vector3d xAxis = inPlane.Normal;
            xAxis.Unitize();
            // Double.Epsilon makes this true for any nonzero X or Y component, so only tilted
            // planes are mapped to WorldXY.
            if (Math.Abs(xAxis.X) > Double.Epsilon || Math.Abs(xAxis.Y) > Double.Epsilon) // If x is not 0
            {
                var xform2 = Transform.PlaneToPlane(inPlane, Plane.WorldXY);
                Curve.Transform(xform2);
                // Reevaluate inPlane
                Curve.TryGetPlane(out inPlane);

            }
            // The test uses the normal captured before any rotation. A positive Z component
            // reverses the curve.
            if (xAxis.Z > 0)
            {
                Curve.Reverse();
            }

            // Calculate bounding
            BoundingBox bBox = Curve.GetBoundingBox(true);

            // Translation to origin
            Curve.Transform(Transform.Translation(new Vector3d(-bBox.Min.X, -bBox.Min.Y, 0)));

            // Calculate bounding and scale factors
            bBox = Curve.GetBoundingBox(true);
            // These factors map the box to 1x1. For example, a 4 by 2 box gives sx 0.25 and sy
            // 0.5. A zero width or height gives an infinite factor.
            double sx = Math.Abs(1 / (bBox.Max.X - bBox.Min.X));
            double sy = Math.Abs(1 / (bBox.Max.Y - bBox.Min.Y));

            // Scale it
            Curve.Transform(Transform.Scale(Plane.WorldXY, sx, sy, 0));


            // A null or empty name takes a fresh name from the brush library.
            Name = string.IsNullOrEmpty(name) ? RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.GetNewBrushName() : name;

        }

        /// <summary>
        /// BrushTemplate constructor from a file
        /// </summary>
        /// <param name="fileName">  Brush template file (.zBRUSH) to read from </param>
        public BrushTemplate(string fileName)
        {
            // Default value
            Name = string.Empty;

            // Any failure here is swallowed, which leaves Name empty and the curve null.
            try
            {
                // The binder limits deserialization to the types listed in BrushFileBinder.
                IFormatter formatter = new BinaryFormatter { Binder = new BrushFileBinder() };
                Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                var o = formatter.Deserialize(stream) as BrushTemplate;
                stream.Close();
                // A file whose root object is not a BrushTemplate leaves the template empty.
                if (o == null)
                    return;
                _curve = o._curve;

                // The name saved inside the file is ignored. For example, Round.zBRUSH loads with
                // the name Round.
                Name =  System.IO.Path.GetFileNameWithoutExtension(fileName);
            }
            catch (Exception )
            {}
        }

        /// <summary>
        /// BrushTemplate bezier curve defining the template.
        /// </summary>
        public Curve Curve
        {
            get
            {
                return _curve;
            }
            set
            {
                if (value == null)
                    throw new NullReferenceException(Properties.Resources.RhinoEmboss_ExceptionMessage_CurveNotNull);
                _curve = value.DuplicateCurve().ToNurbsCurve();
            }
        }

        /// <summary>
        /// Brush template library name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }



        /// <summary>
        /// Duplicates this instance in this Library
        /// </summary>
        /// <returns> A BrushTemplate with the same paramters that the current Brushtemplate</returns>
        public BrushTemplate Duplicate()
        {
            // The curve goes back through the normalizing constructor. A null curve throws here.
            var brush = new BrushTemplate(_curve,Name);
            return brush;
        }

        /// <summary>
        /// Gets the brush template bitmap
        /// </summary>
        /// <param name="size">  </param>
        /// <returns> Tthe brush bitmap representation </returns>
        public Bitmap GetBitmap(Size size)
        {
            // With no curve, callers get null instead of a bitmap.
            if (Curve == null)
                return null;

            var bitMap = new Bitmap(size.Width, size.Height);
            Graphics g = Graphics.FromImage(bitMap);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var init = new PointF(0, 0);//for analogical line

            // Prepare a Graphics path in case we waana fill it in the future
            var listPoints = new List<PointF>();

            int s = size.Height;
            var gp = new GraphicsPath();

            // Both axes scale by 90% of the height, so a 100-pixel-high bitmap draws the unit box
            // 90 pixels wide and high.
            g.ScaleTransform(0.9f * s, 0.9f * s);

            // This offset is applied before the scale, in unit-box units. At height 100 it shifts
            // the brush by 2.25 px and 6.75 px.
            g.TranslateTransform(0.025f, 0.075f);  // We make a traslation in order to have a little marge in brush
            // Get Equidistant points from this form
            double[] curvesDivisions = Curve.DivideByCount(100, true);

            // Make iopposite the brush draw
            for (int i = 0; i < curvesDivisions.Length; i++)
            {
                var pt = Curve.PointAt(curvesDivisions[i]);
                gp.AddLine(new PointF((float)pt.X, (float)pt.Y), init);
                init = new PointF((float)pt.X, (float)pt.Y); //for analogical line
                listPoints.Add(new PointF((float)pt.X, (float)pt.Y));
            }

            // The extra (1,0) point is used only for the fill and is removed again before the
            // outline is drawn.
            listPoints.Add(new PointF(1, 0));

            // Colour the insid of the brush
            g.FillClosedCurve(new SolidBrush(Color.PeachPuff), listPoints.ToArray(), FillMode.Winding, 0f);

            // Draw it since the two last points have been duplicated  becasue of a bug in FillClosedCurve method
            listPoints.RemoveAt(listPoints.Count-1);

            // Draw the contour in black
            g.DrawCurve(new Pen(Color.Brown, 0f), listPoints.ToArray());
            // Rotate180FlipX is a vertical flip, so the curve's upward Y shows upward in the
            // image.
            bitMap.RotateFlip(RotateFlipType.Rotate180FlipX);

            // Finally returns a copy of this bmp
            var result = new Bitmap(bitMap);

            // Dispose graphic and bmp objects
            g.Dispose();
            bitMap.Dispose();
            return result;
        }

        /// <summary>
        /// Save a brush template in the default brush for this user.
        /// </summary>
        /// <returns> Success or not </returns>
        public bool Save()
        {
            // Any exception while writing makes Save return false.
            try
            {
                if (_curve == null)
                    return false;
                if (string.IsNullOrEmpty(Name))
                    return false;

                // For example, Name Round writes Round.zBRUSH in BrushesFolder, and any existing
                // file of that name is replaced.
                string sbrh = Name + ".zBRUSH";
                string pathFile = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.BrushesFolder, sbrh);
                IFormatter formatter = new BinaryFormatter();
                Stream stream = new FileStream(pathFile, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, this);
                stream.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Calculates the brsuh tempalte heigth at a given parameter, between 0 and 1.
        /// </summary>
        /// <param name="parameter"> Parameter to calculate brush template height to </param>
        /// <returns> The braush template heigth at this parameter. </returns>
        public double GetHeigth(double parameter)
        {
            // Just in case user provides a parameter higher that 1 
            if (parameter >= 1)
                return 1;

            // Create a vertical line at the given prmater
            var line = new Line(new Point3d(parameter, -1, 0), new Point3d(parameter, 2, 0));
            var curve = new LineCurve(line);

            // The line spans Y from -1 to 2, beyond the unit box on both sides. Only the first
            // intersection's Y is returned, which need not be the highest crossing.
            var intersections = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve, Curve, 1.0e-3, 1.0e-3);
            // Get the intersection 2 the brush tempalte and evaluate them.

            if (intersections == null || !intersections.Any())
            {
                // Might be that  the parameter is negative or larger than 1
                // if so throw an exception
                if (parameter < 0)
                    throw new Exception(StringResources.sBrush_Template_Parameters_must_be_greater_than_0);
                // A parameter between 0 and 1 with no crossing ends here.
                throw new Exception(StringResources.sNo_Intersection_with_brush);
            }

            // Return the heigth for the first instance
            return intersections[0].PointA.Y;
        }

        /// <summary>
        /// Admits only the types that a brush template file holds; any other type stops the read.
        /// </summary>
        private sealed class BrushFileBinder : SerializationBinder
        {
            /// <summary>
            /// Any new field type reachable from BrushTemplate or its curve must be listed here, or
            /// loading such files fails.
            /// </summary>
            private static readonly Type[] BrushFileTypes = { typeof(BrushTemplate), typeof(NurbsCurve), typeof(List<Point3d>), typeof(Point3d[]), typeof(Point3d), typeof(Interval), typeof(Rhino.Collections.ArchivableDictionary) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type's full name and the assembly's simple name must match. The
                // assembly version and culture are ignored.
                Type type = BrushFileTypes.FirstOrDefault(t => t.FullName == typeName && t.Assembly.GetName().Name == new AssemblyName(assemblyName).Name);
                // An unlisted type aborts the whole read, and the file constructor catches that.
                if (type == null)
                    throw new SerializationException(typeName);
                return type;
            }
        }
    }
}
