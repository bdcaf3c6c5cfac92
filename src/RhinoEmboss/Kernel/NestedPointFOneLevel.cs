/*
 * Holds the pixel-space form of one outline and its inner outlines, as PointF arrays.
 * ConvertToPointFOneLevel fills it. TopCurve stays null until it is set, while InsideCurves starts
 * as an empty list.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using RhinoEmboss.Kernel;

namespace RhinoEmboss.Kernel
{
  public class NestedPointFOneLevel
  {
    private PointF[] _topCurve;
    private List<PointF[]> _insideCurves;

    public NestedPointFOneLevel()
    {
      _insideCurves = new List<PointF[]>();
    }
    public PointF[] TopCurve
    {
      get
      {
        return _topCurve;
      }
      set
      {
        _topCurve = value;
      }
    }

    public List<PointF[]> InsideCurves
    {
      get
      {
        return _insideCurves;
      }
      set
      {
        _insideCurves = value;
      }
    }
  }
}
