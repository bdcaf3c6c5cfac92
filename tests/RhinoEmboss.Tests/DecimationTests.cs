/*
 * Checks mesh decimation on flat square grids in two ways. One test runs the whole decimation and
 * reads its result back from the active document. The others build a DecimationMesh and inspect
 * the per-vertex quadric, a 4 x 4 matrix read by index 0 to 15 row by row. A quadric is judged by
 * the form v^T Q v, where v = (x, y, z, 1), and that value should be zero wherever a vertex lies
 * on all of its planes.
 */
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RhinoEmboss.Kernel.MeshDecimation;
using Xunit;

namespace RhinoEmboss.Tests
{
    public class DecimationTests
    {
        /// <summary>
        /// Builds count x count quads over a 20 x 20 square centred on the origin in the XY plane.
        /// Grid(2) has 4 quads and 9 vertices, with the middle vertex at the origin and the corners
        /// at ±10.
        /// </summary>
        private static Mesh Grid(int count)
        {
            return Mesh.CreateFromPlane(Plane.WorldXY, new Interval(-10, 10), new Interval(-10, 10), count, count);
        }

        [Fact]
        public void HalvesAGridAndKeepsItsOutline()
        {
            // The constructor leaves its result in the active document, so the test takes the last
            // mesh object there. The source grid has 400 quads, and the result must keep between
            // 390 and 400 faces.
            new MeshDecimation2(Grid(20), 0.5);

            Mesh result = RhinoDoc.ActiveDoc.Objects.GetObjectList(ObjectType.Mesh).Last().Geometry as Mesh;
            Assert.InRange(result.Faces.Count, 390, 400);
            // The faces still cover the 20 x 20 square, each once.
            double area = 0;
            for (int f = 0; f < result.Faces.Count; f++)
            {
                Point3f a = result.Vertices[result.Faces[f].A], b = result.Vertices[result.Faces[f].B], c = result.Vertices[result.Faces[f].C];
                // Half the absolute z part of (b − a) × (c − a) is the triangle's area seen from
                // above. A dropped or doubled triangle would move the total away from 20 x 20 =
                // 400.
                area += System.Math.Abs((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) / 2;
            }
            Assert.Equal(400, area, 3);
        }

        [Fact]
        public void AFlatPatchCostsOnlyOffItsPlaneAndOutline()
        {
            var mesh = new DecimationMesh(Grid(2));
            Assert.Equal(8, mesh.Faces.Count);

            // Grid(2) splits its 4 quads into the 8 faces asserted above. For the plane z = 0,
            // written (0, 0, 1, 0), the outer product has only entry (2, 2) non-zero, which is
            // index 10, so every other entry of the inner vertex must be 0.
            Matrix inner = mesh.vertices.Single(v => v.X == 0 && v.Y == 0).Quadric;
            for (int i = 0; i < 16; i++)
                Assert.True(i == 10 ? inner[i] > 0 : inner[i] == 0);

            Matrix corner = mesh.vertices.Single(v => v.X == 10 && v.Y == 10).Quadric;
            // The corner also lies on the outline, whose planes add x and y terms, so diagonal
            // entries 0 and 5 become positive as well.
            Assert.True(corner[0] > 0 && corner[5] > 0 && corner[10] > 0);
            double[] at = { 10, 10, 0, 1 };
            // Sums Q[i] · v[i / 4] · v[i % 4] for v = (10, 10, 0, 1). The result is zero because
            // the corner lies on its face plane and on both outline planes.
            Assert.Equal(0, Enumerable.Range(0, 16).Sum(i => corner[i] * at[i / 4] * at[i % 4]), 9);
        }

        [Fact]
        public void ATiltedFlatPatchCostsNothingAtItsInnerVertex()
        {
            // The patch leans along X and Y, so its faces' normals have an X part.
            var mesh = new DecimationMesh(Mesh.CreateFromPlane(new Plane(Point3d.Origin, new Vector3d(-1, -1, 2)), new Interval(-10, 10), new Interval(-10, 10), 2, 2));

            Matrix inner = mesh.vertices.Single(v => System.Math.Abs(v.X) < 1e-9 && System.Math.Abs(v.Y) < 1e-9).Quadric;
            double[] at = { 0, 0, 0, 1 };
            // The tilted plane still passes through the origin, so the error there is zero even
            // though the X part of the normals makes off-diagonal entries non-zero.
            Assert.Equal(0, Enumerable.Range(0, 16).Sum(i => inner[i] * at[i / 4] * at[i % 4]), 9);
        }
    }
}
