/*
 * Splits a rectangular area into a square grid of flat triangle-mesh tiles and sorts those tiles
 * against curves. Rebuild rounds the requested width and height up to a whole number of cells per
 * tile. CreateGrid then makes one tile mesh at the origin, and BuildTiles copies it Divisions by
 * Divisions times and centers the set on the boundary box, filling meshes and the parallel
 * tileBoxes list. ClassifyTiles and ClassifyTilesByCurves test each tile box against curves and
 * return tile indices. The index-based methods move, flatten or swap single tiles, and MergeTiles
 * welds all tiles into one mesh.
 */
namespace Resources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Rhino.Geometry;
    using Rhino.Geometry.Collections;
    using Rhino.Geometry.Intersect;

    /// <summary>
    /// meshes and tileBoxes are replaced together on every Rebuild, so any earlier move, clamp or
    /// replacement of a tile is lost when a size or Divisions changes.
    /// </summary>
    internal class MeshTiler
    {
        /// <summary>
        /// Bounding box of each tile after centering, at the same index as its mesh in meshes;
        /// later moves or replacements of a tile do not update it.
        /// </summary>
        private List<BoundingBox> tileBoxes;

        private List<Mesh> meshes;

        /// <summary>
        /// Box passed to the constructor; BuildTiles moves the tile set so its center matches this
        /// box's center. The Width and Height setters do not change it.
        /// </summary>
        private BoundingBox boundary;

        /// <summary>
        /// Union of all tile boxes after centering, rebuilt on each BuildTiles.
        /// </summary>
        private BoundingBox tilesBox;

        /// <summary>
        /// Edge length of one square grid cell; Rebuild divides by it, so it has to be set before
        /// any setter triggers a build.
        /// </summary>
        private double cellSize;

        /// <summary>
        /// Requested width rounded up to a multiple of cellSize times Divisions, so the tiles can
        /// cover more than the boundary.
        /// </summary>
        private double totalWidth;

        private double totalHeight;

        /// <summary>
        /// Width of one tile: totalWidth divided by Divisions, a whole number of cells.
        /// </summary>
        private double tileWidth;

        private double tileHeight;

        private double width;

        private double height;

        /// <summary>
        /// Number of tiles along each axis; a full build holds Divisions squared tiles.
        /// </summary>
        private int divisions;

        /// <summary>
        /// Leaves every field at its default, with meshes and tileBoxes null; Clone uses it and
        /// fills the fields itself so that no Rebuild runs.
        /// </summary>
        public MeshTiler()
        {
        }

        public MeshTiler(
          BoundingBox box,
          double cellSize,
          int divisions)
        {
            // cellSize is assigned first because the Divisions, Height and Width setters each call
            // Rebuild, which reads it; builds made before all four inputs are set use a zero width
            // or height or a default boundary.
            this.cellSize = cellSize;
            this.Divisions = divisions;
            this.boundary = box;
            this.Height = box.Max.Y - box.Min.Y;
            this.Width = box.Max.X - box.Min.X;
            // Final build with boundary, divisions and both sizes in place.
            this.Rebuild();
        }

        public double Height
        {
            get
            {
                return this.height;
            }

            set
            {
                // Each assignment rebuilds every tile at once, with the same effect in the Width
                // and Divisions setters.
                this.height = value;
                this.Rebuild();
            }
        }

        public double Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
                this.Rebuild();
            }
        }

        public int Divisions
        {
            get
            {
                return this.divisions;
            }

            set
            {
                this.divisions = value;
                this.Rebuild();
            }
        }

        public List<Mesh> Meshes
        {
            get
            {
                return this.meshes;
            }
        }

        private void Rebuild()
        {
            // cellsAcross counts cells per tile, not across the whole grid. For Width 95, cellSize
            // 10 and Divisions 3: ceil(95 / 30) = 4, so totalWidth = 4 * 10 * 3 = 120 and
            // tileWidth = 40.
            int cellsAcross = (int)Math.Ceiling(this.Width / (this.cellSize * this.Divisions));
            this.totalWidth = cellsAcross * this.cellSize * this.Divisions;
            this.tileWidth = this.totalWidth / this.Divisions;
            int cellsDown = (int)Math.Ceiling(this.Height / (this.cellSize * this.Divisions));
            this.totalHeight = cellsDown * this.cellSize * this.Divisions;
            this.tileHeight = this.totalHeight / this.Divisions;
            // In that example each tile gets columns = (int)(40 / 10) = 4 cells; the cast
            // truncates toward zero.
            int columns = (int)(this.tileWidth / this.cellSize);
            int rows = (int)(this.tileHeight / this.cellSize);
            // Only one tile mesh is built; BuildTiles copies it, so every tile has the same cell
            // layout.
            Mesh grid = this.CreateGrid(columns, rows, this.cellSize);
            this.BuildTiles(grid, this.Divisions);
        }

        /// <summary>
        /// Builds a columns by rows grid of square cells in the XY plane at z = 0, with its minimum
        /// corner at the origin; zero columns or rows gives an empty mesh.
        /// </summary>
        private Mesh CreateGrid(
          int columns,
          int rows,
          double cellSize)
        {
            Mesh mesh = new Mesh();
            for (int column = 0; column < columns; ++column)
            {
                for (int row = 0; row < rows; ++row)
                {
                    // Each cell adds its own four corners, so neighbouring cells begin with
                    // duplicate vertices; the order a, b, c, d runs clockwise when seen from +Z,
                    // which fixes the face winding.
                    int a = mesh.Vertices.Add(new Point3d(column * cellSize, row * cellSize, 0.0));
                    int b = mesh.Vertices.Add(new Point3d(column * cellSize, (row + 1) * cellSize, 0.0));
                    int c = mesh.Vertices.Add(new Point3d((column + 1) * cellSize, (row + 1) * cellSize, 0.0));
                    int d = mesh.Vertices.Add(new Point3d((column + 1) * cellSize, row * cellSize, 0.0));
                    mesh.Faces.AddFace(a, b, c, d);
                }
            }
            mesh.Faces.ConvertQuadsToTriangles();
            // Welding the duplicate corners joins the cells into one connected mesh before normals
            // are computed from the shared vertices.
            mesh.Vertices.CombineIdentical(true, true);
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        /// <summary>
        /// Fills meshes and tileBoxes with count by count copies of tile, laid edge to edge and
        /// then centered on boundary. Copies are stored column by column, so column c, row r has
        /// index c * count + r; with count 3, column 1 row 2 is index 5. Returns true when all
        /// count * count copies were added.
        /// </summary>
        private bool BuildTiles(Mesh tile, int count)
        {
            this.meshes = new List<Mesh>();
            this.tileBoxes = new List<BoundingBox>();
            BoundingBox tileBox = tile.GetBoundingBox(true);
            this.tilesBox = BoundingBox.Empty;
            // Steps come from the tile's own box, so neighbouring copies touch without gaps or
            // overlap.
            double stepX = Math.Abs(tileBox.Max.X - tileBox.Min.X);
            double stepY = Math.Abs(tileBox.Max.Y - tileBox.Min.Y);
            for (int column = 0; column < count; ++column)
            {
                for (int row = 0; row < count; ++row)
                {
                    Mesh mesh = tile.DuplicateMesh();
                    Vector3d offset = new Vector3d(stepX * column, stepY * row, 0.0);
                    // A copy whose offset is not valid is skipped, which shifts the indices of
                    // later tiles and makes the method return false.
                    if (offset.IsValid)
                    {
                        mesh.Transform(Transform.Translation(offset));
                        BoundingBox boundingBox2 = mesh.GetBoundingBox(true);
                        this.tilesBox.Union(boundingBox2);
                        this.Meshes.Add(mesh);
                    }
                }
            }
            // Moves the whole set so its center lands on boundary's center; with totalWidth 120
            // over a 95-wide boundary, 12.5 units hang over each side.
            Vector3d shift = new Vector3d(this.boundary.Center - this.tilesBox.Center);
            // tilesBox is reset and rebuilt from the moved boxes, because the union gathered
            // before the shift no longer matches the tiles.
            this.tilesBox = BoundingBox.Empty;
            int index3 = 0;
            while (index3 < this.meshes.Count)
            {
                this.meshes[index3].Transform(Transform.Translation(shift));
                BoundingBox boundingBox = this.meshes[index3].GetBoundingBox(true);
                this.tileBoxes.Add(boundingBox);
                this.tilesBox.Union(boundingBox);
                ++index3;
            }
            return this.Meshes.Count == count * count;
        }

        /// <summary>
        /// Tests one tile box against one curve using only its four XY corners at z = 0. For a
        /// closed curve it returns false when any corner is strictly inside the curve or the curve
        /// meets the tile outline within 0.01; otherwise it returns true, or false when isHole is
        /// set. For an open curve it returns true only when the curve stays farther than tolerance
        /// from the outline, and isHole is ignored.
        /// </summary>
        private bool IsTileInside(
          Curve curve,
          double tolerance,
          BoundingBox box,
          bool isHole)
        {
            Point3d point3d1 = new Point3d(box.Min.X, box.Min.Y, 0.0);
            Point3d point3d2 = new Point3d(box.Min.X, box.Max.Y, 0.0);
            Point3d point3d3 = new Point3d(box.Max.X, box.Max.Y, 0.0);
            Point3d point3d4 = new Point3d(box.Max.X, box.Min.Y, 0.0);
            if (curve.IsClosed)
            {
                if (curve.Contains(point3d1) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d2) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d3) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d4) == PointContainment.Inside)
                {
                    return false;
                }

                // The outline repeats its first corner so the polyline closes; tolerance plays no
                // part in the closed-curve branch.
                PolylineCurve polylineCurve = new PolylineCurve(new[] { point3d1, point3d2, point3d3, point3d4, point3d1 });
                CurveIntersections curveIntersections = Intersection.CurveCurve(curve, polylineCurve, 0.01, 0.01);
                if (curveIntersections.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                PolylineCurve polylineCurve = new PolylineCurve(new[] { point3d1, point3d2, point3d3, point3d4, point3d1 });
                Point3d point3d = default(Point3d), point3d5 = default(Point3d);
                curve.ClosestPoints(polylineCurve, out point3d, out point3d5);
                if (point3d.DistanceTo(point3d5) > tolerance)
                {
                    return true;
                }

                return false;
            }
            if (isHole)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same closed-curve test as the four-argument overload, without the hole rule. For an open
        /// curve it returns true on every path whatever the tolerance, so only a closed curve can
        /// make it false.
        /// </summary>
        private bool IsTileInside(
          Curve curve,
          double tolerance,
          BoundingBox box)
        {
            Point3d point3d1 = new Point3d(box.Min.X, box.Min.Y, 0.0);
            Point3d point3d2 = new Point3d(box.Min.X, box.Max.Y, 0.0);
            Point3d point3d3 = new Point3d(box.Max.X, box.Max.Y, 0.0);
            Point3d point3d4 = new Point3d(box.Max.X, box.Min.Y, 0.0);
            if (curve.IsClosed)
            {
                if (curve.Contains(point3d1) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d2) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d3) == PointContainment.Inside)
                {
                    return false;
                }

                if (curve.Contains(point3d4) == PointContainment.Inside)
                {
                    return false;
                }

                PolylineCurve polylineCurve = new PolylineCurve(new[] { point3d1, point3d2, point3d3, point3d4, point3d1 });
                CurveIntersections curveIntersections = Intersection.CurveCurve(curve, polylineCurve, 0.01, 0.01);
                if (curveIntersections.Count > 0)
                {
                    return false;
                }
            }
            else if (tolerance > 0.0)
            {
                PolylineCurve polylineCurve = new PolylineCurve(new[] { point3d1, point3d2, point3d3, point3d4, point3d1 });
                Point3d point3d = default(Point3d), point3d5 = default(Point3d);
                curve.ClosestPoints(polylineCurve, out point3d, out point3d5);
                if (point3d.DistanceTo(point3d5) > tolerance)
                {
                    return true;
                }
              }
            return true;
        }

        /// <summary>
        /// Returns true only for a closed curve with none of the four corners reported Outside and
        /// a closest gap between the curve and the tile outline of more than tolerance. Corners
        /// reported as Coincident or Unset do not reject the tile, and open curves always give
        /// false.
        /// </summary>
        private bool IsTileCrossing(
          Curve curve,
          double tolerance,
          BoundingBox box)
        {
            Point3d point3d1 = new Point3d(box.Min.X, box.Min.Y, 0.0);
            Point3d point3d2 = new Point3d(box.Min.X, box.Max.Y, 0.0);
            Point3d point3d3 = new Point3d(box.Max.X, box.Max.Y, 0.0);
            Point3d point3d4 = new Point3d(box.Max.X, box.Min.Y, 0.0);
            if (curve.IsClosed)
            {
                if (curve.Contains(point3d1) == PointContainment.Outside)
                {
                    return false;
                }

                if (curve.Contains(point3d2) == PointContainment.Outside)
                {
                    return false;
                }

                if (curve.Contains(point3d3) == PointContainment.Outside)
                {
                    return false;
                }

                if (curve.Contains(point3d4) == PointContainment.Outside)
                {
                    return false;
                }

                PolylineCurve polylineCurve = new PolylineCurve(new[] { point3d1, point3d2, point3d3, point3d4, point3d1 });
                Point3d point3d = default(Point3d), point3d5 = default(Point3d);
                // A gap above tolerance means the tile outline stays clear of the curve, so a tile
                // touching or cut by the curve fails here.
                curve.ClosestPoints(polylineCurve, out point3d, out point3d5);
                if (point3d.DistanceTo(point3d5) > tolerance)
                {
                    return true;
                }
            }
            else
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Assigns each tile to inside, crossing or outside by running every curve of every group
        /// over every tile box and updating a per-tile state. Non-empty groups alternate in
        /// meaning: the first counts as outer, the next as a hole, and so on, while empty groups
        /// are skipped without flipping. Returns true once it finishes.
        /// </summary>
        public bool ClassifyTiles(
          List<List<PolylineCurve>> curveGroups,
          double tolerance,
          out List<int> inside,
          out List<int> crossing,
          out List<int> outside)
        {
            inside = new List<int>();
            crossing = new List<int>();
            outside = new List<int>();
            // States are indexed like tileBoxes; Unassigned marks a tile that no curve has been
            // tested against yet.
            MeshTiler.TileState[] states = new MeshTiler.TileState[this.tileBoxes.Count];
            for (int index = 0; index < states.Length; ++index)
            {
                states[index] = MeshTiler.TileState.Unassigned;
            }
            bool isHole = false;
            foreach (List<PolylineCurve> group in curveGroups)
            {
                if (group.Any())
                {
                    foreach (Curve curve in group)
                    {
                        for (int index = 0; index < this.tileBoxes.Count; ++index)
                        {
                            BoundingBox box = this.tileBoxes[index];
                            // Both flags false gives flag3. When both are true, the flag2 branch
                            // below runs later and its write wins.
                            bool flag1 = this.IsTileInside(curve, tolerance, box, isHole);
                            bool flag2 = this.IsTileCrossing(curve, tolerance, box);
                            bool flag3 = !flag1 && !flag2;
                            MeshTiler.TileState state = states[index];

                            switch (state)
                            {
                                // An Inside tile stays Inside on flag1; flag2 makes it Crossing
                                // for an outer group but keeps it Inside for a hole group.
                                case MeshTiler.TileState.Inside:
                                    if (flag1)
                                    {
                                        if (!isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Inside;
                                        }

                                        if (isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Inside;
                                        }
                                    }

                                    if (flag2)
                                    {
                                        if (!isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Crossing;
                                        }

                                        if (isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Inside;
                                        }
                                    }

                                    // In every state, a curve that yields neither flag makes the
                                    // tile Outside.
                                    if (flag3)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                        break;
                                    }

                                    break;
                                // A Crossing tile stays Crossing unless a hole group's curve sets
                                // flag2, which turns it back to Inside; a tile first found
                                // crossing the outer curve and then with flag2 against the hole
                                // ends as Inside.
                                case MeshTiler.TileState.Crossing:
                                    if (flag1)
                                    {
                                        if (!isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Crossing;
                                        }

                                        if (isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Crossing;
                                        }
                                    }

                                    if (flag2)
                                    {
                                        if (!isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Crossing;
                                        }

                                        if (isHole)
                                        {
                                            states[index] = MeshTiler.TileState.Inside;
                                        }
                                    }

                                    if (flag3)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                        break;
                                    }

                                    break;
                                // Outside is final here: no later curve moves a tile out of it.
                                case MeshTiler.TileState.Outside:
                                    if (flag1)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                    }

                                    if (flag2)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                    }

                                    if (flag3)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                        break;
                                    }

                                    break;
                                // First result for the tile; the writes run in order, so flag2
                                // overrides flag1.
                                case MeshTiler.TileState.Unassigned:
                                    if (flag1)
                                    {
                                        states[index] = MeshTiler.TileState.Inside;
                                    }

                                    if (flag2)
                                    {
                                        states[index] = MeshTiler.TileState.Crossing;
                                    }

                                    if (flag3)
                                    {
                                        states[index] = MeshTiler.TileState.Outside;
                                        break;
                                    }

                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                    }
                    // Flips only after a non-empty group, so consecutive non-empty groups read as
                    // outer, hole, outer.
                    isHole = !isHole;
                }
            }
            // A tile still Unassigned reaches the default case and throws
            // ArgumentOutOfRangeException; that happens for every tile when tiles exist but
            // curveGroups holds no non-empty group.
            for (int index = 0; index < states.Length; ++index)
            {
                MeshTiler.TileState state = states[index];

                switch (state)
                {
                    case MeshTiler.TileState.Inside:
                        inside.Add(index);
                        break;
                    case MeshTiler.TileState.Crossing:
                        crossing.Add(index);
                        break;
                    case MeshTiler.TileState.Outside:
                        outside.Add(index);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return true;
        }

        /// <summary>
        /// Splits tiles into inside and crossing with the three-argument IsTileInside at zero
        /// tolerance, with no hole alternation and no outside list. Any curve for which that test
        /// fails marks the tile Crossing. Returns true once it finishes.
        /// </summary>
        public bool ClassifyTilesByCurves(
          List<List<PolylineCurve>> curveGroups,
          out List<int> inside,
          out List<int> crossing)
        {
            inside = new List<int>();
            crossing = new List<int>();
            // New elements hold Inside, the enum's zero value, so every tile starts as Inside, and
            // with no curves all tiles come back as inside.
            MeshTiler.TileState[] states = new MeshTiler.TileState[this.tileBoxes.Count];
            foreach (List<PolylineCurve> list in curveGroups)
            {
                foreach (Curve curve in list)
                {
                    for (int index = 0; index < this.tileBoxes.Count; ++index)
                    {
                        BoundingBox box = this.tileBoxes[index];
                        bool flag = this.IsTileInside(curve, 0.0, box);
                        MeshTiler.TileState state = states[index];
                        switch (state)
                        {
                            case MeshTiler.TileState.Inside:
                                if (flag)
                                {
                                    states[index] = MeshTiler.TileState.Inside;
                                    break;
                                }

                                states[index] = MeshTiler.TileState.Crossing;
                                break;
                            // Once Crossing, a tile stays Crossing for all later curves.
                            case MeshTiler.TileState.Crossing:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }
            // Only Inside and Crossing are written by the loop above, so each tile lands in one of
            // the two lists.
            for (int index = 0; index < states.Length; ++index)
            {
                MeshTiler.TileState state = states[index];
                switch (state)
                {
                    case MeshTiler.TileState.Inside:
                        inside.Add(index);
                        break;
                    case MeshTiler.TileState.Crossing:
                        crossing.Add(index);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return true;
        }

        /// <summary>
        /// Applies transform in place to one tile mesh and returns false for a negative or
        /// too-large index or an invalid transform. tileBoxes is not updated, so classification
        /// keeps using the box from BuildTiles.
        /// </summary>
        public bool TransformTile(int index, Transform transform)
        {
            if (index < 0)
            {
                return false;
            }

            if (!transform.IsValid)
            {
                return false;
            }

            if (index < this.meshes.Count)
            {
                this.meshes[index].Transform(transform);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves one tile along Z by offset, up or down, through TransformTile and its checks.
        /// </summary>
        public bool TranslateTile(
          int index,
          double offset)
        {
            if (index < 0)
            {
                return false;
            }

            Transform transform = Transform.Translation(0.0, 0.0, offset);
            return this.TransformTile(index, transform);
        }

        /// <summary>
        /// Handles each listed tile in enumeration order. For operations other than Add, a tile
        /// changes only when its highest point is below offset; every vertex then lies below offset
        /// and is raised to it, so the tile becomes flat at that height. Tiles reaching offset or
        /// higher are left as they are. Returns true unless an exception escapes, whatever
        /// TranslateTile reports.
        /// </summary>
        public bool ClampTilesToFloor(
          IEnumerable<int> indices,
          RhinoEmboss.Kernel.Operations.OperationType operationType,
          double offset)
        {
            // On the clamp path, indices are not range-checked. An out-of-range index throws from
            // the list, while the Add path returns false through TranslateTile.
            foreach (int index1 in indices)
            {
                // For Add, offset is a Z shift. Otherwise it is a floor height.
                if (operationType == RhinoEmboss.Kernel.Operations.OperationType.Add)
                {
                    this.TranslateTile(index1, offset);
                }
                else
                {
                    BoundingBox boundingBox = this.meshes[index1].GetBoundingBox(true);
                    if (boundingBox.Max.Z < offset)
                    {
                        // Edits a copy, and ReplaceTile stores a further duplicate of it, so the
                        // list's mesh changes only through ReplaceTile.
                        Mesh mesh = this.Meshes[index1].DuplicateMesh();
                        for (int index2 = 0; index2 < mesh.Vertices.Count; ++index2)
                        {
                            Point3f point3f = mesh.Vertices[index2];
                            if (point3f.Z < offset)
                            {
                                mesh.Vertices[index2] = new Point3f(point3f.X, point3f.Y, (float)offset);
                            }
                            this.ReplaceTile(index1, mesh);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Stores a duplicate of mesh at index, so later changes to the caller's mesh do not reach
        /// the tile. Returns false for a negative or out-of-range index or a null or invalid mesh;
        /// tileBoxes keeps the old box.
        /// </summary>
        public bool ReplaceTile(int index, Mesh mesh)
        {
            if (index < 0)
            {
                return false;
            }

            if (mesh == null || !mesh.IsValid)
            {
                return false;
            }

            if (index >= this.meshes.Count)
            {
                return false;
            }

            this.meshes[index] = mesh.DuplicateMesh();
            return true;
        }

        /// <summary>
        /// Makes a deep copy: boxes are rebuilt from their corners and every mesh is duplicated, so
        /// editing the clone's tiles leaves this instance unchanged. Fields are written directly
        /// rather than through the Width, Height and Divisions setters, whose Rebuild would replace
        /// the copied tiles with fresh ones.
        /// </summary>
        public MeshTiler Clone()
        {
            MeshTiler clone = new MeshTiler();
            clone.cellSize = this.cellSize;
            clone.tileBoxes = new List<BoundingBox>();
            foreach (BoundingBox boundingBox1 in this.tileBoxes)
            {
                clone.tileBoxes.Add(new BoundingBox(boundingBox1.GetCorners()));
            }
            clone.totalWidth = this.totalWidth;
            clone.totalHeight = this.totalHeight;
            clone.tileWidth = this.tileWidth;
            clone.tileHeight = this.tileHeight;
            clone.boundary = new BoundingBox(this.boundary.GetCorners());
            clone.height = this.height;
            clone.meshes = new List<Mesh>();
            foreach (Mesh mesh in this.meshes)
            {
                clone.meshes.Add(mesh.DuplicateMesh());
            }
            clone.tilesBox = new BoundingBox(this.tilesBox.GetCorners());
            clone.divisions = this.divisions;
            clone.width = this.width;
            return clone;
        }

        /// <summary>
        /// Appends every tile into one new mesh, welds identical vertices so touching tiles share
        /// their edge vertices, and recomputes face and vertex normals on the joined result; the
        /// stored tiles stay as they are.
        /// </summary>
        public Mesh MergeTiles()
        {
            Mesh merged = new Mesh();
            foreach (Mesh tile in this.meshes)
            {
                merged.Append(tile);
            }

            merged.Vertices.CombineIdentical(true, true);
            merged.FaceNormals.ComputeFaceNormals();
            merged.Normals.ComputeNormals();
            return merged;
        }

        /// <summary>
        /// Inside is the zero value, so a freshly allocated TileState array is all Inside;
        /// Unassigned serves only as the start marker in ClassifyTiles and never reaches an output
        /// list.
        /// </summary>
        public enum TileState
        {
            Inside,
            Crossing,
            Outside,
            Unassigned
        }
    }
}
