/*
 * Traces a raster image into Rhino curves. The image, from a file or a bitmap, is turned into a
 * binary grid by Raster2Vector.BitMapToBinary and traced into loops of Bézier and line segments by
 * Raster2Vector.Draw. Those segments become curves that are mirrored, centred on the origin and
 * scaled so their larger extent is 100 units. Tracing settings set through the properties are
 * copied into Raster2Vector at the start of each Compute, and the Cancel flag is checked between
 * the two tracing stages. A preview mesh the size of the scaled image, and a bitmap of the binary
 * grid, are requested separately; the grid exists only after Compute has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Rhino.Geometry;

namespace RhinoEmboss.Commands.Raster2Vector
{
    public class IXVANORRaster2Vector
    {
        #region Private variables

        /// <summary>
        /// Filled by Raster2Vector.Draw with one ArrayList per shape, and each of those holds one
        /// Raster2Vector.Curve array per closed loop.
        /// </summary>
        private ArrayList _bezierCurvesList;
        /// <summary>
        /// Binary grid from the last Compute; it is null until then, which makes GetRasterImage
        /// return false.
        /// </summary>
        private bool[,] _binaryImageObject;
        private Bitmap _bitmapObject = null;
        private int _cleaningPixel;
        private double _cornerTolerance;
        private Mesh _mesh;
        private int _smoothFactor;
        private double _tolerance;
        private bool _useOptimization;
        private List<Curve> _originalCurves;
        /// <summary>
        /// Model units per image pixel. It starts at 1, is set from the image size on load, and is
        /// recomputed from the traced curves by Compute, which changes the size of any mesh built
        /// afterwards.
        /// </summary>
        private double _scaleFactor = 1;
        private string _sourceFilename = string.Empty;
        /// <summary>
        /// Read only by GetRasterImage, and set to nothing but 1.
        /// </summary>
        private int _multiplierSize = 1;

        #endregion Private variables

        #region Public contructors
        public IXVANORRaster2Vector()
        {
            Init();
        }

        /// <summary>
        /// The loaded image is copied into a separate bitmap before it is disposed, and the factor
        /// maps the longer side to 100 units: a 400 × 250 image gives 100/400 = 0.25, or 100 × 62.5
        /// units.
        /// </summary>
        public IXVANORRaster2Vector(string fileToLoad)
        {
            using (Bitmap sourceBitmap = new Bitmap(fileToLoad))
            {
                _bitmapObject = new Bitmap(sourceBitmap);
                double x = _bitmapObject.Width;
                double y = _bitmapObject.Height;
                double scale;
                if (x > y) scale = 100 / x;
                else scale = 100 / y;
                _scaleFactor = scale;

                sourceBitmap.Dispose();
            }
            _sourceFilename = fileToLoad;
            Init();
        }
        /// <summary>
        /// The given bitmap is copied and _sourceFilename stays empty, so ComputeMeshImage returns
        /// false and Compute traces this copy.
        /// </summary>
        public IXVANORRaster2Vector(Bitmap bmp)
        {
            _bitmapObject = new Bitmap(bmp);
            Init();
        }
        #endregion Public contructors

        #region Public properties

        public Mesh MeshImage
        {
            get {
                // Built on first read when no mesh was set; without a file, ComputeMeshImage
                // leaves _mesh null and null is returned.
                if (_mesh == null) ComputeMeshImage();
                return _mesh; 
            }
            set { this._mesh = value; }
        }
        public double Factor
        {
            get { return this._scaleFactor; }
            set { this._scaleFactor = value; }
        }
        public string FileImage
        {
            get { return this._sourceFilename; }
            // Setting a file reloads the image, resets the factor so the longer side maps to 100
            // units and rebuilds the mesh at once, discarding any factor an earlier Compute
            // produced.
            set {
                _sourceFilename = value;
                _bitmapObject = new Bitmap(_sourceFilename);
                double x = _bitmapObject.Width;
                double y = _bitmapObject.Height;
                double scale;
                if (x > y) scale = 100 / x;
                else scale = 100 / y;
                _scaleFactor = scale;
                this._sourceFilename = value;
                ComputeMeshImage();
            }
        }
        public double Tolerance
        {
            get { return this._tolerance; }
            set { this._tolerance = value; }
        }
        public double CornerTolerance
        {
            get { return this._cornerTolerance; }
            set { this._cornerTolerance = value; }
        }
        public int SmoothFactor
        {
            get { return this._smoothFactor; }
            set { this._smoothFactor = value; }
        }
        public int CleaningPixel
        {
            get { return this._cleaningPixel; }
            set { this._cleaningPixel = value; }
        }
        /// <summary>
        /// Get the curves of the Raster2Vector original
        /// </summary>
        public List<Curve> Curves
        {
            get { return _originalCurves; }
            set { _originalCurves = value; }
        }

        #endregion Public properties

        /// <summary>
        /// This method cancels ongoing vectorizing process
        /// </summary>
        public void Cancel()
        {
            // This only raises a request. Compute checks the flag after binarizing and again after
            // drawing, then clears the curves and resets the flag so the next run starts
            // uncancelled.
            Raster2Vector.Cancel = true;
        }
        /// <summary>
        /// Init variables
        /// </summary>
        private void Init()
        {
            // Defaults that apply unless a property is changed before Compute, which passes each
            // one to Raster2Vector.
            _smoothFactor = 50;
            _cleaningPixel = 2;
            _cornerTolerance = 1.0;
            _tolerance = 0.2;
            _useOptimization = true;
            _originalCurves = new List<Curve>();
        }

        /// <summary>
        /// Compute the mesh for the Raster2Vector
        /// </summary>
        /// <returns>True if a mesh of the same dimensions of the scaled image has been computed, otherwise False</returns>
        public bool ComputeMeshImage()
        {
            // Works only for an image loaded from a file; a bitmap given to the constructor yields
            // no mesh.
            if (!File.Exists(_sourceFilename)) return false;
            Bitmap sourceBitmap = new Bitmap(_sourceFilename);
            Point3d pts1 = new Point3d(0, 0, 0);
            Point3d pts2 = new Point3d(sourceBitmap.Width * _scaleFactor, 0, 0);
            Point3d pts4 = new Point3d(0, sourceBitmap.Height * _scaleFactor, 0);
            Point3d pts3 = new Point3d(sourceBitmap.Width * _scaleFactor, sourceBitmap.Height * _scaleFactor, 0);
            NurbsSurface srfSource = NurbsSurface.CreateFromCorners(pts1, pts2, pts3, pts4);
            // The surface spans from the origin to the scaled width and height, and moving it by
            // half the far corner centres it on the origin: 100 × 62.5 becomes −50..50 by
            // −31.25..31.25.
            bool ok = srfSource.Transform(Transform.Translation(new Vector3d(-(pts3) / 2)));
            BoundingBox bbox = srfSource.GetBoundingBox(true);

            // The mesh is a flat 10 × 10 grid on the world XY plane over that centred box; the
            // surface only supplies its extents.
            _mesh = Mesh.CreateFromPlane(Plane.WorldXY, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), 10, 10);

            return true;
       }
        /// <summary>
        /// Get a Bitmap of the Raster2Vector conversion
        /// </summary>
        /// <param name="trace">True to get the traced binary image, False to get an empty bitmap of the same size</param>
        /// <param name="bmp">Bitmap output</param>
        /// <returns>True if conversion has been made, otherwise it returns False</returns>
        public bool GetRasterImage(bool trace, out Bitmap bmp)
        {
            // The out bitmap is always assigned from the file (or the bitmap given without one),
            // even when false is returned because no trace has run yet.
            bmp = File.Exists(_sourceFilename) ? new Bitmap(_sourceFilename) : new Bitmap(_bitmapObject);

            if (_binaryImageObject == null) return false;

            // Display generated image
            if (trace)
            {
                // BinaryToBitmap renders the grid from the last Compute, and the result is copied
                // into the out bitmap.
                Bitmap bm = Raster2Vector.BinaryToBitmap(_binaryImageObject, true);
                bmp = new Bitmap(bm);
            }
            else
            {
                // The empty bitmap is (_multiplierSize + 1) times the grid in each direction: a
                // 200 × 150 grid gives 400 × 300.
                Bitmap bmp1 = new Bitmap(_binaryImageObject.GetLength(0) * (_multiplierSize + 1), _binaryImageObject.GetLength(1) * (_multiplierSize + 1));
                bmp = new Bitmap(bmp1);
            }
            return true;
        }

        public void Compute()
        {
            // Nothing is traced when no bitmap was loaded, as after the default constructor with
            // no FileImage set, and Curves keeps its old contents.
            if (_bitmapObject == null) return;

            List<Curve> rhinoCurvesList = new List<Curve>();

            _bezierCurvesList = new ArrayList();
            // Set parameters for the vectorization algorithm

            Raster2Vector.Turdsize = _cleaningPixel;
            // Because these values are copied here, property changes take effect only at the next
            // Compute.
            Raster2Vector.Alphamax = _cornerTolerance;
            Raster2Vector.Tolerance = _tolerance;
            Raster2Vector.optimize = _useOptimization;
            // The bitmap is reloaded from _sourceFilename, so tracing always reads the file's
            // current contents; a bitmap given without a file is traced as it is.
            if (File.Exists(_sourceFilename)) _bitmapObject = new Bitmap(_sourceFilename);

            // The smooth factor is passed to the binarization, and every traced coordinate is also
            // multiplied by it below.
            _binaryImageObject = Raster2Vector.BitMapToBinary(_bitmapObject, _smoothFactor);

            // cancel right after Computing();
            if (Raster2Vector.Cancel)
            {
                // Clearing leaves Curves empty for a cancelled run, and resetting the flag keeps
                // an old request from stopping the next run.
                _originalCurves.Clear();
                Raster2Vector.Cancel = false;
                return;
            }

            Raster2Vector.Draw(_binaryImageObject, _bezierCurvesList);

            // cancel right after Compute();
            if (Raster2Vector.Cancel)
            {
                _originalCurves.Clear();
                Raster2Vector.Cancel = false;
                return;
            }

            // CURVES
            _originalCurves = new List<Curve>();

            // If Draw produced nothing, Curves is left as the fresh empty list.
            if (_bezierCurvesList == null) return;

            for (int curveArrayListIndex = 0; curveArrayListIndex < _bezierCurvesList.Count; curveArrayListIndex++)
            {
                // Each entry is one shape, and each element inside it is one closed loop given as
                // an array of segments.
                ArrayList curveLoopsArrayList = (ArrayList)_bezierCurvesList[curveArrayListIndex];
                GraphicsPath preShapePath = null;
                GraphicsPath shapePath = null;
                for (int j = 0; j < curveLoopsArrayList.Count; j++)
                {
                    //Construct a closed polygon

                    if (j == 0)
                    {
                        // The first loop's path is kept in preShapePath, and each later loop's
                        // path is appended to it after its segments are added, so one GraphicsPath
                        // gathers all loops of the shape.
                        preShapePath = new GraphicsPath();
                        shapePath = preShapePath;
                    }
                    else
                    {
                        shapePath = new GraphicsPath();
                    }

                    Raster2Vector.Curve[] convexCurvesArray = (Raster2Vector.Curve[])curveLoopsArrayList[j];
                    // Traced coordinates are scaled by the smooth factor, which matches the box
                    // built below from the image size times the same factor.
                    float multiplierSize = _smoothFactor;
                    for (int k = 0; k < convexCurvesArray.Length; k++)
                    {
                        if (convexCurvesArray[k].Kind == Raster2Vector.CurveKind.Bezier)
                        {
                            List<Point3d> listPnt = new List<Point3d>();
                            listPnt.Add(new Point3d(convexCurvesArray[k].A.x * multiplierSize, convexCurvesArray[k].A.y * multiplierSize, 0));
                            listPnt.Add(new Point3d(convexCurvesArray[k].ControlPointA.x * multiplierSize, convexCurvesArray[k].ControlPointA.y * multiplierSize, 0));
                            listPnt.Add(new Point3d(convexCurvesArray[k].ControlPointB.x * multiplierSize, convexCurvesArray[k].ControlPointB.y * multiplierSize, 0));
                            listPnt.Add(new Point3d(convexCurvesArray[k].B.x * multiplierSize, (double)((float)convexCurvesArray[k].B.y * multiplierSize), 0));

                            // Four points give a degree-3 control-point curve, so each segment
                            // becomes a cubic Bézier with ends A and B and the two control points
                            // between them.
                            Curve crvFit = Curve.CreateControlPointCurve(listPnt);
                            rhinoCurvesList.Add(crvFit);
                            shapePath.AddBezier((float)convexCurvesArray[k].A.x * multiplierSize, (float)convexCurvesArray[k].A.y * multiplierSize,
                                                (float)convexCurvesArray[k].ControlPointA.x * multiplierSize, (float)convexCurvesArray[k].ControlPointA.y * multiplierSize,
                                                (float)convexCurvesArray[k].ControlPointB.x * multiplierSize, (float)convexCurvesArray[k].ControlPointB.y * multiplierSize,
                                                (float)convexCurvesArray[k].B.x * multiplierSize, (float)convexCurvesArray[k].B.y * multiplierSize);
                        }
                        else
                        {
                            // Segments of any other kind become straight lines from A to B.
                            LineCurve crv = new LineCurve(new Line(new Point3d(convexCurvesArray[k].A.x * multiplierSize, convexCurvesArray[k].A.y * multiplierSize, 0), new Point3d(convexCurvesArray[k].B.x * multiplierSize, convexCurvesArray[k].B.y * multiplierSize, 0)));
                            rhinoCurvesList.Add(crv);
                            shapePath.AddLine((float)convexCurvesArray[k].A.x * multiplierSize, (float)convexCurvesArray[k].A.y * multiplierSize, (float)convexCurvesArray[k].B.x * multiplierSize, (float)convexCurvesArray[k].B.y * multiplierSize);
                        }

                    }

                    if (j > 0 && preShapePath != null && shapePath != null)
                    {
                        preShapePath.AddPath(shapePath, false);
                    }

                }
            }
            List<Curve> curvesCentered = new List<Curve>();
            List<Curve> scaleCurves = new List<Curve>();
            // The box starts as the mirrored image, so the curves keep their place on the image.
            BoundingBox bbox = new BoundingBox(new Point3d(0, -_bitmapObject.Height * _smoothFactor, 0), new Point3d(_bitmapObject.Width * _smoothFactor, 0, 0));

            if (_originalCurves != null)
            {
                // Mirrors through the plane with normal Y at the origin, so y becomes −y, matching
                // the box that spans −height·factor to 0.
                Transform fScale = Transform.Mirror(new Point3d(0, 0, 0), Vector3d.YAxis);

                foreach (var item in rhinoCurvesList)
                {
                    Curve crv = item.DuplicateCurve();
                    bool ok = crv.Transform(fScale);
                    bbox.Union(crv.GetBoundingBox(true));
                    curvesCentered.Add(crv);
                }

                Point3d cp3 = bbox.Center;
                double crvWidth = Math.Abs(bbox.Max.X - bbox.Min.X);
                double crvHeight = Math.Abs(bbox.Max.Y - bbox.Min.Y);
                double scaleFactor;
                // Extents of 800×500 give 100/800 = 0.125, that is 100×62.5. The curves are in
                // pixels times the smooth factor, so the factor per image pixel is that much larger.
                if (crvWidth > crvHeight) scaleFactor = 100 / crvWidth;
                else scaleFactor = 100 / crvHeight;
                _scaleFactor = scaleFactor * _smoothFactor;

                foreach (var curve in curvesCentered)
                {
                    Curve crvScale = curve.DuplicateCurve();
                    // Scaling about the box centre and then moving by −centre leaves the curves
                    // centred on the origin with their larger extent at 100 units.
                    crvScale.Transform(Transform.Scale(cp3, scaleFactor));
                    bool ok = crvScale.Translate(new Vector3d(-cp3));
                    scaleCurves.Add(crvScale);
                }

            }

            // Curves ends up holding only the mirrored, centred and scaled curves, not the raw
            // traced ones.
            _originalCurves.Clear();
            _originalCurves.AddRange(scaleCurves);

        }
    }
}
