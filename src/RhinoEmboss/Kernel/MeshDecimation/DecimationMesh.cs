/*
 * Builds the starting state for quadric-error decimation from a Rhino mesh: vertex positions,
 * triangles with their plane equations, and per-vertex error quadrics. Each vertex's quadric sums
 * the planes of its faces, plus a boundary plane for each outline edge it lies on. The constructor
 * does one pass over the faces and then one over the collected edges. ConvertToRmesh writes the
 * positions and faces back to a new Rhino mesh.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Resources;

namespace RhinoEmboss.Kernel.MeshDecimation
{
    /// <summary>
    /// Triangle mesh being decimated: its faces, and its vertices with their error quadrics.
    /// </summary>
    public class DecimationMesh
    {
        public List<TriangleFace> Faces = new List<TriangleFace>();
        public Vertex[] vertices;

        public DecimationMesh(Mesh mesh)
        {
            // Alters the caller's mesh in place so every face has three corners, as TriangleFace
            // needs.
            mesh.Faces.ConvertQuadsToTriangles();
            vertices = new Vertex[mesh.Vertices.Count];
            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = new Vertex(new Point3d(mesh.Vertices[i]));

            var edges = new Dictionary<IndexPair, Edge>(new IndexPair.EqualityComparer());
            for (int f = 0; f < mesh.Faces.Count; f++)
            {
                TriangleFace face = new TriangleFace(mesh.Faces[f]);
                // The plane must exist before the loop below adds it to each corner's quadric.
                face.ComputePlane(vertices[face.VertexA], vertices[face.VertexB], vertices[face.VertexC]);
                Faces.Add(face);
                for (int k = 0; k < 3; k++)
                {
                    // (k + 1) % 3 walks the edges A-B, B-C and C-A, so each corner gets this
                    // face's plane once.
                    int a = face.VertexIndices[k], b = face.VertexIndices[(k + 1) % 3];
                    AddPlane(a, face.PlaneEquation);
                    Edge edge;
                    if (edges.TryGetValue(new IndexPair(a, b), out edge))
                    {
                        edge.Users++;
                        edge.Faces.Add(f);
                    }
                    else
                        edges.Add(new IndexPair(a, b), new Edge(new Point3d(mesh.Vertices[a]), new Point3d(mesh.Vertices[b]), f));
                }
            }

            // An edge of one face only is on the outline: the plane through it, upright on its face,
            // makes moving the outline cost.
            foreach (KeyValuePair<IndexPair, Edge> pair in edges)
            {
                if (pair.Value.Users != 1) continue;
                double[] n = Faces[pair.Value.Faces[0]].PlaneEquation;
                Vertex a = vertices[pair.Key.Lower], b = vertices[pair.Key.Higher];
                // The edge crossed with the face normal lies in the face and runs across the edge.
                // The plane built from it holds the edge and stands upright on the face.
                Vector3d side = Vector3d.CrossProduct(new Vector3d(b.X - a.X, b.Y - a.Y, b.Z - a.Z), new Vector3d(n[0], n[1], n[2]));
                side.Unitize();
                // d = −side·a puts vertex a on the plane; b lies on it too, since side is
                // perpendicular to the edge.
                double[] plane = { side.X, side.Y, side.Z, -(side.X * a.X + side.Y * a.Y + side.Z * a.Z) };
                AddPlane(pair.Key.Lower, plane);
                AddPlane(pair.Key.Higher, plane);
            }
        }

        /// <summary>
        /// Adds the quadric p·pᵀ of the plane p = (a, b, c, d) to the vertex's quadric.
        /// </summary>
        private void AddPlane(int vertex, double[] p)
        {
            Matrix q = new Matrix(0d);
            // Row i / 4 and column i % 4: i = 6 gives p[1]·p[2], which equals element 9, so q is
            // symmetric.
            for (int i = 0; i < 16; i++) q[i] = p[i / 4] * p[i % 4];
            vertices[vertex].Quadric = vertices[vertex].Quadric + q;
        }

        public Mesh ConvertToRmesh()
        {
            Mesh mesh = new Mesh();
            foreach (Vertex v in vertices) mesh.Vertices.Add(new Point3d(v.X, v.Y, v.Z));
            foreach (TriangleFace face in Faces) mesh.Faces.AddFace(face.VertexA, face.VertexB, face.VertexC);
            // Drops vertices that no face uses and reindexes the faces.
            mesh.Vertices.CullUnused();
            return mesh;
        }
    }
}
