/*
 * Builds solid and outline geometry from open planar curves for an emboss operation.
 * CalculateOutlines takes each open curve lying in the world XY plane and revolves it a full turn
 * about the straight line between its ends. It keeps the resulting Brep and its first render mesh.
 * It then mirrors the curve across the vertical plane through that line to form a closed
 * silhouette, which it stores as a polyline. The three getters rebuild lazily when their list is
 * null or empty, and UpdateGeometry forces a rebuild. Each rebuild replaces all three lists
 * together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using RhinoEmboss.Kernel.Interfaces;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel.Tools;

namespace Resources
{
    class OutlineOperation : EmbossOperation, IGeometricBased
    {
        List<Mesh> meshes;
        List<List<PolylineCurve>> outlineCurves;
        /// <summary>
        /// Both Z bounds are only stored, exposed and copied by Duplicate; building the geometry
        /// does not read them.
        /// </summary>
        double minCurrentZ;
        double maxCurrentZ;
        List<Brep> geometry;

        Side side;
        public OutlineOperation()
        {
            Enable = true;
            Color = Color.FromArgb(214, 224, 236);
            CurvesID = new List<Guid>();
            // Starts as an empty list, which GetGeometry fills on its first call.
            Geometry = new List<Brep>();
            outlineCurves = new List<List<PolylineCurve>>();
            NeedToBeCalculate = true;
            DeleteInsideNestedCurves = false;
        }

        public double MinCurrentZ { get => minCurrentZ; set => minCurrentZ = value; }
        public double MaxCurrentZ { get => maxCurrentZ; set => maxCurrentZ = value; }
        public List<Brep> Geometry { get => geometry; set => geometry = value; }
        public RhinoEmboss.Kernel.Interfaces.Side Side { get => side; set => side = value; }

        public List<Brep> GetGeometry()
        {
            // An empty list also triggers a rebuild, so when no curve qualifies, every call
            // recalculates. A rebuild here also replaces meshes and outline curves.
            if (Geometry == null || !Geometry.Any())
                CalculateOutlines();
            return Geometry;
        }
        public List<Mesh> GetGeomtryMesh()
        {
            if (meshes == null || !meshes.Any())
                CalculateOutlines();
            return meshes;
        }
        public List<List<PolylineCurve>> GetOutLineCurves()
        {
            if (outlineCurves == null || !outlineCurves.Any())
                CalculateOutlines();
            return outlineCurves;
        }


        /// IGeometricBased ========================================
        public void UpdateGeometry()
        {
            CalculateOutlines();
        }

        public override EmbossOperation Duplicate()
        {
            // The new lists hold the same Brep and polyline objects as the source. meshes is not
            // copied, so the duplicate's GetGeomtryMesh rebuilds on its first call.
            var _duplicate = new OutlineOperation
            {
                Enable = Enable,
                Color = Color,
                DeleteInsideNestedCurves = DeleteInsideNestedCurves,
                Geometry = new List<Brep>(Geometry),
                outlineCurves = new List<List<PolylineCurve>>(outlineCurves),
                NeedToBeCalculate = NeedToBeCalculate,
                Position = Position,
                Side = Side,
                MinCurrentZ = MinCurrentZ,
                MaxCurrentZ = MaxCurrentZ
            };
            if (CurvesID != null)
                _duplicate.CurvesID = new List<Guid>(CurvesID);
            return _duplicate;
        }
        public void CalculateOutlines()
        {
            // All three outputs are reset first, so results from earlier calls do not mix with
            // this one.
            Geometry = new List<Brep>();
            meshes = new List<Mesh>();
            outlineCurves = new List<List<PolylineCurve>>();
            foreach (var curve in GetOpenCurves())
            {
                if (!curve.IsClosed)
                {
                    if (curve.IsInPlane(Plane.WorldXY))
                    {
                        if (!curve.IsClosed)
                        {
                            // The chord from start to end is the axis of revolution, so the
                            // profile sweeps a body of revolution around that line.
                            Brep brep = RevSurface.Create(curve, new Line(curve.PointAtStart, curve.PointAtEnd), 0, 2 * Math.PI).ToBrep();
                            var brepMeshes = Mesh.CreateFromBrep(brep, MeshingParameters.Smooth);
                            // A Brep is kept only when meshing yields at least one mesh, so
                            // Geometry and meshes always grow together.
                            if (brepMeshes != null)
                            {
                                if (brepMeshes.Any())
                                {
                                    Geometry.Add(brep);
                                    meshes.Add(brepMeshes[0]);
                                    Curve mirrored = curve.DuplicateCurve();
                                    Vector3d direction = curve.PointAtStart - curve.PointAtEnd;
                                    Plane p = Plane.WorldXY;
                                    Vector3d normal = p.Normal;
                                    // Example: start (0,0,0) and end (10,0,0) give direction
                                    // (-10,0,0). Crossing it with Z (0,0,1) yields (0,10,0), so
                                    // the mirror plane is y = 0, the vertical plane holding the
                                    // chord, and a curve bulging toward +y is copied to -y.
                                    Vector3d mirrorNormal = Vector3d.CrossProduct(direction, normal);
                                    mirrored.Transform(Transform.Mirror(curve.PointAtStart, mirrorNormal));
                                    Curve[] joined = Curve.JoinCurves(new[] { curve, mirrored });
                                    // An outline is added only when the two halves join into one
                                    // closed curve, so outlineCurves can hold fewer entries than
                                    // Geometry and its indices need not match.
                                    if (joined != null && joined.Length == 1 && joined[0].IsClosed)
                                    {
                                        var polylines = new List<PolylineCurve> { joined[0].ToPolyline(0, 0, Math.PI, 0, 0, 0.01, 0.01, 0, true) };
                                        outlineCurves.Add(polylines);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
