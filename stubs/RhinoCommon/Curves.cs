// Stand-in for the Rhino host's library (RhinoCommon): geometry objects and curves. Every curve keeps
// its points as a polyline; lengths, closest points, containment, intersections and joins are
// computed on its segments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;
using Rhino.DocObjects;

namespace Rhino.Runtime
{
  [Serializable]
  public abstract class CommonObject
  {
    ArchivableDictionary _userDictionary;
    public virtual bool IsValid => true;
    public ArchivableDictionary UserDictionary => _userDictionary ?? (_userDictionary = new ArchivableDictionary());
    internal void CopyUserDictionary(CommonObject from) { _userDictionary = from._userDictionary?.Duplicate(); }
  }
}

namespace Rhino.Geometry
{
  [Serializable]
  public abstract class GeometryBase : Rhino.Runtime.CommonObject
  {
    public abstract ObjectType ObjectType { get; }
    internal abstract IEnumerable<Point3d> AllPoints { get; }
    internal abstract void MapPoints(Func<Point3d, Point3d> f);
    internal GeometryBase Duplicate()
    {
      var g = DuplicateShallow();
      g.CopyUserDictionary(this);
      return g;
    }
    internal abstract GeometryBase DuplicateShallow();
    /// <summary>
    /// The accurate argument is ignored: the box always encloses the stored points, which for these
    /// polyline curves is their exact box, whereas Rhino may return a looser box when accurate is
    /// false.
    /// </summary>
    public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(AllPoints);
    public bool Transform(Transform xform) { MapPoints(xform.Apply); return true; }
    public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) => Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
    public bool Scale(double scaleFactor) => Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor));
    public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
    public bool Translate(double x, double y, double z) => Transform(Geometry.Transform.Translation(x, y, z));
  }

  [Serializable]
  public class Curve : GeometryBase
  {
    internal List<Point3d> P = new List<Point3d>();
    Interval _domain;
    internal Curve() { }
    internal Curve(IEnumerable<Point3d> points, Interval domain) { P.AddRange(points); _domain = domain; }

    public override ObjectType ObjectType => ObjectType.Curve;
    public override bool IsValid => P.Count > 1 && GetLength() > 0;
    internal override IEnumerable<Point3d> AllPoints => P;
    internal override void MapPoints(Func<Point3d, Point3d> f) { for (int i = 0; i < P.Count; i++) P[i] = f(P[i]); }
    internal override GeometryBase DuplicateShallow()
    {
      var c = (Curve)MemberwiseClone();
      c.P = new List<Point3d>(P);
      return c;
    }
    public Curve DuplicateCurve() => (Curve)Duplicate();

    public Interval Domain { get => _domain; set => _domain = value; }
    public bool IsClosed => P.Count > 3 && P[0].DistanceTo(P[P.Count - 1]) < 1e-9;
    public Point3d PointAtStart => P[0];
    public Point3d PointAtEnd => P[P.Count - 1];
    public Vector3d TangentAtStart => Unit(P[1] - P[0]);
    public Vector3d TangentAtEnd => Unit(P[P.Count - 1] - P[P.Count - 2]);
    static Vector3d Unit(Vector3d v) { v.Unitize(); return v; }

    /// <summary>Vertex i sits at the parameter i/(n-1) of the domain.</summary>
    internal double ParamOfIndex(double s) => _domain.ParameterAt(s / (P.Count - 1));
    internal double IndexOfParam(double t) => Math.Max(0, Math.Min(P.Count - 1, _domain.NormalizedParameterAt(t) * (P.Count - 1)));
    internal Line Segment(int i) => new Line(P[i], P[i + 1]);
    public Point3d PointAt(double t)
    {
      double s = IndexOfParam(t);
      int i = Math.Min((int)s, P.Count - 2);
      return Segment(i).PointAt(s - i);
    }
    public double GetLength()
    {
      double l = 0;
      for (int i = 0; i + 1 < P.Count; i++) l += P[i].DistanceTo(P[i + 1]);
      return l;
    }
    /// <summary>Parameter of the point at the given arc length from the start.</summary>
    internal double ParamAtLength(double length)
    {
      for (int i = 0; i + 1 < P.Count; i++)
      {
        double d = P[i].DistanceTo(P[i + 1]);
        if (length <= d && d > 0) return ParamOfIndex(i + length / d);
        length -= d;
      }
      return _domain.T1;
    }
    public double[] DivideByCount(int segmentCount, bool includeEnds)
    {
      if (segmentCount < 1) return null;
      double len = GetLength();
      var r = new List<double>();
      int last = IsClosed ? segmentCount - 1 : segmentCount;
      for (int k = includeEnds ? 0 : 1; k <= (includeEnds ? last : segmentCount - 1); k++)
        r.Add(k == segmentCount ? _domain.T1 : ParamAtLength(len * k / segmentCount));
      return r.ToArray();
    }
    public bool ClosestPoint(Point3d testPoint, out double t)
    {
      double best = double.MaxValue; t = _domain.T0;
      for (int i = 0; i + 1 < P.Count; i++)
      {
        var seg = Segment(i);
        double s = Math.Max(0, Math.Min(1, seg.ClosestParameter(testPoint)));
        double d = seg.PointAt(s).DistanceTo(testPoint);
        if (d < best) { best = d; t = ParamOfIndex(i + s); }
      }
      return P.Count > 1;
    }
    public bool ClosestPoints(Curve otherCurve, out Point3d pointOnThisCurve, out Point3d pointOnOtherCurve)
    {
      double best = double.MaxValue;
      pointOnThisCurve = pointOnOtherCurve = Point3d.Unset;
      for (int i = 0; i + 1 < P.Count; i++)
        for (int j = 0; j + 1 < otherCurve.P.Count; j++)
        {
          SegmentClosest(Segment(i), otherCurve.Segment(j), out double s, out double u);
          var a = Segment(i).PointAt(s); var b = otherCurve.Segment(j).PointAt(u);
          double d = a.DistanceTo(b);
          if (d < best) { best = d; pointOnThisCurve = a; pointOnOtherCurve = b; }
        }
      return best < double.MaxValue;
    }
    /// <summary>Parameters in [0,1] of the closest points of two segments.</summary>
    internal static void SegmentClosest(Line l1, Line l2, out double s, out double u)
    {
      Vector3d d1 = l1.Direction, d2 = l2.Direction, r = l1.From - l2.From;
      double a = Vector3d.Dot(d1, d1), e = Vector3d.Dot(d2, d2), f = Vector3d.Dot(d2, r);
      if (a <= 1e-24 && e <= 1e-24) { s = u = 0; return; }
      if (a <= 1e-24) { s = 0; u = Clamp(f / e); return; }
      double c = Vector3d.Dot(d1, r);
      if (e <= 1e-24) { u = 0; s = Clamp(-c / a); return; }
      double b = Vector3d.Dot(d1, d2), den = a * e - b * b;
      s = den > 1e-24 ? Clamp((b * f - c * e) / den) : 0;
      u = (b * s + f) / e;
      if (u < 0) { u = 0; s = Clamp(-c / a); }
      else if (u > 1) { u = 1; s = Clamp((b - c) / a); }
    }
    static double Clamp(double x) => Math.Max(0, Math.Min(1, x));

    /// <summary>Point in the closed polygon, seen from above (world XY).</summary>
    public PointContainment Contains(Point3d testPoint)
    {
      if (!IsClosed) return PointContainment.Unset;
      const double tol = 1e-6;
      bool inside = false;
      for (int i = 0, n = P.Count; i + 1 < n; i++)
      {
        Point3d a = P[i], b = P[i + 1];
        var flat = new Line(new Point3d(a.X, a.Y, 0), new Point3d(b.X, b.Y, 0));
        if (flat.ClosestPoint(new Point3d(testPoint.X, testPoint.Y, 0), true).DistanceTo(new Point3d(testPoint.X, testPoint.Y, 0)) <= tol)
          return PointContainment.Coincident;
        if ((a.Y > testPoint.Y) != (b.Y > testPoint.Y) && testPoint.X < a.X + (testPoint.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
          inside = !inside;
      }
      return inside ? PointContainment.Inside : PointContainment.Outside;
    }

    public virtual bool Reverse()
    {
      P.Reverse();
      _domain.Reverse();
      return true;
    }
    public virtual Curve[] DuplicateSegments()
    {
      var r = new Curve[P.Count - 1];
      for (int i = 0; i < r.Length; i++) r[i] = new LineCurve(P[i], P[i + 1]);
      return r;
    }
    public bool IsInPlane(Plane testPlane) => P.All(p => Math.Abs(testPlane.ToLocal(p).Z) <= 1e-6);
    /// <summary>The plane of a planar curve; its normal sees the curve turning counter-clockwise.</summary>
    public bool TryGetPlane(out Plane plane)
    {
      var n = new Vector3d();
      for (int i = 0; i < P.Count; i++)
      {
        Point3d a = P[i], b = P[(i + 1) % P.Count];
        n = Vector3d.Add(n, new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y)));
      }
      plane = new Plane(P[0], n);
      return n.Length > 1e-12 && IsInPlane(plane);
    }
    public bool IsArc()
    {
      if (P.Count < 3 || IsClosed) return false;
      Point3d a = P[0], b = P[P.Count / 2], c = P[P.Count - 1];
      Vector3d ab = b - a, ac = c - a, n = Vector3d.CrossProduct(ab, ac);
      double nn = Vector3d.Dot(n, n);
      if (nn < 1e-18) return false;
      // circumcentre of a, b, c
      var v = Vector3d.Add(Vector3d.CrossProduct(n, ab) * Vector3d.Dot(ac, ac), Vector3d.CrossProduct(ac, n) * Vector3d.Dot(ab, ab)) * (0.5 / nn);
      var centre = Point3d.Add(a, v);
      double r = v.Length, tol = Math.Max(1e-3 * r, 1e-6);
      // Here a polyline counts as an arc when every vertex lies within 0.1% of the radius (at
      // least 1e-6) of the circle through its first, middle and last vertices and all vertices are
      // in that circle's plane; Rhino tests within its zero tolerance, so such a polyline is not
      // an arc there.
      return IsInPlane(new Plane(a, n)) && P.All(p => Math.Abs(p.DistanceTo(centre) - r) <= tol);
    }
    public bool TryGetPolyline(out Polyline polyline)
    {
      polyline = new Polyline(P);
      return IsPolyline;
    }
    internal virtual bool IsPolyline => true;
    public Curve Trim(Interval domain)
    {
      double s0 = IndexOfParam(domain.Min), s1 = IndexOfParam(domain.Max);
      var pts = new List<Point3d> { PointAt(domain.Min) };
      for (int i = (int)Math.Floor(s0) + 1; i < s1; i++) pts.Add(P[i]);
      pts.Add(PointAt(domain.Max));
      var c = (Curve)DuplicateShallow();
      c.P = pts;
      c._domain = new Interval(domain.Min, domain.Max);
      return c;
    }
    public NurbsCurve ToNurbsCurve() => this is NurbsCurve n ? (NurbsCurve)n.DuplicateShallow() : new NurbsCurve(P, _domain);
    /// <summary>
    /// Rebuild ignores pointCount and preserveTangents and keeps the same points and domain, only
    /// marking the given degree (at least 1). Rhino fits a new curve with pointCount control
    /// points, so here the shape never changes.
    /// </summary>
    public NurbsCurve Rebuild(int pointCount, int degree, bool preserveTangents) => new NurbsCurve(P, _domain) { Degree = Math.Max(degree, 1) };
    /// <summary>The polyline itself; edges longer than maxEdgeLength (when given) are split.</summary>
    public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio, double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
    {
      // Only the vertices and maxEdgeLength shape the result; the count, angle, chord, aspect,
      // tolerance, minEdgeLength and keepStartPoint arguments are ignored, unlike Rhino, which
      // uses them to place the vertices. With maxEdgeLength 2, an edge of length 5 is split into
      // ceil(5/2) = 3 equal parts.
      var pts = new List<Point3d> { P[0] };
      for (int i = 0; i + 1 < P.Count; i++)
      {
        int parts = maxEdgeLength > 0 ? (int)Math.Ceiling(P[i].DistanceTo(P[i + 1]) / maxEdgeLength) : 1;
        for (int k = 1; k <= parts; k++) pts.Add(Segment(i).PointAt((double)k / Math.Max(parts, 1)));
      }
      return new PolylineCurve(pts);
    }
    /// <summary>Each point moved onto the face.</summary>
    public Curve[] PullToBrepFace(BrepFace face, double tolerance)
    {
      // The tolerance is ignored and no true projection is made: each vertex moves to its closest
      // point on the face, or stays if the face gives none. Edges between the moved vertices stay
      // straight, so they can leave a curved face, and a single curve always comes back.
      var c = DuplicateCurve();
      c.MapPoints(p => face.ClosestPoint(p, out double u, out double v) ? face.PointAt(u, v) : p);
      return new[] { c };
    }

    public static Curve CreateControlPointCurve(IEnumerable<Point3d> points) => CreateControlPointCurve(points, 3);
    /// <summary>Clamped uniform B-spline of the control points, kept as a fine polyline.</summary>
    public static Curve CreateControlPointCurve(IEnumerable<Point3d> points, int degree)
    {
      // In Rhino this gives an exact NURBS curve; here it gives a polyline of 16 samples per knot
      // span (one per control point at degree 1). PointAt, lengths and closest points therefore
      // work on that polyline, and Greville points come from evaluating the B-spline. With 4
      // control points at degree 3 there is one span, so 17 samples over the domain [0, 1].
      var cv = points.ToList();
      if (cv.Count < 2) return null;
      int p = Math.Max(1, Math.Min(degree, cv.Count - 1)), n = cv.Count;
      var knots = new double[n + p + 1];
      for (int i = 0; i < knots.Length; i++) knots[i] = Math.Max(0, Math.Min(n - p, i - p));
      var pts = new List<Point3d>();
      int samples = p == 1 ? n - 1 : 16 * (n - p);
      for (int k = 0; k <= samples; k++) pts.Add(DeBoor(cv, knots, p, (n - p) * (double)k / samples));
      var greville = new List<Point3d>();
      for (int i = 0; i < n; i++)
      {
        double g = 0;
        for (int j = 1; j <= p; j++) g += knots[i + j];
        greville.Add(DeBoor(cv, knots, p, g / p));
      }
      return new NurbsCurve(pts, new Interval(0, n - p)) { Degree = p, Greville = greville };
    }
    static Point3d DeBoor(List<Point3d> cv, double[] knots, int p, double t)
    {
      int k = p;
      while (k < cv.Count - 1 && t >= knots[k + 1]) k++;
      var d = new Point3d[p + 1];
      for (int j = 0; j <= p; j++) d[j] = cv[k - p + j];
      for (int r = 1; r <= p; r++)
        for (int j = p; j >= r; j--)
        {
          double den = knots[j + 1 + k - r] - knots[j + k - p];
          double a = den == 0 ? 0 : (t - knots[j + k - p]) / den;
          d[j] = Point3d.Add(d[j - 1], (d[j] - d[j - 1]) * a);
        }
      return d[p];
    }
    /// <summary>A smooth curve through the points (Catmull-Rom spans), kept as a fine polyline.</summary>
    public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree)
    {
      // Unlike Rhino, the degree has no effect on the shape: every span is a Catmull-Rom piece of
      // 16 samples, and the degree is only stored. The input points become the Greville points, so
      // they come back unchanged rather than as computed Greville points of a spline.
      var q = points.ToList();
      if (q.Count < 2) throw new ArgumentException("points");
      var pts = new List<Point3d> { q[0] };
      for (int i = 0; i + 1 < q.Count; i++)
      {
        Point3d p0 = q[Math.Max(i - 1, 0)], p1 = q[i], p2 = q[i + 1], p3 = q[Math.Min(i + 2, q.Count - 1)];
        for (int k = 1; k <= 16; k++)
        {
          double t = k / 16.0, t2 = t * t, t3 = t2 * t;
          pts.Add(new Point3d(
            0.5 * (2 * p1.X + (p2.X - p0.X) * t + (2 * p0.X - 5 * p1.X + 4 * p2.X - p3.X) * t2 + (3 * p1.X - p0.X - 3 * p2.X + p3.X) * t3),
            0.5 * (2 * p1.Y + (p2.Y - p0.Y) * t + (2 * p0.Y - 5 * p1.Y + 4 * p2.Y - p3.Y) * t2 + (3 * p1.Y - p0.Y - 3 * p2.Y + p3.Y) * t3),
            0.5 * (2 * p1.Z + (p2.Z - p0.Z) * t + (2 * p0.Z - 5 * p1.Z + 4 * p2.Z - p3.Z) * t2 + (3 * p1.Z - p0.Z - 3 * p2.Z + p3.Z) * t3)));
        }
      }
      return new NurbsCurve(pts, new Interval(0, q.Count - 1)) { Degree = degree, Greville = q };
    }
    /// <summary>Chains curves whose ends meet (reversing where needed) into poly-curves.</summary>
    public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves)
    {
      double tol = 2.1 * (RhinoDoc.ActiveDoc?.ModelAbsoluteTolerance ?? 0.001);
      var rest = inputCurves.Where(c => c != null).Select(c => c.DuplicateCurve()).ToList();
      var result = new List<Curve>();
      while (rest.Count > 0)
      {
        var chain = new List<Curve> { rest[0] };
        rest.RemoveAt(0);
        for (bool grown = true; grown && !(chain.Count > 1 && chain[0].PointAtStart.DistanceTo(chain[chain.Count - 1].PointAtEnd) <= tol);)
        {
          grown = false;
          for (int i = 0; i < rest.Count && !grown; i++)
          {
            var c = rest[i];
            Point3d s = chain[0].PointAtStart, e = chain[chain.Count - 1].PointAtEnd;
            if (c.PointAtStart.DistanceTo(e) <= tol) chain.Add(c);
            else if (c.PointAtEnd.DistanceTo(e) <= tol) { c.Reverse(); chain.Add(c); }
            else if (c.PointAtEnd.DistanceTo(s) <= tol) chain.Insert(0, c);
            else if (c.PointAtStart.DistanceTo(s) <= tol) { c.Reverse(); chain.Insert(0, c); }
            else continue;
            rest.RemoveAt(i);
            grown = true;
          }
        }
        result.Add(chain.Count == 1 ? chain[0] : new PolyCurve(chain));
      }
      return result.ToArray();
    }
    /// <summary>Containment of two closed curves, compared in the test plane.</summary>
    public static RegionContainment PlanarClosedCurveRelationship(Curve curveA, Curve curveB, Plane testPlane, double tolerance)
    {
      Curve Flat(Curve c)
      {
        var f = c.DuplicateCurve();
        f.MapPoints(p => { var l = testPlane.ToLocal(p); return new Point3d(l.X, l.Y, 0); });
        return f;
      }
      Curve a = Flat(curveA), b = Flat(curveB);
      for (int i = 0; i + 1 < a.P.Count; i++)
        for (int j = 0; j + 1 < b.P.Count; j++)
        {
          SegmentClosest(a.Segment(i), b.Segment(j), out double s, out double u);
          if (a.Segment(i).PointAt(s).DistanceTo(b.Segment(j).PointAt(u)) <= tolerance) return RegionContainment.MutualIntersection;
        }
      if (b.Contains(a.P[0]) == PointContainment.Inside) return RegionContainment.AInsideB;
      if (a.Contains(b.P[0]) == PointContainment.Inside) return RegionContainment.BInsideA;
      return RegionContainment.Disjoint;
    }
  }

  [Serializable]
  public class LineCurve : Curve
  {
    public LineCurve(Line line) : this(line.From, line.To) { }
    public LineCurve(Point3d from, Point3d to) : base(new[] { from, to }, new Interval(0, from.DistanceTo(to))) { }
    public Line Line => new Line(P[0], P[1]);
  }

  [Serializable]
  public class PolylineCurve : Curve
  {
    public PolylineCurve(IEnumerable<Point3d> points) { P.AddRange(points); Domain = new Interval(0, P.Count - 1); }
    public PolylineCurve(PolylineCurve other) : this(other.P) { CopyUserDictionary(other); }
  }

  [Serializable]
  public class NurbsCurve : Curve
  {
    internal int Degree = 1;
    internal List<Point3d> Greville;
    internal NurbsCurve(IEnumerable<Point3d> points, Interval domain) : base(points, domain) { }
    internal override bool IsPolyline => Degree == 1;
    internal override void MapPoints(Func<Point3d, Point3d> f)
    {
      base.MapPoints(f);
      if (Greville != null) Greville = Greville.Select(f).ToList();
    }
    public override bool Reverse()
    {
      Greville?.Reverse();
      return base.Reverse();
    }
    /// <summary>The points that define the curve, on the curve (the vertices of a polyline).</summary>
    public Point3dList GrevillePoints()
    {
      var r = new Point3dList();
      foreach (var p in Greville ?? P) r.Add(p);
      return r;
    }
  }

  [Serializable]
  public class PolyCurve : Curve
  {
    List<Curve> _segments;
    internal PolyCurve(List<Curve> segments)
    {
      _segments = segments;
      foreach (var s in segments) P.AddRange(P.Count == 0 ? s.P : s.P.Skip(1));
      Domain = new Interval(0, P.Count - 1);
    }
    public int SegmentCount => _segments.Count;
    public Curve SegmentCurve(int index) => _segments[index];
    internal override bool IsPolyline => _segments.All(s => s.IsPolyline);
    internal override GeometryBase DuplicateShallow()
    {
      var c = (PolyCurve)base.DuplicateShallow();
      c._segments = _segments.Select(s => s.DuplicateCurve()).ToList();
      return c;
    }
    internal override void MapPoints(Func<Point3d, Point3d> f)
    {
      base.MapPoints(f);
      foreach (var s in _segments) s.MapPoints(f);
    }
    public override bool Reverse()
    {
      _segments.Reverse();
      foreach (var s in _segments) s.Reverse();
      return base.Reverse();
    }
    public override Curve[] DuplicateSegments() => _segments.Select(s => s.DuplicateCurve()).ToArray();
  }
}

namespace Rhino.Geometry.Intersect
{
  public class IntersectionEvent
  {
    internal IntersectionEvent(double t, Point3d p) { ParameterA = t; PointA = p; }
    public double ParameterA { get; }
    public Point3d PointA { get; }
  }

  public class CurveIntersections : IEnumerable<IntersectionEvent>
  {
    readonly List<IntersectionEvent> _events;
    internal CurveIntersections(List<IntersectionEvent> events) { _events = events; }
    public int Count => _events.Count;
    public IntersectionEvent this[int index] => _events[index];
    public IEnumerator<IntersectionEvent> GetEnumerator() => _events.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public static class Intersection
  {
    /// <summary>Points where the segments of the two curves come within tolerance, ordered along curve A.</summary>
    public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
    {
      var events = new List<IntersectionEvent>();
      for (int i = 0; i + 1 < curveA.P.Count; i++)
        for (int j = 0; j + 1 < curveB.P.Count; j++)
        {
          Curve.SegmentClosest(curveA.Segment(i), curveB.Segment(j), out double s, out double u);
          var p = curveA.Segment(i).PointAt(s);
          // overlapTolerance is ignored and no overlap events are made, unlike Rhino, which
          // reports overlapping stretches as overlap events. Here a shared stretch gives at most a
          // few point events, since any point within tolerance of one already found is skipped.
          if (p.DistanceTo(curveB.Segment(j).PointAt(u)) <= tolerance && !events.Any(e => e.PointA.DistanceTo(p) <= tolerance))
            events.Add(new IntersectionEvent(curveA.ParamOfIndex(i + s), p));
        }
      return new CurveIntersections(events.OrderBy(e => e.ParameterA).ToList());
    }
    public static bool LineBox(Line line, BoundingBox box, double tolerance, out Interval lineParameters)
    {
      double t0 = double.MinValue, t1 = double.MaxValue;
      double[] o = { line.From.X, line.From.Y, line.From.Z }, d = { line.Direction.X, line.Direction.Y, line.Direction.Z };
      double[] lo = { box.Min.X - tolerance, box.Min.Y - tolerance, box.Min.Z - tolerance }, hi = { box.Max.X + tolerance, box.Max.Y + tolerance, box.Max.Z + tolerance };
      for (int k = 0; k < 3; k++)
      {
        if (Math.Abs(d[k]) < 1e-300)
        {
          if (o[k] < lo[k] || o[k] > hi[k]) { lineParameters = new Interval(); return false; }
          continue;
        }
        double a = (lo[k] - o[k]) / d[k], b = (hi[k] - o[k]) / d[k];
        t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
      }
      lineParameters = new Interval(t0, t1);
      return t0 <= t1;
    }
    public static bool LinePlane(Line line, Plane plane, out double lineParameter)
    {
      double den = Vector3d.Dot(line.Direction, plane.Normal);
      lineParameter = den == 0 ? 0 : Vector3d.Dot(plane.Origin - line.From, plane.Normal) / den;
      return den != 0;
    }
    /// <summary>Ray parameter of the first face hit, or -1.</summary>
    public static double MeshRay(Mesh mesh, Ray3d ray)
    {
      double best = double.MaxValue;
      foreach (var tri in mesh.Triangles())
      {
        Vector3d e1 = tri[1] - tri[0], e2 = tri[2] - tri[0], h = Vector3d.CrossProduct(ray.Direction, e2);
        double a = Vector3d.Dot(e1, h);
        if (Math.Abs(a) < 1e-15) continue;
        Vector3d s = ray.Position - tri[0], q = Vector3d.CrossProduct(s, e1);
        double u = Vector3d.Dot(s, h) / a, v = Vector3d.Dot(ray.Direction, q) / a, t = Vector3d.Dot(e2, q) / a;
        if (u >= 0 && v >= 0 && u + v <= 1 && t >= 0 && t < best) best = t;
      }
      return best == double.MaxValue ? -1 : best;
    }
  }
}
