/*
 * Simplifies a Rhino mesh by repeated edge collapse guided by summed vertex quadrics, and adds the
 * result to the active document. The constructor welds the input, gives every edge a collapse cost
 * in a dictionary, then calls MutateMesh. Each pass collapses the cheapest pair, removes the faces
 * that become degenerate, and rewires and rescores the affected pairs. It stops when the face
 * count reaches the target or no scored pair is left.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Resources;


namespace RhinoEmboss.Kernel.MeshDecimation
{
    public class MeshDecimation2
    {
        /// <summary>
        /// Fraction of the starting face count to keep. For example, 1000 faces with a factor of
        /// 0.25 gives a target of 250.
        /// </summary>
        private double reductionFactor;
        private DecimationMesh meshM;
        /// <summary>
        /// Collapse cost for each candidate vertex pair. Entries are added, removed and rescored
        /// after every collapse, so it always reflects the current mesh.
        /// </summary>
        private Dictionary<DMesh.Pair, double> pairErrors;

        /// <summary>
        /// Changes inMesh in place: identical vertices are merged so that adjacent faces share
        /// indices, and unused vertices are culled. The simplified copy is then added to the active
        /// Rhino document rather than returned.
        /// </summary>
        public MeshDecimation2(Mesh inMesh, double factor)
        {
            inMesh.Vertices.CombineIdentical(true, true);
            inMesh.Vertices.CullUnused();

            reductionFactor = factor;

            meshM = new DecimationMesh(inMesh);

            pairErrors = new Dictionary<DMesh.Pair, double>(new DMesh.Pair.EqualityComparer());
            RegisterPairs();

            // The cast truncates toward zero, so 7 faces at 0.3 gives 2.1, which becomes a target
            // of 2.
            MutateMesh((int)(meshM.Faces.Count * reductionFactor));

            Mesh writtenMesh = meshM.ConvertToRmesh();
            Rhino.RhinoDoc.ActiveDoc.Objects.AddMesh(writtenMesh);
        }

        /// <summary>
        /// An edge shared by two faces is met twice, and the ContainsKey check in ProcessEdge keeps
        /// only its first entry.
        /// </summary>
        private void RegisterPairs()
        {
            foreach (TriangleFace face in meshM.Faces)
            {
                ProcessEdge(face, face.VertexA, face.VertexB);
                ProcessEdge(face, face.VertexB, face.VertexC);
                ProcessEdge(face, face.VertexC, face.VertexA);
            }
        }

        private void ProcessEdge(TriangleFace face, int i, int j)
        {
            DMesh.Pair p = new DMesh.Pair(i, j);

            if (!pairErrors.ContainsKey(p))
            {
                double val = MeasureErrorByStationMerge(i, j);

                // A negative value is the quadric-mismatch signal from the scorer, so that pair is
                // never registered.
                if (val >= 0)
                {
                    pairErrors.Add(p, val);
                }
            }
        }

        private double MeasureErrorByStationMerge(int i, int j)
        {
            double newX, newY, newZ;
            return MeasureErrorByStationMerge(i, j, out newX, out newY, out newZ);
        }

        /// <summary>
        /// Tries three candidate positions: vertex i, vertex j and their midpoint. It returns the
        /// lowest quadric cost and writes the winning position to the out parameters. Ties favour
        /// i, then j, so costs of 2, 2 and 1 pick the midpoint.
        /// </summary>
        private double MeasureErrorByStationMerge(int i, int j, out double newX, out double newY, out double newZ)
        {

            Matrix quad = meshM.vertices[i].Quadric + meshM.vertices[j].Quadric;


            // Evaluate reads only the upper triangle, which is correct only for a symmetric sum.
            if (!quad.IsSymmetric())
            {
                Console.WriteLine("Error! Quadric Mismatch"); 
                newX = newY = newZ = 0;
                return -1;
            }

            Matrix matAlt = new Matrix(
                quad[0], quad[1], quad[2], quad[3],
                quad[4], quad[5], quad[6], quad[7],
                quad[8], quad[9], quad[10], quad[11],
                0, 0, 0, 1);

            double detAlt = matAlt.Det(0, 1, 2, 4, 5, 6, 8, 9, 10);

            double costi = Evaluate(quad, meshM.vertices[i].X, meshM.vertices[i].Y, meshM.vertices[i].Z);
            double costj = Evaluate(quad, meshM.vertices[j].X, meshM.vertices[j].Y, meshM.vertices[j].Z);

            double[] midpoint = new double[]{(meshM.vertices[i].X + meshM.vertices[j].X) / 2,
                                             (meshM.vertices[i].Y + meshM.vertices[j].Y) / 2,
                                             (meshM.vertices[i].Z + meshM.vertices[j].Z) / 2
            };

            double costMid = Evaluate(quad, midpoint[0], midpoint[1], midpoint[2]);

            double min = Math.Min(costi, Math.Min(costj, costMid));

            if (min == costi)
            {
                newX = meshM.vertices[i].X;
                newY = meshM.vertices[i].Y;
                newZ = meshM.vertices[i].Z;
            }
            else if (min == costj)
            {
                newX = meshM.vertices[j].X;
                newY = meshM.vertices[j].Y;
                newZ = meshM.vertices[j].Z;
            }
            else
            {
                newX = midpoint[0];
                newY = midpoint[1];
                newZ = midpoint[2];
            }

            return min;
        }


        /// <summary>
        /// Computes vᵀMv for v = (x, y, z, 1) on a row-major 4×4 matrix, doubling the off-diagonal
        /// terms because the matrix is symmetric. With the identity matrix and the point (1, 2, 3),
        /// this gives 1 + 4 + 9 + 1 = 15.
        /// </summary>
        private double Evaluate(Matrix m, double x, double y, double z)
        {
            return m[0] * x * x + 2 * m[1] * x * y + 2 * m[2] * x * z + 2 * m[3] * x
                + m[5] * y * y + 2 * m[6] * y * z + 2 * m[7] * y
                + m[10] * z * z + 2 * m[11] * z
                + m[15];
        }

        private void MutateMesh(int targetNoFaces)
        {
            while (meshM.Faces.Count > targetNoFaces)
            {

                DMesh.Pair minPair = GetLowestErrorKey();

                // Null means no scored pair is left, so the loop ends above the target face count.
                if (minPair == null)
                {
                    return;
                }

                int i = minPair.First, j = minPair.Second;

                double newX, newY, newZ;
                // Recomputed here only to obtain the merged position. The returned cost is
                // ignored.
                MeasureErrorByStationMerge(i, j, out newX, out newY, out newZ);



                #region MergeVertices
                Vertex newVert = new Vertex(newX, newY, newZ);
                newVert.Quadric = meshM.vertices[i].Quadric + meshM.vertices[j].Quadric;
                // Slot i takes the merged vertex with the combined quadric, so later costs
                // involving i include the error inherited from j.
                meshM.vertices[i] = newVert;
                //Remove j and update faces.

                List<int> removeFaceIndex = new List<int>();

                // Walks backward so that the indices collected in removeFaceIndex are in
                // descending order. Then RemoveAt below never shifts an index still waiting to be
                // removed.
                for (int faceIndex = meshM.Faces.Count - 1; faceIndex >= 0; faceIndex--)
                {
                    TriangleFace curFace = meshM.Faces[faceIndex];
                    bool holdsI = (curFace.VertexA == i || curFace.VertexB == i || curFace.VertexC == i);

                    if (curFace.VertexA == j)
                    {
                        // A face holding both i and j collapses to a line once j becomes i, so it
                        // is dropped. Faces holding j alone are redirected to i.
                        if (holdsI)
                        {
                            removeFaceIndex.Add(faceIndex);
                        }
                        else
                        {
                            curFace.VertexA = i;
                        }
                    }
                    else if (curFace.VertexB == j)
                    {
                        if (holdsI)
                        {
                            removeFaceIndex.Add(faceIndex);
                        }
                        else
                        {

                            curFace.VertexB = i;
                        }
                    }
                    else if (curFace.VertexC == j)
                    {
                        if (holdsI)
                        {
                            removeFaceIndex.Add(faceIndex);
                        }
                        else
                        {

                            curFace.VertexC = i;
                        }
                    }
                }

                foreach (int index in removeFaceIndex)
                {
                    meshM.Faces.RemoveAt(index);
                }

                pairErrors.Remove(minPair);

                List<DMesh.Pair> addQueue = new List<DMesh.Pair>();
                List<DMesh.Pair> delQueue = new List<DMesh.Pair>();
                List<DMesh.Pair> updateQueue = new List<DMesh.Pair>();

                // Changes are queued because the dictionary cannot be modified while it is being
                // enumerated.
                foreach (KeyValuePair<DMesh.Pair, double> pair in pairErrors)
                {
                    
                    // Pairs already touching i must be rescored, because i's position and quadric
                    // have changed.
                    if (pair.Key.First == i || pair.Key.Second == i)
                    {
                        updateQueue.Add(pair.Key);
                    }

                    if (pair.Key.First == j)
                    {
                        // A pair from j to some vertex becomes a pair from i to that vertex. If
                        // that pair already exists, it is rescored instead of added twice, and the
                        // old j key is deleted.
                        var newPair = new DMesh.Pair(i, pair.Key.Second);

                        if (pairErrors.ContainsKey(newPair))
                        {
                            updateQueue.Add(newPair);
                        }
                        else
                        {
                            addQueue.Add(newPair);
                        }
                        delQueue.Add(pair.Key);
                    }

                    if (pair.Key.Second == j)
                    {
                        var newPair = new DMesh.Pair(i, pair.Key.First);

                        if (pairErrors.ContainsKey(newPair))
                        {
                            updateQueue.Add(newPair);
                        }
                        else
                        {
                            addQueue.Add(newPair);
                        }
                        delQueue.Add(pair.Key);
                    }
                }

                // Stale j keys are deleted before the add queue runs, so the adds never meet a
                // duplicate from the old keys.
                foreach (DMesh.Pair key in delQueue)
                {
                    pairErrors.Remove(key);
                }

                foreach (DMesh.Pair p in updateQueue)
                {
                    pairErrors[p] = MeasureErrorByStationMerge(p.First, p.Second);
                }

                foreach (DMesh.Pair p in addQueue)
                {
                    pairErrors.Add(p, MeasureErrorByStationMerge(p.First, p.Second));
                }
                #endregion          
            }

        }

        /// <summary>
        /// Scans every entry in a linear pass and keeps the first strictly smaller value found in
        /// enumeration order. It returns null for an empty dictionary.
        /// </summary>
        private DMesh.Pair GetLowestErrorKey()
        {
            double minValue = double.MaxValue;
            DMesh.Pair lowKey = null;

            foreach (var entry in pairErrors)
            {
                if (entry.Value < minValue)
                {
                    minValue = entry.Value;
                    lowKey = entry.Key;
                }
            }

            return lowKey;
        }

    }
}
