/*
 * Holds one closed outline polyline together with the polylines that lie inside it, one level
 * deep. The constructor sets the outline and starts an empty inside list, and the properties let
 * callers read or replace either.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using RhinoEmboss.Kernel;

namespace RhinoEmboss.Kernel
{
  public class NestedCurvesOneLevel
  {
    private PolylineCurve _topCurve;
    private List<PolylineCurve> _insideCurves;

    public NestedCurvesOneLevel(PolylineCurve masterCurve)
    {
      _topCurve = masterCurve;
      // The inside list starts empty rather than null, so callers can Add to InsideCurves straight
      // after construction.
      _insideCurves = new List<PolylineCurve>();
    }

    public PolylineCurve TopCurve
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

    public List<PolylineCurve> InsideCurves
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
