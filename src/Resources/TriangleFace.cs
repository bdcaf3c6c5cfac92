/*
 * Stores one mesh triangle as three vertex indices and a unit-normal plane equation computed from
 * the vertex positions.
 */
using System;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.UI;
using Rhino.Geometry;
using RhinoEmboss.Kernel.MeshDecimation;

namespace Resources
{
    //Triangle face holding its three vertex indices and its normalized plane equation.

    public class TriangleFace
    {
        public int[] VertexIndices;
        public double[] PlaneEquation;
        public TriangleFace(MeshFace face)
        {
            VertexIndices = new int[] { face.A, face.B, face.C };
            PlaneEquation = new double[4];
        }


        public int VertexA { get { return VertexIndices[0]; } set { VertexIndices[0] = value; } }
        public int VertexB { get { return VertexIndices[1]; } set { VertexIndices[1] = value; } }
        public int VertexC { get { return VertexIndices[2]; } set { VertexIndices[2] = value; } }

        /// <summary>
        /// The normal is the cross product (v1-v0)×(v2-v0), divided by its length. For (0,0,0),
        /// (1,0,0), (0,1,0) this gives the normal (0,0,1) with d=0. Collinear vertices make the
        /// length 0, and all four entries become NaN.
        /// </summary>
        public void ComputePlane(Vertex v0, Vertex v1, Vertex v2)
        {
            double AB0 = (v1.Y - v0.Y) * (v2.Z - v0.Z) - (v1.Z - v0.Z) * (v2.Y - v0.Y);
            double AB1 = (v1.Z - v0.Z) * (v2.X - v0.X) - (v1.X - v0.X) * (v2.Z - v0.Z);
            double AB2 = (v1.X - v0.X) * (v2.Y - v0.Y) - (v1.Y - v0.Y) * (v2.X - v0.X);
            double len = Math.Sqrt(AB0 * AB0 + AB1 * AB1 + AB2 * AB2);
            PlaneEquation[0] = AB0 / len;
            PlaneEquation[1] = AB1 / len;
            PlaneEquation[2] = AB2 / len;
            // The plane satisfies a·x + b·y + c·z + d = 0, so d is minus the normal dotted with
            // v0.
            PlaneEquation[3] = -(PlaneEquation[0] * v0.X + PlaneEquation[1] * v0.Y + PlaneEquation[2] * v0.Z);
        }
    }
}
