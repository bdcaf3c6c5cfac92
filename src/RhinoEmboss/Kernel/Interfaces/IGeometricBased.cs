/*
 * Contract for objects that build Brep and mesh geometry, give outline polylines, and track an up
 * or down side and a Z range.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace RhinoEmboss.Kernel.Interfaces
{
    public interface IGeometricBased
    {
        Side Side { get; set; }

        List<Brep> GetGeometry();

        List<Mesh> GetGeomtryMesh();

        List<List<PolylineCurve>> GetOutLineCurves();

        double MinCurrentZ { get; set; }

        double MaxCurrentZ { get; set; }

        void UpdateGeometry();
    }

    public enum Side
    {
        Up = 0,
        Down = 1,
    }
}
