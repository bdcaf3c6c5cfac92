// Stand-in for the Rhino host's library (RhinoCommon): surfaces kept as grids of points (bilinear
// between them), breps as lists of such faces, and the morph that flows geometry along a curve.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
  [Serializable]
  public class Surface : GeometryBase
  {
    internal Point3d[,] G;
    internal Surface(Point3d[,] grid) { G = grid; }
    public override ObjectType ObjectType => ObjectType.Surface;
    internal override IEnumerable<Point3d> AllPoints => G.Cast<Point3d>();
    internal override void MapPoints(Func<Point3d, Point3d> f)
    {
      for (int i = 0; i < G.GetLength(0); i++)
        for (int j = 0; j < G.GetLength(1); j++) G[i, j] = f(G[i, j]);
    }
    internal override GeometryBase DuplicateShallow()
    {
      var s = (Surface)MemberwiseClone();
      s.G = (Point3d[,])G.Clone();
      return s;
    }
    public Interval Domain(int direction) => new Interval(0, G.GetLength(direction) - 1);
    internal Point3d PointAt(double u, double v)
    {
      int i = Math.Max(0, Math.Min(G.GetLength(0) - 2, (int)u)), j = Math.Max(0, Math.Min(G.GetLength(1) - 2, (int)v));
      double s = u - i, t = v - j;
      var a = new Line(G[i, j], G[i + 1, j]).PointAt(s);
      var b = new Line(G[i, j + 1], G[i + 1, j + 1]).PointAt(s);
      return new Line(a, b).PointAt(t);
    }
    Vector3d Du(double u, double v) { int i = Math.Max(0, Math.Min(G.GetLength(0) - 2, (int)u)); return PointAt(i + 1, v) - PointAt(i, v); }
    Vector3d Dv(double u, double v) { int j = Math.Max(0, Math.Min(G.GetLength(1) - 2, (int)v)); return PointAt(u, j + 1) - PointAt(u, j); }
    public Vector3d NormalAt(double u, double v)
    {
      var n = Vector3d.CrossProduct(Du(u, v), Dv(u, v));
      n.Unitize();
      return n;
    }
    public bool FrameAt(double u, double v, out Plane frame)
    {
      var n = NormalAt(u, v);
      var x = Du(u, v);
      frame = new Plane(PointAt(u, v), x, Vector3d.CrossProduct(n, x));
      return n.Length > 0;
    }
    /// <summary>Nearest point among an 8 x 8 sampling of every grid cell.</summary>
    public bool ClosestPoint(Point3d testPoint, out double u, out double v)
    {
      // The result is picked from the 1/8 samples, so it is approximate and the method returns
      // true even for an empty grid, unlike RhinoCommon, which finds the exact closest point and
      // can return false.
      double best = double.MaxValue; u = v = 0;
      for (int i = 0; i + 1 < G.GetLength(0); i++)
        for (int j = 0; j + 1 < G.GetLength(1); j++)
          for (int a = 0; a <= 8; a++)
            for (int b = 0; b <= 8; b++)
            {
              double d = PointAt(i + a / 8.0, j + b / 8.0).DistanceTo(testPoint);
              if (d < best) { best = d; u = i + a / 8.0; v = j + b / 8.0; }
            }
      return true;
    }
    public Brep ToBrep()
    {
      var b = new Brep();
      b.F.Add(new BrepFace((Point3d[,])G.Clone()));
      return b;
    }
    /// <summary>The curve's points and the same points moved by direction.</summary>
    public static Surface CreateExtrusion(Curve profile, Vector3d direction)
    {
      var g = new Point3d[profile.P.Count, 2];
      for (int i = 0; i < profile.P.Count; i++) { g[i, 0] = profile.P[i]; g[i, 1] = Point3d.Add(profile.P[i], direction); }
      return new Extrusion(g);
    }
  }

  [Serializable]
  public class NurbsSurface : Surface
  {
    internal NurbsSurface(Point3d[,] grid) : base(grid) { }
    public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4) =>
      new NurbsSurface(new[,] { { corner1, corner4 }, { corner2, corner3 } });
  }

  [Serializable]
  public class RevSurface : Surface
  {
    internal RevSurface(Point3d[,] grid) : base(grid) { }
    /// <summary>The curve's points turned about the axis in 32 steps.</summary>
    public static RevSurface Create(Curve revoluteCurve, Line axisOfRevolution, double startAngleRadians, double endAngleRadians)
    {
      const int steps = 32;
      var g = new Point3d[revoluteCurve.P.Count, steps + 1];
      for (int k = 0; k <= steps; k++)
      {
        var rot = Geometry.Transform.Rotation(startAngleRadians + (endAngleRadians - startAngleRadians) * k / steps, axisOfRevolution.Direction, axisOfRevolution.From);
        for (int i = 0; i < revoluteCurve.P.Count; i++) g[i, k] = rot.Apply(revoluteCurve.P[i]);
      }
      return new RevSurface(g);
    }
  }

  [Serializable]
  public class Extrusion : Surface
  {
    internal Extrusion(Point3d[,] grid) : base(grid) { }
  }

  [Serializable]
  public class BrepFace : Surface
  {
    internal BrepFace(Point3d[,] grid) : base(grid) { }
  }

  [Serializable]
  public class Brep : GeometryBase
  {
    internal List<BrepFace> F = new List<BrepFace>();
    internal Brep() { }
    public override ObjectType ObjectType => ObjectType.Brep;
    public override bool IsValid => F.Count > 0;
    public BrepFaceList Faces => new BrepFaceList(this);
    public BrepSurfaceList Surfaces => new BrepSurfaceList(this);
    internal override IEnumerable<Point3d> AllPoints => F.SelectMany(f => f.AllPoints);
    internal override void MapPoints(Func<Point3d, Point3d> f) { foreach (var face in F) face.MapPoints(f); }
    internal override GeometryBase DuplicateShallow()
    {
      var b = new Brep();
      b.F.AddRange(F.Select(f => (BrepFace)f.DuplicateShallow()));
      return b;
    }
    public Brep DuplicateBrep() => (Brep)Duplicate();
    /// <summary>All faces of the breps in one brep.</summary>
    public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
    {
      // tolerance is ignored and faces are pooled whether or not they touch, so the result is at
      // most one brep, where RhinoCommon joins only along matching edges and may return several
      // breps.
      var b = new Brep();
      foreach (var x in brepsToJoin) b.F.AddRange(x.DuplicateBrep().F);
      return b.F.Count == 0 ? new Brep[0] : new[] { b };
    }
    /// <summary>The same faces: the holes stay open.</summary>
    public Brep CapPlanarHoles(double tolerance) => DuplicateBrep();
    /// <summary>One brep for each closed curve, its face a fan from the curve's centre to the curve.</summary>
    public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops)
    {
      var r = new List<Brep>();
      // Closed curves that are not planar are not rejected in this stub, whereas RhinoCommon makes
      // planar breps only from planar closed curves.
      foreach (var c in inputLoops.Where(c => c != null && c.IsClosed))
      {
        var centre = new BoundingBox(c.P).Center;
        var g = new Point3d[c.P.Count, 2];
        for (int i = 0; i < c.P.Count; i++) { g[i, 0] = c.P[i]; g[i, 1] = centre; }
        r.Add(new Surface(g).ToBrep());
      }
      return r.ToArray();
    }
  }

  /// <summary>
  /// Flows geometry from one curve to another: a point at arc length s along the origin curve and
  /// offset d to its left goes to arc length s along the target curve, offset d to the left there.
  /// </summary>
  public class MorphControl
  {
    readonly Curve _from, _to;
    public MorphControl(NurbsCurve originCurve, NurbsCurve targetCurve) { _from = originCurve; _to = targetCurve; }
    /// <summary>
    /// PreserveStructure, QuickPreview and SpaceMorphTolerance are stored but have no effect on
    /// Morph in this stub, whereas RhinoCommon uses them when morphing.
    /// </summary>
    public bool PreserveStructure { get; set; }
    public bool QuickPreview { get; set; }
    public double SpaceMorphTolerance { get; set; }
    public bool Morph(GeometryBase geometry)
    {
      if (_from == null || _to == null || geometry == null) return false;
      double l0 = _from.GetLength(), l1 = _to.GetLength();
      geometry.MapPoints(p =>
      {
        _from.ClosestPoint(p, out double t);
        var foot = _from.PointAt(t);
        double s = _from.Trim(new Interval(_from.Domain.T0, t)).GetLength() / l0 * l1;
        Vector3d t0 = Tangent(_from, t), n0 = Vector3d.CrossProduct(Vector3d.ZAxis, t0), d = p - foot;
        double along = Vector3d.Dot(d, t0), side = Vector3d.Dot(d, n0);
        double u = _to.ParamAtLength(s);
        Vector3d t1 = Tangent(_to, u), n1 = Vector3d.CrossProduct(Vector3d.ZAxis, t1);
        return new Point3d(Point3d.Add(_to.PointAt(u), Vector3d.Add(Vector3d.Add(t1 * along, n1 * side), Vector3d.ZAxis * d.Z)));
      });
      return true;
    }
    static Vector3d Tangent(Curve c, double t)
    {
      int i = Math.Min((int)c.IndexOfParam(t), c.P.Count - 2);
      var v = c.P[i + 1] - c.P[i];
      v.Unitize();
      return v;
    }
  }
}

namespace Rhino.Geometry.Collections
{
  public class BrepFaceList
  {
    readonly Brep _b;
    internal BrepFaceList(Brep b) { _b = b; }
    public BrepFace this[int index] => _b.F[index];
  }

  public class BrepSurfaceList
  {
    readonly Brep _b;
    internal BrepSurfaceList(Brep b) { _b = b; }
    public int Count => _b.F.Count;
    public Surface this[int index] => _b.F[index];
  }
}
