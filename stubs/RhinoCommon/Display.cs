// Stand-in for the Rhino host's library (RhinoCommon): views, one viewport seen from the top, and
// the display pipeline whose events fire on each redraw. Drawing is lines and points, no shading.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
  public enum PointStyle { Simple, ControlPoint, ActivePoint }

  public class DisplayMaterial : IDisposable
  {
    public Color Ambient { get; set; }
    public Color BackAmbient { get; set; }
    public Color BackDiffuse { get; set; }
    public Color BackEmission { get; set; }
    public Color Diffuse { get; set; }
    public Color Emission { get; set; }
    public Color Specular { get; set; }
    public bool IsTwoSided { get; set; }
    public double Shine { get; set; }
    /// <summary>
    /// Only reports whether the file exists and keeps no texture, unlike RhinoCommon, which loads
    /// the bitmap as the material's front or back texture.
    /// </summary>
    public bool SetBitmapTexture(string filename, bool front) => System.IO.File.Exists(filename);
    public void Dispose() { }
  }

  public class DrawEventArgs : EventArgs
  {
    internal DrawEventArgs(DisplayPipeline display, RhinoViewport viewport) { Display = display; Viewport = viewport; }
    public DisplayPipeline Display { get; }
    public RhinoViewport Viewport { get; }
  }

  public class CalculateBoundingBoxEventArgs : DrawEventArgs
  {
    BoundingBox _box = BoundingBox.Empty;
    internal CalculateBoundingBoxEventArgs(DisplayPipeline display, RhinoViewport viewport) : base(display, viewport) { }
    public BoundingBox BoundingBox => _box;
    public void IncludeBoundingBox(BoundingBox box) => _box.Union(box);
  }

  public class DisplayPipeline
  {
    readonly Graphics _g;
    readonly RhinoViewport _vp;
    internal DisplayPipeline(Graphics g, RhinoViewport vp) { _g = g; _vp = vp; }
    public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBox;
    public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBoxZoomExtents;
    public static event EventHandler<DrawEventArgs> PostDrawObjects;
    public static event EventHandler<DrawEventArgs> DrawOverlay;
    /// <summary>
    /// Both values are fixed at false here, whereas in RhinoCommon they depend on the display
    /// pipeline that is running.
    /// </summary>
    public bool IsOpenGL => false;
    public bool SupportsShading => false;

    /// <summary>One redraw of the viewport: the bounding box events, the document's visible objects, then the draw events. g may be null.</summary>
    internal static void Draw(Graphics g, RhinoViewport vp)
    {
      var dp = new DisplayPipeline(g, vp);
      CalculateBoundingBox?.Invoke(null, new CalculateBoundingBoxEventArgs(dp, vp));
      foreach (var o in RhinoDoc.ActiveDoc.Objects.GetObjectList(new DocObjects.ObjectEnumeratorSettings()))
      {
        var c = o.Selected ? Color.Yellow : Color.Black;
        if (o.Geometry is Curve crv) dp.DrawCurve(crv, c, 1);
        else foreach (var m in o.Geometry is Mesh mesh ? new[] { mesh } : o.GetMeshes(MeshType.Render)) dp.DrawMeshShaded(m, c);
      }
      PostDrawObjects?.Invoke(null, new DrawEventArgs(dp, vp));
      DrawOverlay?.Invoke(null, new DrawEventArgs(dp, vp));
    }
    internal static BoundingBox ZoomExtentsBox(RhinoViewport vp)
    {
      var e = new CalculateBoundingBoxEventArgs(new DisplayPipeline(null, vp), vp);
      foreach (var o in RhinoDoc.ActiveDoc.Objects.GetObjectList(new DocObjects.ObjectEnumeratorSettings())) e.IncludeBoundingBox(o.Geometry.GetBoundingBox(false));
      CalculateBoundingBoxZoomExtents?.Invoke(null, e);
      return e.BoundingBox;
    }
    /// <summary>
    /// Returns a blank bitmap of the given size, unlike RhinoCommon, which renders the viewport
    /// into the bitmap.
    /// </summary>
    public static Bitmap DrawToBitmap(RhinoViewport viewport, int width, int height) => new Bitmap(width, height);

    void Seg(Point3d a, Point3d b, Color color, int thickness = 1)
    {
      if (_g == null) return;
      using (var pen = new Pen(color, thickness)) _g.DrawLine(pen, _vp.WorldToClient(a), _vp.WorldToClient(b));
    }
    void Poly(IEnumerable<Point3d> pts, Color color, int thickness = 1)
    {
      Point3d? last = null;
      foreach (var p in pts) { if (last != null) Seg(last.Value, p, color, thickness); last = p; }
    }
    public void DrawLine(Line line, Color color) => Seg(line.From, line.To, color);
    public void DrawLines(IEnumerable<Line> lines, Color color) { foreach (var l in lines) DrawLine(l, color); }
    public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) => Poly(polyline, color);
    public void DrawCurve(Curve curve, Color color, int thickness) => Poly(curve.P, color, thickness);
    public void DrawCircle(Circle circle, Color color) => DrawCurve(circle.ToNurbsCurve(), color, 1);
    public void DrawArrow(Line line, Color color)
    {
      DrawLine(line, color);
      DrawArrowHead(line.To, line.Direction, color, 10, 0);
    }
    public void DrawArrowHead(Point3d tip, Vector3d direction, Color color, double screenSize, double worldSize)
    {
      _vp.GetWorldToScreenScale(tip, out double ppu);
      double size = worldSize > 0 ? worldSize : screenSize / ppu;
      direction.Unitize();
      var side = Vector3d.CrossProduct(Vector3d.ZAxis, direction) * (size / 3);
      var back = Point3d.Add(tip, direction * -size);
      Poly(new[] { Point3d.Add(back, side), tip, Point3d.Add(back, -side) }, color);
    }
    public void DrawBox(BoundingBox box, Color color) => DrawBox(box, color, 1);
    public void DrawBox(BoundingBox box, Color color, int thickness)
    {
      var c = box.GetCorners();
      for (int i = 0; i < 4; i++)
      {
        Seg(c[i], c[(i + 1) % 4], color, thickness);
        Seg(c[i + 4], c[(i + 1) % 4 + 4], color, thickness);
        Seg(c[i], c[i + 4], color, thickness);
      }
    }
    public void DrawPoint(Point3d point, Color color) => DrawPoint(point, PointStyle.Simple, 3, color);
    public void DrawPoint(Point3d point, PointStyle style, int radius, Color color)
    {
      if (_g == null) return;
      var p = _vp.WorldToClient(point);
      // The style argument is ignored, so every point is a filled square with sides of twice the
      // radius, whereas RhinoCommon draws each point style differently.
      using (var b = new SolidBrush(color)) _g.FillRectangle(b, p.X - radius, p.Y - radius, 2 * radius, 2 * radius);
    }
    /// <summary>The mesh's edges.</summary>
    public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => DrawMeshShaded(mesh, material?.Diffuse ?? Color.Gray);
    void DrawMeshShaded(Mesh mesh, Color color)
    {
      if (_g == null) return;
      foreach (var f in mesh.F)
        Poly((f.IsQuad ? new[] { f.A, f.B, f.C, f.D, f.A } : new[] { f.A, f.B, f.C, f.A }).Select(i => new Point3d(mesh.V[i])), color);
    }
  }

  public class RhinoView
  {
    internal RhinoView() { ActiveViewport = new RhinoViewport(); }
    /// <summary>Set by the host's window: repaints the viewport. Without it a redraw draws into nothing.</summary>
    internal static Action Invalidate;
    public static bool EnableDrawing { get; set; } = true;
    public virtual RhinoViewport ActiveViewport { get; }
    public void Redraw()
    {
      if (!EnableDrawing) return;
      if (Invalidate != null) Invalidate();
      else DisplayPipeline.Draw(null, ActiveViewport);
    }
  }

  /// <summary>A parallel view: screen x follows the camera's right, screen y its up, scaled by pixels per unit.</summary>
  public class RhinoViewport
  {
    Point3d _target = Point3d.Origin;
    Vector3d _dir = -Vector3d.ZAxis, _up = Vector3d.YAxis;
    double _ppu = 10, _distance = 100;
    Plane _cplane = Plane.WorldXY;
    internal Size Size = new Size(800, 600);
    public bool ConstructionAxesVisible { get; set; } = true;
    public bool ConstructionGridVisible { get; set; } = true;
    public Vector3d CameraDirection => _dir;
    public Point3d CameraTarget => _target;
    public Point3d CameraLocation => Point3d.Add(_target, _dir * -_distance);
    public Vector3d CameraUp { get => _up; set { _up = value; _up.Unitize(); } }
    Vector3d Right { get { var r = Vector3d.CrossProduct(_dir, _up); r.Unitize(); return r; } }
    public Plane ConstructionPlane() => _cplane;
    internal PointF WorldToClient(Point3d p)
    {
      var d = p - _target;
      return new PointF((float)(Size.Width / 2.0 + Vector3d.Dot(d, Right) * _ppu), (float)(Size.Height / 2.0 - Vector3d.Dot(d, _up) * _ppu));
    }
    public bool GetFrustumLine(double screenX, double screenY, out Line worldLine)
    {
      var p = Point3d.Add(Point3d.Add(_target, Right * ((screenX - Size.Width / 2.0) / _ppu)), _up * ((Size.Height / 2.0 - screenY) / _ppu));
      worldLine = new Line(Point3d.Add(p, _dir * -_distance), Point3d.Add(p, _dir * _distance));
      return true;
    }
    public Line ClientToWorld(Point clientPoint)
    {
      GetFrustumLine(clientPoint.X, clientPoint.Y, out Line l);
      return l;
    }
    public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
    {
      pixelsPerUnit = _ppu;
      return true;
    }
    public void SetCameraDirection(Vector3d cameraDirection, bool updateTargetLocation)
    {
      var loc = CameraLocation;
      cameraDirection.Unitize();
      _dir = cameraDirection;
      if (updateTargetLocation) _target = Point3d.Add(loc, _dir * _distance);
    }
    public void SetCameraLocation(Point3d cameraLocation, bool updateTargetLocation)
    {
      if (updateTargetLocation) _target = Point3d.Add(cameraLocation, _dir * _distance);
      else { var d = _target - cameraLocation; _distance = d.Length; d.Unitize(); _dir = d; }
    }
    public void SetCameraTarget(Point3d targetLocation, bool updateCameraLocation)
    {
      var loc = CameraLocation;
      _target = targetLocation;
      if (!updateCameraLocation) SetCameraLocation(loc, false);
    }
    public bool SetToPlanView(Point3d planeOrigin, Vector3d planeXaxis, Vector3d planeYaxis, bool setConstructionPlane)
    {
      var plane = new Plane(planeOrigin, planeXaxis, planeYaxis);
      _target = planeOrigin; _dir = -plane.Normal; _up = plane.YAxis;
      if (setConstructionPlane) _cplane = plane;
      return true;
    }
    public bool ZoomBoundingBox(BoundingBox box)
    {
      if (!box.IsValid) return false;
      _target = box.Center;
      double w = 0, h = 0;
      foreach (var c in box.GetCorners())
      {
        w = Math.Max(w, 2 * Math.Abs(Vector3d.Dot(c - _target, Right)));
        h = Math.Max(h, 2 * Math.Abs(Vector3d.Dot(c - _target, _up)));
      }
      _ppu = 0.9 * Math.Min(Size.Width / Math.Max(w, 1e-9), Size.Height / Math.Max(h, 1e-9));
      _distance = Math.Max(100, (box.Max - box.Min).Length);
      return true;
    }
  }
}

namespace Rhino.DocObjects.Tables
{
  public class ViewTable
  {
    public Display.RhinoView ActiveView { get; } = new Display.RhinoView();
    public void Redraw() => ActiveView?.Redraw();
  }
}
