using System;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using RhinoEmboss.Kernel.Operations;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// Holds a brush, a base point, a size and a height for mapping mesh vertices by their distance
    /// from the base point.
    /// </summary>
    public class BrushTransformer
    {
        #region Variables
        private readonly double _sizeX;
        private Point3d _basePoint;
        private BrushTemplate _brushTemplate;
        private double _height;
        #endregion Variables

        public BrushTransformer(BrushTemplate brush, Point3d basePoint, double size, double height)
        {
            _brushTemplate = brush;
            _sizeX = size;
            _height = height;
            _basePoint = basePoint;
        }

        /// <summary>
        /// Gets a the interpolate point for a vertex point on a mesh surface.
        /// </summary>
        /// <param name="vertexPoint3D">A vertex point on the surface.</param>
        /// <param name="delta">The interpolation delta to apply.</param>
        /// <returns>True if delta can be computed otherwise False.</returns>
        public bool ComputePointTransformation(Point3d vertexPoint3D, ref double delta)
        {
            double distance = _basePoint.DistanceTo(vertexPoint3D);

            // Vertices at or beyond the full size lie outside the brush.
            if (distance >= _sizeX) return false;

            double sizeX2 = _sizeX / 2.0;

            // The distance is measured against half the size: size 10 and distance 2.5 give per
            // 0.5, h_int 50, h_int_map 50. Distances between half and full size map below zero.
            double per = (distance / sizeX2);
            int h_int = (int)Math.Truncate(per * 100);
            int h_int_map = 100 - h_int;

            if (h_int_map < 0) return false;

            return false;
        }
    }
}
