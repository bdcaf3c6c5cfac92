/*
 * Stores a vertex as three doubles, copied from a Point3d or given directly. Both constructors
 * start its Quadric matrix as new Matrix(0d).
 */
namespace RhinoEmboss.Kernel.MeshDecimation
{
    public class Vertex
    {
        public double X, Y, Z;
        public Matrix Quadric;

        public Vertex(Rhino.Geometry.Point3d vert)
        {
            X = vert.X;
            Y = vert.Y;
            Z = vert.Z;
            Quadric = new Matrix(0d);
        }

        public Vertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
            Quadric = new Matrix(0d);
        }

    }
}
