// Stand-in for the Rhino host's library (RhinoCommon): points, vectors, intervals, lines, planes,
// circles, transforms and boxes, computed as plain maths.
using System;
using System.Collections.Generic;

namespace Rhino
{
  public static class RhinoMath
  {
    public const double SqrtEpsilon = 1.490116119385e-8;
    internal const double UnsetValue = -1.23432101234321e+308;
    public static double ToDegrees(double radians) => radians * 180.0 / Math.PI;
    public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
  }
}

namespace Rhino.Geometry
{
  public enum PointContainment { Unset, Inside, Outside, Coincident }
  public enum RegionContainment { Disjoint, MutualIntersection, AInsideB, BInsideA }
  public enum MeshType { Default, Render, Analysis, Preview, Any }

  [Serializable]
  public struct Point3d
  {
    double _x, _y, _z;
    public Point3d(double x, double y, double z) { _x = x; _y = y; _z = z; }
    public Point3d(Point3f point) : this(point.X, point.Y, point.Z) { }
    public Point3d(Point3d point) : this(point._x, point._y, point._z) { }
    public double X { get => _x; set => _x = value; }
    public double Y { get => _y; set => _y = value; }
    public double Z { get => _z; set => _z = value; }
    public static Point3d Origin => new Point3d(0, 0, 0);
    public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
    /// <summary>
    /// Only X is compared with the unset value, so a point with just Y or Z unset counts as valid
    /// here; RhinoCommon rejects an unset value in any coordinate.
    /// </summary>
    internal bool IsValid => _x != RhinoMath.UnsetValue && !double.IsNaN(_x + _y + _z) && !double.IsInfinity(_x + _y + _z);
    public double DistanceTo(Point3d other) => (this - other).Length;
    public void Transform(Transform xform) { this = xform.Apply(this); }
    public static Point3d operator +(Point3d point1, Point3d point2) => new Point3d(point1._x + point2._x, point1._y + point2._y, point1._z + point2._z);
    internal static Point3d Add(Point3d p, Vector3d v) => new Point3d(p._x + v.X, p._y + v.Y, p._z + v.Z);
    public static Point3d operator /(Point3d point, double t) => new Point3d(point._x / t, point._y / t, point._z / t);
    public static bool operator ==(Point3d a, Point3d b) => a._x == b._x && a._y == b._y && a._z == b._z;
    public static bool operator !=(Point3d a, Point3d b) => !(a == b);
    public static Vector3d operator -(Point3d point1, Point3d point2) => new Vector3d(point1._x - point2._x, point1._y - point2._y, point1._z - point2._z);
    public static Point3d operator -(Point3d point) => new Point3d(-point._x, -point._y, -point._z);
    public override bool Equals(object obj) => obj is Point3d p && p == this;
    public override int GetHashCode() => _x.GetHashCode() ^ _y.GetHashCode() * 7 ^ _z.GetHashCode() * 13;
  }

  [Serializable]
  public struct Point3f
  {
    float _x, _y, _z;
    public Point3f(float x, float y, float z) { _x = x; _y = y; _z = z; }
    public float X => _x;
    public float Y => _y;
    public float Z => _z;
  }

  [Serializable]
  public struct Vector3d
  {
    double _x, _y, _z;
    public Vector3d(double x, double y, double z) { _x = x; _y = y; _z = z; }
    public Vector3d(Point3d point) : this(point.X, point.Y, point.Z) { }
    public Vector3d(Vector3d vector) : this(vector._x, vector._y, vector._z) { }
    public double X => _x;
    public double Y => _y;
    public double Z => _z;
    public static Vector3d XAxis => new Vector3d(1, 0, 0);
    public static Vector3d YAxis => new Vector3d(0, 1, 0);
    public static Vector3d ZAxis => new Vector3d(0, 0, 1);
    public double Length => Math.Sqrt(_x * _x + _y * _y + _z * _z);
    public bool IsValid => new Point3d(_x, _y, _z).IsValid;
    public bool Unitize()
    {
      double l = Length;
      if (l <= 0 || !IsValid) return false;
      _x /= l; _y /= l; _z /= l;
      return true;
    }
    public bool Reverse() { _x = -_x; _y = -_y; _z = -_z; return true; }
    internal static double Dot(Vector3d a, Vector3d b) => a._x * b._x + a._y * b._y + a._z * b._z;
    internal static Vector3d Add(Vector3d a, Vector3d b) => new Vector3d(a._x + b._x, a._y + b._y, a._z + b._z);
    public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
      new Vector3d(a._y * b._z - a._z * b._y, a._z * b._x - a._x * b._z, a._x * b._y - a._y * b._x);
    /// <summary>1 parallel, -1 antiparallel, 0 otherwise (within one degree).</summary>
    public int IsParallelTo(Vector3d other)
    {
      double l = Length * other.Length;
      if (l <= 0) return 0;
      double c = Dot(this, other) / l;
      double tol = Math.Cos(Math.PI / 180);
      return c >= tol ? 1 : c <= -tol ? -1 : 0;
    }
    /// <summary>Angle from a to b measured counter-clockwise about the plane normal, in [0, 2pi).</summary>
    public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
    {
      double ax = Dot(a, plane.XAxis), ay = Dot(a, plane.YAxis), bx = Dot(b, plane.XAxis), by = Dot(b, plane.YAxis);
      double angle = Math.Atan2(by, bx) - Math.Atan2(ay, ax);
      return angle < 0 ? angle + 2 * Math.PI : angle;
    }
    public static Vector3d operator *(Vector3d vector, double t) => new Vector3d(vector._x * t, vector._y * t, vector._z * t);
    public static Vector3d operator -(Vector3d vector) => new Vector3d(-vector._x, -vector._y, -vector._z);
  }

  [Serializable]
  public struct Interval
  {
    double _t0, _t1;
    public Interval(double t0, double t1) { _t0 = t0; _t1 = t1; }
    internal double T0 => _t0;
    internal double T1 => _t1;
    public double Min => Math.Min(_t0, _t1);
    public double Max => Math.Max(_t0, _t1);
    public double Mid => (_t0 + _t1) / 2;
    public double ParameterAt(double normalizedParameter) => _t0 + normalizedParameter * (_t1 - _t0);
    public double NormalizedParameterAt(double intervalParameter) => _t1 == _t0 ? 0 : (intervalParameter - _t0) / (_t1 - _t0);
    /// <summary>Becomes [-T1, -T0].</summary>
    public void Reverse() { double t = _t0; _t0 = -_t1; _t1 = -t; }
  }

  public struct Line
  {
    internal Point3d From, To;
    public Line(Point3d from, Point3d to) { From = from; To = to; }
    public Line(Point3d start, Vector3d span) : this(start, Point3d.Add(start, span)) { }
    internal Vector3d Direction => To - From;
    public Point3d PointAt(double t) => Point3d.Add(From, Direction * t);
    internal double ClosestParameter(Point3d p)
    {
      var d = Direction;
      double dd = Vector3d.Dot(d, d);
      return dd == 0 ? 0 : Vector3d.Dot(p - From, d) / dd;
    }
    public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
    {
      double t = ClosestParameter(testPoint);
      if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
      return PointAt(t);
    }
    /// <summary>
    /// Gives an approximation from a 33 by 33 grid of parameter pairs, refined twice with 17 by 17
    /// grids around the best pair. The result can therefore exceed the true distance, unlike
    /// RhinoCommon, which computes the exact minimum distance between the segments.
    /// </summary>
    public double MinimumDistanceTo(Line testLine)
    {
      // Sampled search refined around the best pair: plain and enough for screen picking.
      double best = double.MaxValue, bs = 0, bt = 0;
      for (int k = 0, n = 32; k < 3; k++, n = 16)
      {
        double s0 = bs, t0 = bt, w = k == 0 ? 1 : 2.0 / Math.Pow(16, k);
        for (int i = 0; i <= n; i++)
          for (int j = 0; j <= n; j++)
          {
            double s = k == 0 ? (double)i / n : Math.Max(0, Math.Min(1, s0 - w / 2 + w * i / n));
            double t = k == 0 ? (double)j / n : Math.Max(0, Math.Min(1, t0 - w / 2 + w * j / n));
            double d = PointAt(s).DistanceTo(testLine.PointAt(t));
            if (d < best) { best = d; bs = s; bt = t; }
          }
      }
      return best;
    }
  }

  public struct Ray3d
  {
    internal Point3d Position;
    internal Vector3d Direction;
    public Ray3d(Point3d position, Vector3d direction) { Position = position; Direction = direction; }
    public Point3d PointAt(double t) => Point3d.Add(Position, Direction * t);
  }

  [Serializable]
  public struct Plane
  {
    Point3d _origin;
    Vector3d _x, _y, _z;
    internal Plane(Point3d origin, Vector3d x, Vector3d y)
    {
      // The y axis is only unitized, not made perpendicular to x, so a y that is not at right
      // angles gives a skewed frame and a normal that is not orthogonal to it. RhinoCommon's
      // constructor makes the three axes orthonormal.
      _origin = origin; x.Unitize(); y.Unitize(); _x = x; _y = y;
      _z = Vector3d.CrossProduct(x, y); _z.Unitize();
    }
    public Plane(Point3d origin, Point3d xPoint, Point3d yPoint)
    {
      var x = xPoint - origin; x.Unitize();
      var z = Vector3d.CrossProduct(x, yPoint - origin); z.Unitize();
      this = new Plane(origin, x, Vector3d.CrossProduct(z, x));
    }
    public Plane(Point3d origin, Vector3d normal)
    {
      normal.Unitize();
      // the world axis least aligned with the normal gives the X axis (world Y first, so WorldXY's normal gives WorldXY)
      var a = Math.Abs(normal.Y) <= Math.Abs(normal.X) && Math.Abs(normal.Y) <= Math.Abs(normal.Z) ? Vector3d.YAxis
        : Math.Abs(normal.X) <= Math.Abs(normal.Z) ? Vector3d.XAxis : Vector3d.ZAxis;
      var x = Vector3d.CrossProduct(a, normal);
      this = new Plane(origin, x, Vector3d.CrossProduct(normal, x));
    }
    public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
    public Point3d Origin { get => _origin; set => _origin = value; }
    public double OriginX => _origin.X;
    public double OriginY => _origin.Y;
    public double OriginZ => _origin.Z;
    public Vector3d XAxis => _x;
    public Vector3d YAxis => _y;
    public Vector3d Normal => _z;
    public void Flip() { var t = _x; _x = _y; _y = t; _z = -_z; }
    public bool Transform(Transform xform)
    {
      var o = xform.Apply(_origin);
      var px = xform.Apply(Point3d.Add(_origin, _x)) - o;
      var py = xform.Apply(Point3d.Add(_origin, _y)) - o;
      this = new Plane(o, px, py);
      return true;
    }
    internal Point3d PointAt(double u, double v, double w = 0) => Point3d.Add(Point3d.Add(Point3d.Add(_origin, _x * u), _y * v), _z * w);
    /// <summary>Coordinates of p in this plane's frame.</summary>
    internal Point3d ToLocal(Point3d p)
    {
      var d = p - _origin;
      return new Point3d(Vector3d.Dot(d, _x), Vector3d.Dot(d, _y), Vector3d.Dot(d, _z));
    }
  }

  public struct Circle
  {
    internal Plane Plane;
    internal double Radius;
    public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
    public Circle(Plane plane, Point3d center, double radius) { Plane = plane; Plane.Origin = center; Radius = radius; }
    public Point3d Center => Plane.Origin;
    internal Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
    public Point3d ClosestPoint(Point3d testPoint)
    {
      var l = Plane.ToLocal(testPoint);
      return l.X == 0 && l.Y == 0 ? PointAt(0) : PointAt(Math.Atan2(l.Y, l.X));
    }
    public NurbsCurve ToNurbsCurve()
    {
      var pts = new List<Point3d>();
      // Samples 64 points around the circle and repeats the first point to close the list, giving
      // a polyline, unlike RhinoCommon, which returns an exact rational circle.
      for (int i = 0; i <= 64; i++) pts.Add(PointAt(i == 64 ? 0 : 2 * Math.PI * i / 64));
      return new NurbsCurve(pts, new Interval(0, 2 * Math.PI));
    }
  }

  public struct Transform
  {
    internal double[,] M;
    internal static Transform Identity
    {
      get
      {
        var t = new Transform { M = new double[4, 4] };
        for (int i = 0; i < 4; i++) t.M[i, i] = 1;
        return t;
      }
    }
    /// <summary>
    /// A Transform made with new or default has a null matrix and acts here as the identity, unlike
    /// RhinoCommon, where such a value is the all-zero matrix.
    /// </summary>
    double[,] Mx => M ?? Identity.M;
    public bool IsValid
    {
      get { foreach (double d in Mx) if (double.IsNaN(d) || double.IsInfinity(d)) return false; return true; }
    }
    internal Point3d Apply(Point3d p)
    {
      var m = Mx;
      double x = m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3];
      double y = m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3];
      double z = m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3];
      double w = m[3, 0] * p.X + m[3, 1] * p.Y + m[3, 2] * p.Z + m[3, 3];
      return w == 1 || w == 0 ? new Point3d(x, y, z) : new Point3d(x / w, y / w, z / w);
    }
    public static Transform operator *(Transform a, Transform b)
    {
      var r = new Transform { M = new double[4, 4] };
      var ma = a.Mx; var mb = b.Mx;
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          for (int k = 0; k < 4; k++) r.M[i, j] += ma[i, k] * mb[k, j];
      return r;
    }
    /// <summary>The transform x -> origin + sum(axis_i * (x . frame_i)) built from 3 column vectors.</summary>
    static Transform Linear(Vector3d c0, Vector3d c1, Vector3d c2, Point3d fixedPoint)
    {
      var t = Identity;
      var c = new[] { c0, c1, c2 };
      for (int j = 0; j < 3; j++) { t.M[0, j] = c[j].X; t.M[1, j] = c[j].Y; t.M[2, j] = c[j].Z; }
      // keep fixedPoint where it is
      var moved = t.Apply(fixedPoint);
      t.M[0, 3] = fixedPoint.X - moved.X; t.M[1, 3] = fixedPoint.Y - moved.Y; t.M[2, 3] = fixedPoint.Z - moved.Z;
      return t;
    }
    public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);
    public static Transform Translation(double dx, double dy, double dz)
    {
      var t = Identity;
      t.M[0, 3] = dx; t.M[1, 3] = dy; t.M[2, 3] = dz;
      return t;
    }
    public static Transform Scale(Point3d anchor, double scaleFactor) => Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), scaleFactor, scaleFactor, scaleFactor);
    public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor) =>
      FromFrame(plane, v => new Vector3d(v.X * xScaleFactor, v.Y * yScaleFactor, v.Z * zScaleFactor));
    public static Transform PlanarProjection(Plane plane) => FromFrame(plane, v => new Vector3d(v.X, v.Y, 0));
    public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane) =>
      FromFrame(new Plane(pointOnMirrorPlane, normalToMirrorPlane), v => new Vector3d(v.X, v.Y, -v.Z));
    /// <summary>Maps world vectors through plane-local coordinates changed by f, keeping the plane origin fixed.</summary>
    static Transform FromFrame(Plane plane, Func<Vector3d, Vector3d> f)
    {
      var o = plane.Origin;
      Vector3d Col(Vector3d e)
      {
        var l = new Vector3d(Vector3d.Dot(e, plane.XAxis), Vector3d.Dot(e, plane.YAxis), Vector3d.Dot(e, plane.Normal));
        l = f(l);
        return Vector3d.Add(Vector3d.Add(plane.XAxis * l.X, plane.YAxis * l.Y), plane.Normal * l.Z);
      }
      return Linear(Col(Vector3d.XAxis), Col(Vector3d.YAxis), Col(Vector3d.ZAxis), o);
    }
    public static Transform PlaneToPlane(Plane plane0, Plane plane1)
    {
      Vector3d Col(Vector3d e) => Vector3d.Add(Vector3d.Add(plane1.XAxis * Vector3d.Dot(e, plane0.XAxis), plane1.YAxis * Vector3d.Dot(e, plane0.YAxis)), plane1.Normal * Vector3d.Dot(e, plane0.Normal));
      var t = Linear(Col(Vector3d.XAxis), Col(Vector3d.YAxis), Col(Vector3d.ZAxis), Point3d.Origin);
      var moved = t.Apply(plane0.Origin);
      return Translation(plane1.Origin - moved) * t;
    }
    public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
    {
      startDirection.Unitize(); endDirection.Unitize();
      var axis = Vector3d.CrossProduct(startDirection, endDirection);
      double s = axis.Length, c = Vector3d.Dot(startDirection, endDirection);
      if (s < 1e-12)
      {
        if (c > 0) return Identity;
        axis = Vector3d.CrossProduct(startDirection, Math.Abs(startDirection.X) < 0.9 ? Vector3d.XAxis : Vector3d.YAxis);
        s = 0; c = -1;
      }
      return Rotation(Math.Atan2(s, c), axis, rotationCenter);
    }
    internal static Transform Rotation(double angle, Vector3d axis, Point3d center)
    {
      axis.Unitize();
      double c = Math.Cos(angle), s = Math.Sin(angle);
      Vector3d Rot(Vector3d v) => Vector3d.Add(Vector3d.Add(v * c, Vector3d.CrossProduct(axis, v) * s), axis * (Vector3d.Dot(axis, v) * (1 - c)));
      return Linear(Rot(Vector3d.XAxis), Rot(Vector3d.YAxis), Rot(Vector3d.ZAxis), center);
    }
  }

  public struct BoundingBox
  {
    Point3d _min, _max;
    public BoundingBox(Point3d min, Point3d max) { _min = min; _max = max; }
    public BoundingBox(IEnumerable<Point3d> points) : this(new Point3d(1, 0, 0), new Point3d(-1, 0, 0))
    {
      foreach (var p in points) Union(p);
    }
    public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
    public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
    public Point3d Min => _min;
    public Point3d Max => _max;
    public bool IsValid => _min.IsValid && _max.IsValid && _min.X <= _max.X && _min.Y <= _max.Y && _min.Z <= _max.Z;
    public Point3d Center => (_min + _max) / 2;
    public Point3d[] GetCorners()
    {
      var r = new Point3d[8];
      for (int i = 0; i < 8; i++)
        r[i] = new Point3d((i & 1) == 0 ^ (i & 2) == 0 ? _max.X : _min.X, (i & 2) == 0 ? _min.Y : _max.Y, (i & 4) == 0 ? _min.Z : _max.Z);
      return r;
    }
    public void Inflate(double xAmount, double yAmount, double zAmount)
    {
      var d = new Vector3d(xAmount, yAmount, zAmount);
      _min = Point3d.Add(_min, -d); _max = Point3d.Add(_max, d);
    }
    public bool Transform(Transform xform)
    {
      if (!IsValid) return false;
      var corners = GetCorners();
      this = Empty;
      foreach (var c in corners) Union(xform.Apply(c));
      return true;
    }
    public void Union(Point3d point)
    {
      if (!IsValid) { _min = _max = point; return; }
      _min = new Point3d(Math.Min(_min.X, point.X), Math.Min(_min.Y, point.Y), Math.Min(_min.Z, point.Z));
      _max = new Point3d(Math.Max(_max.X, point.X), Math.Max(_max.Y, point.Y), Math.Max(_max.Z, point.Z));
    }
    public void Union(BoundingBox other)
    {
      if (!other.IsValid) return;
      if (!IsValid) { this = other; return; }
      Union(other._min); Union(other._max);
    }
  }
}
