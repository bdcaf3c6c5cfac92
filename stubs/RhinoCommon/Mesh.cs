// Stand-in for the Rhino host's library (RhinoCommon): meshes with vertices, faces, normals and
// texture coordinates, and plane texture mapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
  [Serializable]
  public struct MeshFace
  {
    public int A { get; set; }
    public int B { get; set; }
    public int C { get; set; }
    /// <summary>
    /// D is internal in this stub, while RhinoCommon exposes D and IsQuad publicly; in both, C
    /// equal to D marks a triangle.
    /// </summary>
    internal int D { get; set; }
    internal bool IsQuad => C != D;
  }

  public class MeshingParameters
  {
    public static MeshingParameters Default => new MeshingParameters();
    /// <summary>
    /// Smooth gives the same empty settings as Default in this stub, so meshing does not change
    /// with these parameters, unlike RhinoCommon, where Smooth asks for denser, smoother meshes.
    /// </summary>
    public static MeshingParameters Smooth => new MeshingParameters();
  }

  [Serializable]
  public class Mesh : GeometryBase
  {
    internal List<Point3f> V = new List<Point3f>();
    internal List<MeshFace> F = new List<MeshFace>();
    internal List<Vector3d> VN = new List<Vector3d>(), FN = new List<Vector3d>();
    internal List<double[]> TC = new List<double[]>();

    public Mesh() { }
    public override ObjectType ObjectType => ObjectType.Mesh;
    public override bool IsValid => V.Count > 2 && F.Count > 0;
    public MeshVertexList Vertices => new MeshVertexList(this);
    public MeshFaceList Faces => new MeshFaceList(this);
    public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
    public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);
    public MeshTextureCoordinateList TextureCoordinates => new MeshTextureCoordinateList(this);

    internal override IEnumerable<Point3d> AllPoints => V.Select(p => new Point3d(p));
    internal override void MapPoints(Func<Point3d, Point3d> f)
    {
      for (int i = 0; i < V.Count; i++) { var p = f(new Point3d(V[i])); V[i] = new Point3f((float)p.X, (float)p.Y, (float)p.Z); }
      if (FN.Count > 0) FaceNormals.ComputeFaceNormals();
      if (VN.Count > 0) Normals.ComputeNormals();
    }
    internal override GeometryBase DuplicateShallow()
    {
      var m = new Mesh();
      m.Append(this);
      return m;
    }
    public Mesh DuplicateMesh() => (Mesh)Duplicate();
    public void Append(Mesh other)
    {
      int n = V.Count;
      V.AddRange(other.V);
      F.AddRange(other.F.Select(f => new MeshFace { A = f.A + n, B = f.B + n, C = f.C + n, D = f.D + n }));
      if (VN.Count == n && other.VN.Count == other.V.Count) VN.AddRange(other.VN); else VN.Clear();
      if (TC.Count == n && other.TC.Count == other.V.Count) TC.AddRange(other.TC); else TC.Clear();
      if (FN.Count > 0 || other.FN.Count > 0) FaceNormals.ComputeFaceNormals();
    }
    internal IEnumerable<Point3d[]> Triangles()
    {
      foreach (var f in F)
      {
        yield return new[] { new Point3d(V[f.A]), new Point3d(V[f.B]), new Point3d(V[f.C]) };
        if (f.IsQuad) yield return new[] { new Point3d(V[f.A]), new Point3d(V[f.C]), new Point3d(V[f.D]) };
      }
    }
    internal Vector3d FaceNormal(MeshFace f)
    {
      Point3d a = new Point3d(V[f.A]), b = new Point3d(V[f.B]), c = new Point3d(V[f.C]), d = new Point3d(V[f.D]);
      var n = Vector3d.CrossProduct(c - a, d - b);
      n.Unitize();
      return n;
    }

    /// <summary>A grid of (xCount+1) x (yCount+1) vertices, running along x first: vertex j*(xCount+1)+i is at x step i, y step j.</summary>
    public static Mesh CreateFromPlane(Plane plane, Interval xInterval, Interval yInterval, int xCount, int yCount)
    {
      var m = new Mesh();
      if (xCount < 1 || yCount < 1) return m;
      for (int j = 0; j <= yCount; j++)
        for (int i = 0; i <= xCount; i++)
        {
          m.Vertices.Add(plane.PointAt(xInterval.ParameterAt((double)i / xCount), yInterval.ParameterAt((double)j / yCount)));
          m.TC.Add(new[] { (double)i / xCount, (double)j / yCount });
        }
      for (int j = 0; j < yCount; j++)
        for (int i = 0; i < xCount; i++)
        {
          int a = j * (xCount + 1) + i;
          m.Faces.AddFace(a, a + 1, a + xCount + 2, a + xCount + 1);
        }
      m.Normals.ComputeNormals();
      return m;
    }
    internal static Mesh FromGrid(Point3d[,] g)
    {
      var m = new Mesh();
      int nu = g.GetLength(0), nv = g.GetLength(1);
      foreach (var p in g) m.Vertices.Add(p);
      for (int i = 0; i + 1 < nu; i++)
        for (int j = 0; j + 1 < nv; j++)
        {
          int a = i * nv + j;
          m.Faces.AddFace(a, a + nv, a + nv + 1, a + 1);
        }
      m.Vertices.CombineIdentical(true, true);
      m.Normals.ComputeNormals();
      return m;
    }
    /// <summary>One mesh for each face of the brep, made from the face's grid.</summary>
    public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters) => brep.F.Select(f => FromGrid(f.G)).ToArray();

    /// <summary>The mesh flattened onto the plane: its boundary edges chained into closed polylines.</summary>
    public Polyline[] GetOutlines(Plane plane)
    {
      // Only edges used by exactly one face are chained, so a mesh with no naked edges, such as a
      // closed box, gives no outlines here, while RhinoCommon returns the outline of the mesh's
      // shadow on the plane.
      var flat = V.Select(p => { var l = plane.ToLocal(new Point3d(p)); return plane.PointAt(l.X, l.Y); }).ToList();
      var count = new Dictionary<(int, int), int>();
      var edges = new List<(int, int)>();
      foreach (var f in F)
      {
        var idx = f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C };
        for (int k = 0; k < idx.Length; k++)
        {
          int a = idx[k], b = idx[(k + 1) % idx.Length];
          var key = (Math.Min(a, b), Math.Max(a, b));
          count[key] = count.TryGetValue(key, out int c) ? c + 1 : 1;
          edges.Add((a, b));
        }
      }
      var next = new Dictionary<int, int>();
      foreach (var e in edges) if (count[(Math.Min(e.Item1, e.Item2), Math.Max(e.Item1, e.Item2))] == 1) next[e.Item1] = e.Item2;
      var result = new List<Polyline>();
      while (next.Count > 0)
      {
        int start = next.Keys.First(), v = start;
        var pl = new Polyline();
        do { pl.Add(flat[v]); int w = next[v]; next.Remove(v); v = w; } while (v != start && next.ContainsKey(v));
        pl.Add(flat[v]);
        result.Add(pl);
      }
      return result.ToArray();
    }
  }
}

namespace Rhino.Geometry.Collections
{
  public class MeshVertexList : IEnumerable<Point3f>
  {
    readonly Mesh _m;
    internal MeshVertexList(Mesh m) { _m = m; }
    public int Count => _m.V.Count;
    public Point3f this[int index] { get => _m.V[index]; set => _m.V[index] = value; }
    public int Add(Point3d vertex)
    {
      _m.V.Add(new Point3f((float)vertex.X, (float)vertex.Y, (float)vertex.Z));
      return _m.V.Count - 1;
    }
    public IEnumerator<Point3f> GetEnumerator() => _m.V.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>Keeps the vertices listed by map (old index to new index, or -1), renumbering the faces.</summary>
    void Remap(int[] map, int newCount)
    {
      var v = new Point3f[newCount];
      var vn = _m.VN.Count == _m.V.Count ? new Vector3d[newCount] : null;
      var tc = _m.TC.Count == _m.V.Count ? new double[newCount][] : null;
      for (int i = 0; i < map.Length; i++)
        if (map[i] >= 0) { v[map[i]] = _m.V[i]; if (vn != null) vn[map[i]] = _m.VN[i]; if (tc != null) tc[map[i]] = _m.TC[i]; }
      _m.V = v.ToList();
      _m.VN = vn?.ToList() ?? new List<Vector3d>();
      _m.TC = tc?.ToList() ?? new List<double[]>();
      _m.F = _m.F.Select(f => new MeshFace { A = map[f.A], B = map[f.B], C = map[f.C], D = map[f.D] }).ToList();
    }
    /// <summary>
    /// Both flags are ignored in this stub: vertices merge only when their float positions are
    /// exactly equal, and their normals and texture coordinates are not compared, unlike
    /// RhinoCommon, which keeps vertices apart when the flags are false and that data differs.
    /// </summary>
    public bool CombineIdentical(bool ignoreNormals, bool ignoreAdditional)
    {
      var seen = new Dictionary<(float, float, float), int>();
      var map = new int[_m.V.Count];
      for (int i = 0; i < map.Length; i++)
      {
        var key = (_m.V[i].X, _m.V[i].Y, _m.V[i].Z);
        if (!seen.TryGetValue(key, out map[i])) seen[key] = map[i] = seen.Count;
      }
      bool changed = seen.Count < map.Length;
      if (changed) Remap(map, seen.Count);
      return changed;
    }
    public int CullUnused()
    {
      var used = new bool[_m.V.Count];
      foreach (var f in _m.F) used[f.A] = used[f.B] = used[f.C] = used[f.D] = true;
      var map = new int[used.Length];
      int n = 0;
      for (int i = 0; i < used.Length; i++) map[i] = used[i] ? n++ : -1;
      int culled = used.Length - n;
      if (culled > 0) Remap(map, n);
      return culled;
    }
  }

  public class MeshFaceList
  {
    readonly Mesh _m;
    internal MeshFaceList(Mesh m) { _m = m; }
    public int Count => _m.F.Count;
    public MeshFace this[int index] => _m.F[index];
    public int AddFace(int vertex1, int vertex2, int vertex3) => AddFace(vertex1, vertex2, vertex3, vertex3);
    public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4)
    {
      _m.F.Add(new MeshFace { A = vertex1, B = vertex2, C = vertex3, D = vertex4 });
      return _m.F.Count - 1;
    }
    public bool ConvertQuadsToTriangles()
    {
      var r = new List<MeshFace>();
      foreach (var f in _m.F)
      {
        r.Add(new MeshFace { A = f.A, B = f.B, C = f.C, D = f.C });
        if (f.IsQuad) r.Add(new MeshFace { A = f.A, B = f.C, C = f.D, D = f.D });
      }
      bool changed = r.Count != _m.F.Count;
      _m.F = r;
      if (_m.FN.Count > 0) _m.FaceNormals.ComputeFaceNormals();
      return changed;
    }
  }

  public class MeshFaceNormalList
  {
    readonly Mesh _m;
    internal MeshFaceNormalList(Mesh m) { _m = m; }
    public bool ComputeFaceNormals()
    {
      _m.FN = _m.F.Select(_m.FaceNormal).ToList();
      return true;
    }
  }

  public class MeshVertexNormalList
  {
    readonly Mesh _m;
    internal MeshVertexNormalList(Mesh m) { _m = m; }
    /// <summary>Each vertex normal is the mean of the normals of the faces around it.</summary>
    public bool ComputeNormals()
    {
      var n = new Vector3d[_m.V.Count];
      foreach (var f in _m.F)
      {
        var fn = _m.FaceNormal(f);
        foreach (int i in new[] { f.A, f.B, f.C }.Concat(f.IsQuad ? new[] { f.D } : new int[0])) n[i] = Vector3d.Add(n[i], fn);
      }
      for (int i = 0; i < n.Length; i++) n[i].Unitize();
      _m.VN = n.ToList();
      return true;
    }
  }

  public class MeshTextureCoordinateList
  {
    readonly Mesh _m;
    internal MeshTextureCoordinateList(Mesh m) { _m = m; }
    public bool SetTextureCoordinates(Rhino.Render.TextureMapping mapping)
    {
      _m.TC = _m.V.Select(v => mapping.Map(new Point3d(v))).ToList();
      return true;
    }
  }
}

namespace Rhino.Render
{
  public class TextureMapping
  {
    Plane _plane;
    Interval _dx, _dy;
    internal double[] Map(Point3d p)
    {
      var l = _plane.ToLocal(p);
      return new[] { _dx.NormalizedParameterAt(l.X), _dy.NormalizedParameterAt(l.Y) };
    }
    public static TextureMapping CreatePlaneMapping(Plane plane, Interval dx, Interval dy, Interval dz) => new TextureMapping { _plane = plane, _dx = dx, _dy = dy };
  }
}
