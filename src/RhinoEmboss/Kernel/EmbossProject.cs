/*
 * Builds a relief height map from a list of operations and turns it into Rhino meshes. Preview and
 * CreateRhinoGeometry start a worker (Start, Compute, Computed): each enabled operation except
 * mouse strokes gets its own NaN-padded heights, CombineAt merges them per pixel in Position
 * order, and Apply publishes the result and refreshes MaxZ, BlackList, the Z extent of BoundingBox
 * and the low-density mesh. When baking, Compute also closes the map into one or two meshes with
 * Solid, chosen by ProjectCapType. Sculpt and smooth strokes bypass the worker: Stroke edits the
 * stroking operation's own heights and recombines only the pixels it touched. _worker and
 * _computed are shared between the starting thread and the running worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;
using RhinoEmboss.Kernel.Interfaces;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel.Tools;
using Resources;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// A relief project: a work area of X by Y model units, sampled at the pixel centres of a height
    /// map of BitmapX by BitmapY pixels (row 0 at the lowest Y), and the operations whose heights
    /// combine, in Position order, into HeightsDataForShader. The long computations run on a
    /// BackgroundWorker, whose events come back on the thread that started it.
    /// </summary>
    public class EmbossProject : IDisposable
    {
        #region Variables

        /// <summary>
        /// Samples of a brush profile between the outline and the offset.
        /// </summary>
        private const int ProfileSteps = 256;
        /// <summary>
        /// The current computation worker. Computed ignores completions from any other worker, and
        /// NewWorker routes progress from this one to OnProgressChanged and from other workers to
        /// OnGrayScaleComputingProgressChanged.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// The operations of the running computation, read by Compute on the worker thread and by
        /// Computed when it applies the result.
        /// </summary>
        private List<EmbossOperation> _computed;

        #endregion

        #region Events

        /// <summary>
        /// Raised by AddOperation; adding an operation does not compute it.
        /// </summary>
        public event EventHandler OnChange;
        public event EventHandler OnComputeFinish;
        public event EventHandler OnMeshGenerated;
        public event EventHandler OnMeshLowDensityGenerated;
        /// <summary>
        /// Compute first reports MaxValue as the number of operations, then one Increment per
        /// computed operation.
        /// </summary>
        public event EventHandler<ProjectProgressEventArgs> OnProgressChanged;
        public event EventHandler<ProjectInfoTextEventArgs> OnTextInfoChanged;
        public event EventHandler<ProjectZchangedEventArgs> OnZChanged;
        public event EventHandler<ProjectProgressEventArgs> OnGrayScaleComputingProgressChanged;
        public event EventHandler<ProjectFinishEventArgs> OnGrayScaleComputingFinish;

        #endregion

        /// <summary>
        /// HeightsDataForShader starts as all zeros and BlackList stays null until Apply has run
        /// once.
        /// </summary>
        public EmbossProject(double x, double y, int bitmapX, int bitmapY, int factorResolution, ProjectPosition position, ProjectCapType capType)
        {
            X = x;
            Y = y;
            BitmapX = bitmapX;
            BitmapY = bitmapY;
            FactorResolution = factorResolution;
            ProjectPosition = position;
            ProjectCapType = capType;
            // The position names the corner of the work area that lies on the origin.
            double tx = position == ProjectPosition.TopRight || position == ProjectPosition.BottomRight ? -x : position == ProjectPosition.Centeredd ? -x / 2 : 0;
            // Example: TopRight with x = 100 and y = 50 gives tx = -100 and ty = -50, so the box
            // runs from (-100, -50) to (0, 0); Centeredd gives (-50, -25) to (50, 25); BottomLeft
            // keeps the origin as the lowest corner.
            double ty = position == ProjectPosition.TopLeft || position == ProjectPosition.TopRight ? -y : position == ProjectPosition.Centeredd ? -y / 2 : 0;
            BoundingBox = new BoundingBox(new Point3d(tx, ty, 0), new Point3d(tx + x, ty + y, 0));
            Operations = new List<EmbossOperation>();
            // Row-major, one value per pixel, indexed through Get1DPositionFrom2D.
            HeightsDataForShader = new float[bitmapX * bitmapY];
        }

        #region Properties

        public double X { get; private set; }
        public double Y { get; private set; }
        public int BitmapX { get; private set; }
        public int BitmapY { get; private set; }
        public int FactorResolution { get; private set; }
        /// <summary>
        /// Model units per pixel, derived from X alone and used for both axes by Pixel and Model.
        /// Example: X = 100 and BitmapX = 1000 give 0.1.
        /// </summary>
        public double PixelSizeMm { get { return X / BitmapX; } }
        public ProjectPosition ProjectPosition { get; private set; }
        public ProjectCapType ProjectCapType { get; private set; }
        /// <summary>
        /// Pixels that no operation reaches have no height and no mesh.
        /// </summary>
        public bool DeleteBase { get; set; }
        public bool ShowBoundingBox { get; set; }
        public bool GenerateNurbs { get; set; }
        public bool NeedToSave { get; set; }
        public bool UpdateShader { get; set; }
        /// <summary>
        /// Set by Start and cleared by Computed, but only for the current worker.
        /// </summary>
        public bool IsComputing { get; private set; }
        public bool FlipU { get; set; }
        public bool FlipV { get; set; }
        public bool FlipW { get; set; }
        /// <summary>
        /// Set by Apply to the highest known height and never below 0.
        /// </summary>
        public double MaxZ { get; set; }
        public Guid SurfaceOriginID { get; set; }
        public Guid SurfaceTargetID { get; set; }
        public BoundingBox BoundingBox { get; set; }
        public GeometryBase Geometry { get; set; }
        public GeometryBase MeshGeometryCavity { get; private set; }
        public Mesh LowDensityMesh { get; private set; }
        /// <summary>
        /// NaN marks a pixel without a height, which happens when DeleteBase is set and no
        /// operation reaches it.
        /// </summary>
        public float[] HeightsDataForShader { get; set; }
        /// <summary>
        /// The pixels without a height.
        /// </summary>
        public bool[] BlackList { get; private set; }
        public List<EmbossOperation> Operations { get; set; }
        public Bitmap PlaceImageBitmapOriginal { get; set; }
        public Bitmap PlaceImageBitmap { get; set; }
        public Mesh PlaceImageMesh { get; set; }
        public DisplayMaterial PlaceImageDisplayMaterial { get; set; }

        /// <summary>
        /// The work area's lowest corner; setting it moves the work area.
        /// </summary>
        public Vector3d Translation
        {
            get { return new Vector3d(BoundingBox.Min.X, BoundingBox.Min.Y, 0); }
            set
            {
                BoundingBox box = BoundingBox;
                // Only X and Y move: the box keeps its Z extent. Example: Min at (-50, -25) and
                // value (10, 0) shift the box by (60, 25).
                box.Transform(Transform.Translation(value.X - box.Min.X, value.Y - box.Min.Y, 0));
                BoundingBox = box;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Position equals the old count, so the new operation comes last in Combine's order. Null
        /// is rejected without raising OnChange.
        /// </summary>
        public bool AddOperation(EmbossOperation operation)
        {
            if (operation == null) return false;
            operation.Position = Operations.Count;
            Operations.Add(operation);
            NeedToSave = true;
            OnChange?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Matches an operation when its CurvesID shares an id with the list, or, for
        /// geometry-based operations, when its GeometryIds do; a null CurvesID matches nothing.
        /// </summary>
        public List<EmbossOperation> OperationsUsingThisObjects(List<Guid> ids)
        {
            return Operations.Where(o => (o.CurvesID != null && o.CurvesID.Intersect(ids).Any())
                || (o is EmbossOperationBasedOnGeometry g && g.GeometryIds.Intersect(ids).Any())).ToList();
        }

        /// <summary>
        /// Computes the enabled operations on a worker and raises OnComputeFinish. With no operation
        /// to compute (none, or only mouse strokes) the heights are combined at once and false returned.
        /// </summary>
        public bool Preview()
        {
            var operations = Enabled();
            // All is true for an empty list, so with no enabled operation the heights are combined
            // at once: all zeros, or all NaN with DeleteBase. Mouse operations keep the heights
            // their strokes left, so no worker is needed.
            if (operations.All(o => o is EmbossOperationMouse))
            {
                Apply(Combine(operations), operations);
                return false;
            }
            // Start cancels any computation already running.
            Start(operations, false);
            return true;
        }

        /// <summary>
        /// Computes the operations, then builds Geometry (and MeshGeometryCavity) on a worker and
        /// raises OnMeshGenerated.
        /// </summary>
        public void CreateRhinoGeometry()
        {
            Start(Enabled(), true);
        }

        public void CancelThread()
        {
            // Only requests cancellation; Compute checks for it between operations, so the current
            // operation still runs to its end.
            if (_worker != null) _worker.CancelAsync();
        }

        /// <summary>
        /// Brings the sculpt tool's mesh up to the current heights.
        /// </summary>
        public void CopyMesh()
        {
            // The cell is at least 1/100 of the longer side, which caps the mesh at about 100
            // cells across. Example: X = 200, Y = 100, BitmapX = 1000 give PixelSizeMm 0.2 and a
            // cell of 2.
            double cell = Math.Max(PixelSizeMm, Math.Max(X, Y) / 100);
            Mesh mesh = new MeshTiler(BoundingBox, cell, 1).MergeTiles();
            for (int v = 0; v < mesh.Vertices.Count; v++)
            {
                Point3f p = mesh.Vertices[v];
                System.Drawing.Point pixel = GetPointOnBitmapFromPoint3D(new Point3d(p.X, p.Y, 0));
                // The pixel index is clamped because a vertex on the far edge maps to index
                // BitmapX or BitmapY, one past the last pixel.
                float h = HeightsDataForShader[Get1DPositionFrom2D(Math.Max(0, Math.Min(BitmapX - 1, pixel.X)), Math.Max(0, Math.Min(BitmapY - 1, pixel.Y)))];
                // A pixel without a height puts its vertex on Z = 0.
                mesh.Vertices[v] = new Point3f(p.X, p.Y, float.IsNaN(h) ? 0 : h);
            }
            mesh.Normals.ComputeNormals();
            LowDensityMesh = mesh;
            OnMeshLowDensityGenerated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes, on a worker, a grey image of the heights (black lowest, white highest, top row at
        /// the highest Y) and raises OnGrayScaleComputingFinish with it.
        /// </summary>
        public void GetBitmapGrayScale()
        {
            // Captures the current array, so an Apply that replaces HeightsDataForShader during
            // the run does not change this image.
            float[] heights = HeightsDataForShader;
            NewWorker((sender, e) =>
            {
                var worker = (BackgroundWorker)sender;
                // This worker is never assigned to _worker, so its progress goes to
                // OnGrayScaleComputingProgressChanged.
                worker.ReportProgress(0, new ProjectProgressEventArgs { MaxValue = BitmapY });
                // DefaultIfEmpty makes an all-NaN map scale from 0.
                var known = heights.Where(h => !float.IsNaN(h)).DefaultIfEmpty(0f).ToList();
                // The range is at least float.Epsilon, which keeps the division below finite when
                // every height is equal.
                float min = known.Min(), range = Math.Max(known.Max() - min, float.Epsilon);
                var bitmap = new Bitmap(BitmapX, BitmapY);
                var locked = new LockBitmap(bitmap);
                locked.LockBits();
                for (int j = 0; j < BitmapY; j++)
                {
                    for (int i = 0; i < BitmapX; i++)
                    {
                        float h = heights[Get1DPositionFrom2D(i, j)];
                        // Example: min 0, max 10 and h = 5 give (int)(0.5 * 255) = 127; pixels
                        // without a height are black, like the lowest ones.
                        int grey = float.IsNaN(h) ? 0 : (int)((h - min) / range * 255);
                        // Image rows run downwards, so pixel row j is written to image row BitmapY
                        // - 1 - j.
                        locked.SetPixel(i, BitmapY - 1 - j, Color.FromArgb(grey, grey, grey));
                    }
                    worker.ReportProgress(0, new ProjectProgressEventArgs { CurrentValue = j + 1 });
                }
                locked.UnlockBits();
                e.Result = bitmap;
            }, (sender, e) => OnGrayScaleComputingFinish?.Invoke(this, new ProjectFinishEventArgs { Object = e.Error == null ? e.Result : null })).RunWorkerAsync();
        }

        public System.Drawing.Point GetPointOnBitmapFromPoint3D(Point3d point)
        {
            PointF p = Pixel(point);
            // Floor keeps points left of or below the work area negative, so callers can clamp or
            // reject them.
            return new System.Drawing.Point((int)Math.Floor(p.X), (int)Math.Floor(p.Y));
        }

        public int Get1DPositionFrom2D(int x, int y)
        {
            // No bounds check is made; callers keep x below BitmapX and y below BitmapY.
            return y * BitmapX + x;
        }

        /// <summary>
        /// Raises the pixels within the brush's reach of the stroke [current, last] by the brush's
        /// height at their distance.
        /// </summary>
        public void UpdateHeightsDataForShader(EmbossOperationSculpt operation, List<Point3d> points)
        {
            // Only points[0] and points[1] are read. The distance in pixels is converted to model
            // units for GetHeigth, and each call adds to the heights already there, so repeated
            // strokes build up.
            Stroke(operation, points[0], points[1], (k, d) => (float)operation.GetHeigth(d * PixelSizeMm));
        }

        /// <summary>
        /// Averages each pixel within the brush's reach with its neighbours, Strength times.
        /// </summary>
        public void SmoothHeight(EmbossOperationSmooth operation, Point3d point)
        {
            operation.SaveStep(point, (float)operation.SizeMid);
            for (int pass = 0; pass < operation.Strength; pass++)
            {
                // Within one pass, Stroke computes every delta before applying any, so each pass
                // averages the heights left by the pass before it.
                Stroke(operation, point, point, (k, d) => SmoothDelta(k));
            }
        }

        public void Dispose()
        {
            // Disposing only requests cancellation of the running worker.
            CancelThread();
        }

        #endregion

        #region Computation

        private List<EmbossOperation> Enabled()
        {
            // Sorting by Position fixes the order in which CombineAt applies the operations.
            return Operations.Where(o => o.Enable).OrderBy(o => o.Position).ToList();
        }

        private BackgroundWorker NewWorker(DoWorkEventHandler work, RunWorkerCompletedEventHandler done)
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += work;
            worker.ProgressChanged += (sender, e) =>
            {
                if (e.UserState is ProjectInfoTextEventArgs text) OnTextInfoChanged?.Invoke(this, text);
                else (sender == _worker ? OnProgressChanged : OnGrayScaleComputingProgressChanged)?.Invoke(this, (ProjectProgressEventArgs)e.UserState);
            };
            worker.RunWorkerCompleted += done;
            return worker;
        }

        private void Start(List<EmbossOperation> operations, bool bake)
        {
            // The old worker is cancelled before _worker is replaced, so when it completes,
            // Computed sees a sender other than _worker and ignores it.
            CancelThread();
            IsComputing = true;
            // _computed must be set before the worker starts, because Compute reads it as its
            // first step.
            _computed = operations;
            _worker = NewWorker(Compute, Computed);
            // The bake flag travels as the worker's argument and selects the result shape in
            // Compute: one element for a preview, three for a bake.
            _worker.RunWorkerAsync(bake);
        }

        private void Compute(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            var operations = _computed;
            worker.ReportProgress(0, new ProjectInfoTextEventArgs { InfoText = StringResources.sComputing });
            worker.ReportProgress(0, new ProjectProgressEventArgs { MaxValue = operations.Count, CurrentValue = 0 });
            foreach (var operation in operations)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                // Mouse operations keep their stroke heights; every other operation is recomputed
                // from scratch.
                if (!(operation is EmbossOperationMouse)) operation.HeightsDataForShaderAlone = Heights(operation);
                worker.ReportProgress(0, new ProjectProgressEventArgs { Increment = true });
            }
            float[] heights = Combine(operations);
            // A preview result has one element, which Computed uses to tell a preview from a bake.
            if (!(bool)e.Argument)
            {
                e.Result = new object[] { heights };
                return;
            }
            worker.ReportProgress(0, new ProjectInfoTextEventArgs { InfoText = StringResources.sComputing_Rhino_Mesh });
            var known = heights.Where(h => !float.IsNaN(h)).DefaultIfEmpty(0f).ToList();
            // The base never rises above Z = 0. Example: heights from 2 to 8 with thickness 3 put
            // the Thickness bottom at -3, the Core bottom at 0, and the CavityCore cavity between
            // the relief and a flat lid at 8.
            float floor = Math.Min(0, known.Min()), roof = known.Max(), thickness = (float)Settings.LastMeshThickness;
            Func<int, float> top = k => heights[k];
            switch (ProjectCapType)
            {
                case ProjectCapType.Thickness:
                    // Every bottom vertex sits at the same height, so the solid has a flat base.
                    e.Result = new object[] { heights, Solid(top, k => floor - thickness), null };
                    break;
                case ProjectCapType.Core:
                    e.Result = new object[] { heights, Solid(top, k => floor), null };
                    break;
                case ProjectCapType.CavityCore:
                    // The cavity mesh has its flat top at the highest height and its bottom on the
                    // relief itself.
                    e.Result = new object[] { heights, Solid(top, k => floor), Solid(k => roof, top) };
                    break;
                default:
                    // Any other cap type gives a single open layer with no walls.
                    e.Result = new object[] { heights, Solid(top, null), null };
                    break;
            }
        }

        private void Computed(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled worker that ends after a new one started leaves the project to the new one.
            if (sender != _worker) return;
            IsComputing = false;
            // A cancelled run leaves the previous heights in place, with IsComputing already
            // cleared.
            if (e.Cancelled) return;
            var result = e.Error == null ? (object[])e.Result : null;
            if (result != null) Apply((float[])result[0], _computed);
            // The message is the error text on failure, the success text after a bake, and empty
            // after a preview. result.Length is only read when there is no error.
            OnTextInfoChanged?.Invoke(this, new ProjectInfoTextEventArgs { InfoText = e.Error != null ? e.Error.Message : result.Length > 1 ? StringResources.sMesh_create_successfull : string.Empty });
            // A failed bake also ends with OnComputeFinish, not OnMeshGenerated.
            if (result == null || result.Length == 1)
            {
                OnComputeFinish?.Invoke(this, EventArgs.Empty);
                return;
            }
            Geometry = (GeometryBase)result[1];
            // Null unless the cap type is CavityCore.
            MeshGeometryCavity = (GeometryBase)result[2];
            OnMeshGenerated?.Invoke(this, EventArgs.Empty);
        }

        private void Apply(float[] heights, List<EmbossOperation> operations)
        {
            HeightsDataForShader = heights;
            // Every applied operation is marked as computed.
            foreach (var operation in operations.Where(o => o.NeedToBeCalculate))
            {
                operation.NeedToBeCalculate = false;
            }
            foreach (var field in operations.OfType<EmbossOperationHeightField>())
            {
                field.UpdateHeightFieldAndAllOperations(true, false);
            }
            MaxZ = Math.Max(0, heights.Where(h => !float.IsNaN(h)).DefaultIfEmpty(0f).Max());
            BlackList = heights.Select(float.IsNaN).ToArray();
            // Only the top of the box changes; its Min, including Min.Z, stays as it was.
            BoundingBox = new BoundingBox(BoundingBox.Min, new Point3d(BoundingBox.Max.X, BoundingBox.Max.Y, MaxZ));
            UpdateShader = true;
            NeedToSave = true;
            // CopyMesh raises OnMeshLowDensityGenerated before OnZChanged is raised.
            CopyMesh();
            OnZChanged?.Invoke(this, new ProjectZchangedEventArgs { Z = MaxZ });
        }

        /// <summary>
        /// Each operation's heights applied in turn by its type, standing on its ZStart.
        /// </summary>
        private float[] Combine(List<EmbossOperation> operations)
        {
            var heights = new float[BitmapX * BitmapY];
            for (int k = 0; k < heights.Length; k++)
            {
                heights[k] = CombineAt(k, operations);
            }
            return heights;
        }

        private float CombineAt(int k, List<EmbossOperation> operations)
        {
            // With DeleteBase a pixel starts without a height and keeps none unless an operation
            // reaches it.
            float c = DeleteBase ? float.NaN : 0f;
            foreach (var operation in operations)
            {
                float[] alone = operation.HeightsDataForShaderAlone;
                // An operation with no heights yet, with a shorter array, or with NaN at this
                // pixel leaves the pixel unchanged.
                if (alone == null || alone.Length <= k || float.IsNaN(alone[k])) continue;
                // Example: DeleteBase gives c = NaN. An Add with ZStart 1 and alone 2 gives z = 3
                // and c = 0 + 3 = 3; a Substract with z = 1 then gives 2; an UnionHighest with z =
                // 5 gives 5.
                float z = (float)operation.ZStart + alone[k], b = float.IsNaN(c) ? 0 : c;
                switch (operation.OperationType)
                {
                    case OperationType.Add: c = b + z; break;
                    case OperationType.Substract: c = b - z; break;
                    case OperationType.UnionHighest: c = float.IsNaN(c) ? z : Math.Max(c, z); break;
                    case OperationType.UnionLowest: c = float.IsNaN(c) ? z : Math.Min(c, z); break;
                    // Any other operation type replaces what lies below it.
                    default: c = z; break;
                }
            }
            return c;
        }

        /// <summary>
        /// One operation's own heights; NaN where it does not act.
        /// </summary>
        private float[] Heights(EmbossOperation operation)
        {
            // Every pixel starts as NaN, so pixels the operation does not reach add nothing in
            // CombineAt.
            var heights = Enumerable.Repeat(float.NaN, BitmapX * BitmapY).ToArray();
            if (operation is IGeometricBased geometric)
            {
                FromMeshes(geometric, heights);
                return heights;
            }
            if (operation is EmbossOperationBasic basic)
            {
                Bitmap image = basic.CreateEmbossBitmap();
                // Only pixels with some alpha that fall inside the map are set, and the red
                // channel scales Height. Image row j goes to pixel row j unchanged.
                if (image != null) ReadPixels(image, (i, j, c) => { if (c.A > 0 && i < BitmapX && j < BitmapY) heights[Get1DPositionFrom2D(i, j)] = (float)(basic.Height * c.R / 255); });
                return heights;
            }
            // Every operation that reaches this line is an area operation filled by scanning its
            // closed curves.
            bool[] inside = Inside(operation, out List<PointF[]> outlines);
            if (operation is EmbossOperationByProfile profile)
            {
                double offset = profile.Offset;
                // The profile samples the brush from the outline to the offset.
                float[] slope = Profile(new BrushTransformerRelief(true, profile.Brush, offset, profile.Height), offset);
                float[] distance = Distances(outlines, offset, true);
                for (int k = 0; k < heights.Length; k++)
                {
                    // Pixels beyond the offset carry float.MaxValue, and Lookup clamps them to the
                    // last sample. Example: offset 2, PixelSizeMm 0.1 and a distance of 10 pixels
                    // give 1 unit, t = 0.5 and sample 128.
                    if (inside[k]) heights[k] = Lookup(slope, distance[k] * PixelSizeMm / offset);
                }
                // Open curves raise a ridge that falls to nothing at the offset.
                float[] ridge = Profile(new BrushTransformerRelief(false, profile.Brush, offset, profile.Height), offset);
                var open = new List<PointF[]>();
                foreach (var curve in profile.GetOpenCurves() ?? new List<PolylineCurve>())
                {
                    if (curve.TryGetPolyline(out Polyline polyline)) open.Add(ToPointFOneLevel.PolylineToPointArray(polyline, PixelSizeMm, BoundingBox, false));
                }
                // The open curves are not closed back to their first point.
                distance = Distances(open, offset, false);
                for (int k = 0; k < heights.Length; k++)
                {
                    // This also skips every pixel that no open curve reaches, because those keep
                    // float.MaxValue.
                    if (distance[k] * PixelSizeMm >= offset) continue;
                    float h = Lookup(ridge, distance[k] * PixelSizeMm / offset);
                    // Where the ridge meets the filled area, the higher value wins.
                    heights[k] = float.IsNaN(heights[k]) ? h : Math.Max(heights[k], h);
                }
            }
            else if (operation is EmbossOperationHeightField field)
            {
                if (field.BitmapInput != null) FromTexture(field, inside, heights);
            }
            else if (operation is IHeightProvider provider)
            {
                for (int k = 0; k < heights.Length; k++)
                {
                    // Each inside pixel gets the same height.
                    if (inside[k]) heights[k] = (float)provider.Height;
                }
            }
            return heights;
        }

        /// <summary>
        /// The pixels inside the operation's closed curves, and those curves in pixel units. The
        /// inside curves are left out when DeleteInsideNestedCurves is set; otherwise the level of
        /// nesting decides: outlines are inside, holes are not, islands in holes are again.
        /// </summary>
        private bool[] Inside(EmbossOperation operation, out List<PointF[]> outlines)
        {
            var inside = new bool[BitmapX * BitmapY];
            var curves = new List<PolylineCurve>();
            outlines = new List<PointF[]>();
            foreach (var nested in operation.GetNestedCurves() ?? new List<NestedCurvesOneLevel>())
            {
                // The curves are converted to pixel units from the lowest corner of the work area.
                NestedPointFOneLevel points = ToPointFOneLevel.ConvertToPointFOneLevel(nested, (float)PixelSizeMm, BoundingBox);
                curves.Add(nested.TopCurve);
                outlines.Add(points.TopCurve);
                if (operation.DeleteInsideNestedCurves) continue;
                curves.AddRange(nested.InsideCurves);
                outlines.AddRange(points.InsideCurves);
            }
            outlines.RemoveAll(o => o == null);
            // levels is asked, at the middle of each span, whether that span is filled.
            var levels = new SortByLevelCurves(curves.Distinct().ToList(), Plane.WorldXY);
            for (int j = 0; j < BitmapY; j++)
            {
                // The scan line passes through the pixel centres of row j.
                float y = j + 0.5f;
                var xs = new List<float>();
                foreach (var outline in outlines)
                {
                    for (int q = 0; q < outline.Length; q++)
                    {
                        PointF a = outline[q], b = outline[(q + 1) % outline.Length];
                        // A half-open test counts a vertex on the scan line once. Horizontal edges
                        // never pass it, so b.Y - a.Y is never zero here.
                        if ((a.Y <= y) != (b.Y <= y)) xs.Add(a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                    }
                }
                xs.Sort();
                // Every pair of neighbouring crossings is tried, including the gaps between
                // curves, which the levels test then rejects.
                for (int q = 0; q + 1 < xs.Count; q++)
                {
                    // Ceiling(x - 0.5) is the first pixel whose centre is at or past x. Example:
                    // crossings 2.3 and 5.7 fill pixels 2 to 5, whose centres run from 2.5 to 5.5.
                    int i0 = Math.Max(0, (int)Math.Ceiling(xs[q] - 0.5)), i1 = Math.Min(BitmapX, (int)Math.Ceiling(xs[q + 1] - 0.5));
                    if (i0 >= i1 || !levels.MustBeTransformed(Model((xs[q] + xs[q + 1]) / 2, y))) continue;
                    for (int i = i0; i < i1; i++)
                    {
                        inside[j * BitmapX + i] = true;
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// The distance, in pixels, from each pixel centre within radius (model units) of the
        /// polylines to the nearest of them; float.MaxValue elsewhere.
        /// </summary>
        private float[] Distances(List<PointF[]> polylines, double radius, bool closed)
        {
            var distance = Enumerable.Repeat(float.MaxValue, BitmapX * BitmapY).ToArray();
            // The radius in pixels, so the distances stored match the pixel units of the
            // polylines.
            float r = (float)(radius / PixelSizeMm);
            foreach (var polyline in polylines)
            {
                // A closed polyline also gets the segment from its last point back to its first.
                for (int q = 0; q < polyline.Length - (closed ? 0 : 1); q++)
                {
                    PointF a = polyline[q], b = polyline[(q + 1) % polyline.Length];
                    // Where polylines come near one another, the smallest distance wins.
                    ForPixelsNear(a, b, r, (k, d) => distance[k] = Math.Min(distance[k], d));
                }
            }
            return distance;
        }

        private static float[] Profile(BrushTransformerRelief relief, double offset)
        {
            // There are ProfileSteps + 1 samples, at even steps from distance 0 to the offset
            // itself.
            var slope = new float[ProfileSteps + 1];
            for (int s = 0; s <= ProfileSteps; s++)
            {
                double delta = 0;
                // ComputeDelta returns the brush height at that distance through delta.
                relief.ComputeDelta(offset * s / ProfileSteps, ref delta);
                slope[s] = (float)delta;
            }
            return slope;
        }

        private static float Lookup(float[] slope, double t)
        {
            double s = Math.Min(1, t) * ProfileSteps;
            int k = (int)s;
            // Linear interpolation between neighbouring samples; t of 1 or more returns the last
            // sample. Example: t = 0.25 gives s = 64 and returns slope[64].
            return k < ProfileSteps ? slope[k] + (float)(s - k) * (slope[k + 1] - slope[k]) : slope[k];
        }

        /// <summary>
        /// The grey level of the texture tile at each inside pixel: the tile spans IntervalX by
        /// IntervalY on the operation's plane, turned by Angle degrees, and repeats.
        /// </summary>
        private void FromTexture(EmbossOperationHeightField field, bool[] inside, float[] heights)
        {
            // A copy is locked, not the field's own bitmap.
            var texture = new LockBitmap(new Bitmap(field.BitmapInput));
            texture.LockBits();
            Plane plane = field.Plane;
            double angle = field.Angle * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int k = 0; k < heights.Length; k++)
            {
                if (!inside[k]) continue;
                // Pixel centre on the work area, at Z = 0.
                Point3d p = Model(k % BitmapX + 0.5f, k / BitmapX + 0.5f);
                double dx = p.X - plane.OriginX, dy = p.Y - plane.OriginY, dz = -plane.OriginZ;
                // The coordinates of the point along the plane's X and Y axes.
                double a = dx * plane.XAxis.X + dy * plane.XAxis.Y + dz * plane.XAxis.Z, b = dx * plane.YAxis.X + dy * plane.YAxis.Y + dz * plane.YAxis.Z;
                double s = (a * cos + b * sin - field.IntervalX.Min) / (field.IntervalX.Max - field.IntervalX.Min);
                // (a, b) is turned by the angle and then scaled so that one interval spans one
                // tile.
                double t = (b * cos - a * sin - field.IntervalY.Min) / (field.IntervalY.Max - field.IntervalY.Min);
                s -= Math.Floor(s);
                // Only the fraction is kept, so the tile repeats: s = 2.3 becomes 0.3 and s = -0.2
                // becomes 0.8.
                t -= Math.Floor(t);
                // Image rows run downwards, hence 1 - t; the Min clamps t = 0, which would
                // otherwise give row Height.
                Color c = texture.GetPixel(Math.Min(texture.Width - 1, (int)(s * texture.Width)), Math.Min(texture.Height - 1, (int)((1 - t) * texture.Height)));
                // Grey is the 0.3, 0.59, 0.11 weighted sum of the channels, and white gives the
                // full Height.
                heights[k] = (float)(field.Height * (0.3 * c.R + 0.59 * c.G + 0.11 * c.B) / 255);
            }
            texture.UnlockBits();
        }

        /// <summary>
        /// The heights of the operation's meshes seen from their side, the highest where they overlap.
        /// </summary>
        private void FromMeshes(IGeometricBased operation, float[] heights)
        {
            // The range of hit heights collected over every mesh, stored on the operation at the
            // end.
            double min = double.MaxValue, max = double.MinValue;
            foreach (Mesh mesh in operation.GetGeomtryMesh() ?? new List<Mesh>())
            {
                BoundingBox box = mesh.GetBoundingBox(true);
                // The image size matches the project's pixel size over the mesh's bounding box.
                var size = new Size((int)Math.Ceiling((box.Max.X - box.Min.X) / PixelSizeMm), (int)Math.Ceiling((box.Max.Y - box.Min.Y) / PixelSizeMm));
                // The 24-bit encoding keeps each height as a fraction of the range of hit heights; misses are transparent.
                var relief = new From3DtoBitmap2(mesh, size, operation.Side == Side.Up) { Generate16MilionsBitmap = true };
                // A mesh whose image cannot be computed is skipped.
                if (!relief.Compute()) continue;
                min = Math.Min(min, relief.MinCurrentZ);
                max = Math.Max(max, relief.MaxCurrentZ);
                ReadPixels(relief.Bitmap, (i, j, c) =>
                {
                    // Image pixel (i, j) maps to the point at fraction (i/width, j/height) of the
                    // mesh box, and image row j is taken as the j-th step upward in Y.
                    System.Drawing.Point p = GetPointOnBitmapFromPoint3D(new Point3d(box.Min.X + i * (box.Max.X - box.Min.X) / size.Width, box.Min.Y + j * (box.Max.Y - box.Min.Y) / size.Height, 0));
                    // Transparent pixels and those outside the work area are ignored.
                    if (c.A == 0 || p.X < 0 || p.Y < 0 || p.X >= BitmapX || p.Y >= BitmapY) return;
                    int k = Get1DPositionFrom2D(p.X, p.Y);
                    // Example: MinCurrentZ 1, MaxCurrentZ 5 and a fraction of 0.25 give 2.
                    float z = (float)(relief.MinCurrentZ + Graphical.ColorToDouble(c) * (relief.MaxCurrentZ - relief.MinCurrentZ));
                    heights[k] = float.IsNaN(heights[k]) ? z : Math.Max(heights[k], z);
                });
            }
            // When no mesh yields an image, min stays above max and the operation's previous Z
            // range is kept.
            if (min > max) return;
            operation.MinCurrentZ = min;
            operation.MaxCurrentZ = max;
        }

        /// <summary>
        /// A copy in 32 bits per pixel, whose rows LockBitmap reads without padding.
        /// </summary>
        private static void ReadPixels(Bitmap bitmap, Action<int, int, Color> pixel)
        {
            // The callback receives pixels row by row and, within a row, from left to right.
            var locked = new LockBitmap(new Bitmap(bitmap));
            locked.LockBits();
            for (int j = 0; j < locked.Height; j++)
            {
                for (int i = 0; i < locked.Width; i++)
                {
                    pixel(i, j, locked.GetPixel(i, j));
                }
            }
            locked.UnlockBits();
        }

        /// <summary>
        /// The height map as a mesh with a vertex at each pixel centre; with a bottom, a closed one
        /// whose walls follow the border. Faces at pixels without a height are left out.
        /// </summary>
        private Mesh Solid(Func<int, float> top, Func<int, float> bottom)
        {
            var mesh = new Mesh();
            int n = BitmapX * BitmapY;
            // Vertex k is the top at pixel k; with a bottom, vertex n + k is the bottom at the
            // same pixel.
            foreach (var layer in bottom == null ? new[] { top } : new[] { top, bottom })
            {
                for (int k = 0; k < n; k++)
                {
                    Point3d p = Model(k % BitmapX + 0.5f, k / BitmapX + 0.5f);
                    // NaN heights are kept as vertices, so the indices stay aligned; Quad then
                    // drops the faces that touch them.
                    mesh.Vertices.Add(new Point3d(p.X, p.Y, layer(k)));
                }
            }
            for (int j = 0; j + 1 < BitmapY; j++)
            {
                for (int i = 0; i + 1 < BitmapX; i++)
                {
                    int k = j * BitmapX + i;
                    // Counter-clockwise seen from above, so the top faces upward; the bottom quad
                    // uses the reverse order and faces downward.
                    Quad(mesh, k, k + 1, k + BitmapX + 1, k + BitmapX);
                    if (bottom != null) Quad(mesh, n + k, n + k + BitmapX, n + k + BitmapX + 1, n + k + 1);
                }
            }
            if (bottom != null)
            {
                // The border counter-clockwise, so that the walls face outwards.
                var border = new List<int>();
                // The walk runs along the bottom row left to right, up the right column, along the
                // top row right to left, and down the left column.
                for (int i = 0; i < BitmapX - 1; i++) border.Add(i);
                for (int j = 0; j < BitmapY - 1; j++) border.Add(j * BitmapX + BitmapX - 1);
                for (int i = BitmapX - 1; i > 0; i--) border.Add((BitmapY - 1) * BitmapX + i);
                for (int j = BitmapY - 1; j > 0; j--) border.Add(j * BitmapX);
                for (int q = 0; q < border.Count; q++)
                {
                    int a = border[q], b = border[(q + 1) % border.Count];
                    // Each wall joins bottom a, bottom b, top b and top a; walls follow only the
                    // outer border, not the edges of regions without heights.
                    Quad(mesh, n + a, n + b, b, a);
                }
            }
            // Removes the vertices that no face uses, such as those of pixels without a height.
            mesh.Vertices.CullUnused();
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        private static void Quad(Mesh mesh, int a, int b, int c, int d)
        {
            // A face is added only when all four of its corners have a height.
            if (float.IsNaN(mesh.Vertices[a].Z) || float.IsNaN(mesh.Vertices[b].Z) || float.IsNaN(mesh.Vertices[c].Z) || float.IsNaN(mesh.Vertices[d].Z)) return;
            mesh.Faces.AddFace(a, b, c, d);
        }

        #endregion

        #region Strokes

        /// <summary>
        /// Adds delta(pixel, distance in pixels) to the operation's heights at the pixels within its
        /// reach of the segment, then combines those pixels again.
        /// </summary>
        private void Stroke(EmbossOperationMouse operation, Point3d from, Point3d to, Func<int, float, float> delta)
        {
            int n = BitmapX * BitmapY;
            if (operation.HeightsDataForShaderAlone == null || operation.HeightsDataForShaderAlone.Length != n)
            {
                // Made on the first stroke or after the map size changes: all NaN with DeleteBase,
                // all zero otherwise.
                operation.HeightsDataForShaderAlone = Enumerable.Repeat(DeleteBase ? float.NaN : 0f, n).ToArray();
            }
            float[] alone = operation.HeightsDataForShaderAlone;
            var changes = new Dictionary<int, float>();
            // The radius is SizeMid in pixels. Every delta is computed before any height changes,
            // so SmoothDelta reads the heights as they were before the stroke.
            ForPixelsNear(Pixel(from), Pixel(to), (float)(operation.SizeMid / PixelSizeMm), (k, d) => changes[k] = delta(k, d));
            var operations = Enabled();
            foreach (var change in changes)
            {
                // A pixel without a height starts from 0 before its delta is added.
                alone[change.Key] = (float.IsNaN(alone[change.Key]) ? 0 : alone[change.Key]) + change.Value;
                // Only touched pixels are recombined, using every enabled operation, so the stroke
                // shows in the combined heights only while its operation is enabled.
                HeightsDataForShader[change.Key] = CombineAt(change.Key, operations);
            }
            // MaxZ, BlackList and the low-density mesh are left as they are; only the shader and
            // save flags change.
            UpdateShader = true;
            NeedToSave = true;
        }

        private float SmoothDelta(int k)
        {
            int i = k % BitmapX, j = k / BitmapX, count = 0;
            float sum = 0, h = HeightsDataForShader[k];
            // The 3 by 3 neighbourhood, clipped at the edges of the map, including the pixel
            // itself and skipping pixels without a height.
            for (int y = Math.Max(0, j - 1); y <= Math.Min(BitmapY - 1, j + 1); y++)
            {
                for (int x = Math.Max(0, i - 1); x <= Math.Min(BitmapX - 1, i + 1); x++)
                {
                    float v = HeightsDataForShader[Get1DPositionFrom2D(x, y)];
                    if (float.IsNaN(v)) continue;
                    sum += v;
                    count++;
                }
            }
            // Moves the pixel to the average of its neighbourhood. Example: an average of 2 and h
            // = 5 give -3. A pixel without a height gets 0.
            return float.IsNaN(h) || count == 0 ? 0 : sum / count - h;
        }

        /// <summary>
        /// Calls near(pixel, distance) for each pixel whose centre lies closer than r to the segment
        /// a b, all in pixel units.
        /// </summary>
        private void ForPixelsNear(PointF a, PointF b, float r, Action<int, float> near)
        {
            // The segment's bounding box grown by r and clamped to the map limits the pixels
            // tested.
            int i0 = Math.Max(0, (int)(Math.Min(a.X, b.X) - r)), i1 = Math.Min(BitmapX - 1, (int)(Math.Max(a.X, b.X) + r));
            int j0 = Math.Max(0, (int)(Math.Min(a.Y, b.Y) - r)), j1 = Math.Min(BitmapY - 1, (int)(Math.Max(a.Y, b.Y) + r));
            float dx = b.X - a.X, dy = b.Y - a.Y, l = dx * dx + dy * dy;
            for (int j = j0; j <= j1; j++)
            {
                for (int i = i0; i <= i1; i++)
                {
                    float x = i + 0.5f - a.X, y = j + 0.5f - a.Y;
                    // The projection onto the segment, clamped to its ends; a segment of zero
                    // length acts as the point a.
                    float t = l > 0 ? Math.Max(0, Math.Min(1, (x * dx + y * dy) / l)) : 0;
                    float d = (float)Math.Sqrt((x - t * dx) * (x - t * dx) + (y - t * dy) * (y - t * dy));
                    // Strict comparison: a centre exactly r away is not reached.
                    if (d < r) near(j * BitmapX + i, d);
                }
            }
        }

        /// <summary>
        /// A model point in pixel units from the work area's lowest corner.
        /// </summary>
        private PointF Pixel(Point3d point)
        {
            // Fractional pixel coordinates, so a pixel centre lies at index + 0.5.
            return new PointF((float)((point.X - BoundingBox.Min.X) / PixelSizeMm), (float)((point.Y - BoundingBox.Min.Y) / PixelSizeMm));
        }

        private Point3d Model(float x, float y)
        {
            // The inverse of Pixel, at Z = 0.
            return new Point3d(BoundingBox.Min.X + x * PixelSizeMm, BoundingBox.Min.Y + y * PixelSizeMm, 0);
        }

        #endregion
    }
}
