namespace RhinoEmboss.Kernel
{
  using System.Collections.Generic;
  using System.Linq;
  using Rhino.Collections;
  using Rhino.Geometry;

  /// <summary>
  /// Class to sort by nested curves arrangements, a set of closed curves,
  /// and to tell, to a point, if it's inside a curve and must be trasnformed.
  /// </summary>
  public class SortByLevelCurves
  {
    #region Variables
    /// <summary>
    /// Sorted curves, in Nested levels
    /// </summary>
    List<List<PolylineCurve>> m_SortedClosedCurves;

    /// <summary>
    /// Original levels
    /// </summary>
    List<PolylineCurve> m_Curves;

    /// <summary>
    /// Open curves
    /// </summary>
    List<PolylineCurve> m_OpenCurves;

    /// <summary>
    /// Plane for curves
    /// </summary>
    Plane m_Plane;
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="curves">Original curves</param>
    /// <param name="pla">Plane for dimensional extensions</param>
    public SortByLevelCurves(List<PolylineCurve> curves, Plane pla)
    {
      this.m_Plane = pla;
      this.m_Curves = new List<PolylineCurve>();
      foreach (PolylineCurve c in curves)
      {
        this.m_Curves.Add(c);
      }

      // Sorting happens only here, so assigning Curves or the other lists afterwards never
      // re-sorts SortedClosedCurves.
      this.DoSorting();
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets or sets curves
    /// </summary>
    public List<PolylineCurve> Curves
    {
      get { return this.m_Curves; }
      set { this.m_Curves = value; }
    }

    /// <summary>
    /// Gets or sets closed curves
    /// </summary>
    public List<List<PolylineCurve>> SortedClosedCurves
    {
      get { return this.m_SortedClosedCurves; }
      set { this.m_SortedClosedCurves = value; }
    }

    /// <summary>
    /// Gets or sets open curves
    /// </summary>
    public List<PolylineCurve> OpenCurves
    {
      get { return this.m_OpenCurves; }
      set { this.m_OpenCurves = value; }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// A point must be transformed?
    /// </summary>
    /// <param name="pt">As it reads</param>
    /// <returns>Boolean point must be transformed</returns>
    public bool MustBeTransformed(Point3d pt)
    {
      bool result = false;

      // Index 0 holds the outermost closed curves. Every level is checked and the deepest level
      // containing pt decides the result: even levels raise, odd levels are holes. For example, a
      // point inside an outer ring (level 0) and its hole (level 1), but not an island (level 2),
      // gives false.
      for (int i = 0; i < this.m_SortedClosedCurves.Count; i++)
      {
        if (this.AreInsideTheCurves(pt, this.m_SortedClosedCurves[i]))
        {
          if (i % 2 == 0)
          {
            result = true;
          }
          else
          {
            result = false;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Offset direction curve
    /// </summary>
    /// <param name="c">Curve</param>
    /// <returns>Offset curve direction regular</returns>
    public CurveDirection OffsetDirection(Curve c)
    {
      int count = 0;
      foreach (List<PolylineCurve> cs in this.m_SortedClosedCurves)
      {
        if (cs.Contains(c))
        {
          // This follows the same parity as MustBeTransformed. Open curves are never stored in a
          // level, so they give None.
          return (count % 2 == 0) ? CurveDirection.Inside : CurveDirection.Outside;
        }

        count++;
      }

      return CurveDirection.None;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Are inside the curves
    /// </summary>
    /// <param name="pt">The point</param>
    /// <param name="curves">The curves</param>
    /// <returns>If it's inside at least of the curves</returns>
    private bool AreInsideTheCurves(Point3d pt, List<PolylineCurve> curves)
    {
      foreach (PolylineCurve c in curves)
      {
        if (!c.IsClosed)
        {
          double par;
          c.ClosestPoint(pt, out par);
          Point3d closestPoint = c.PointAt(par);
          closestPoint.DistanceTo(pt);

          if (c.Contains(pt) == PointContainment.Inside)
          {
            return true;
          }
        }
        else
        {
          if (c.Contains(pt) == PointContainment.Inside)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// The sorting
    /// </summary>
    /// <returns>Is it well done?</returns>
    private bool DoSorting()
    {
      this.m_SortedClosedCurves = new List<List<PolylineCurve>>();
      this.m_OpenCurves = new List<PolylineCurve>();
      // Curves are peeled level by level: each pass takes the remaining curves that no other
      // remaining curve contains, then removes them. The loop ends when a pass finds nothing.
      List<PolylineCurve> auxList = new List<PolylineCurve>(this.m_Curves), uniqueLevel;

      // First level
      int level = 1;

      this.GetCurvesOverLevel(auxList, out uniqueLevel);

      while (uniqueLevel.Count > 0)
      {
        List<PolylineCurve> cuClosed = new List<PolylineCurve>();
        foreach (PolylineCurve c in uniqueLevel)
        {
          if (c.IsClosed)
          {
            cuClosed.Add(c);
          }
          else
          {
            // Open curves are set aside, but until they are removed they still take part in the
            // containment tests for other curves.
            this.m_OpenCurves.Add(c);
          }
        }

        // A level made only of open curves is skipped, so the level indices count closed levels
        // only.
        if (cuClosed.Any())
        {
          this.m_SortedClosedCurves.Add(cuClosed);
        }

        foreach (PolylineCurve cu in uniqueLevel)
        {
          auxList.Remove(cu);
        }

        this.GetCurvesOverLevel(auxList, out uniqueLevel);
        level++;
      }

      return true;
    }

    /// <summary>
    /// Gets curves over level
    /// </summary>
    /// <param name="curves">Curves to query</param>
    /// <param name="curvesOnLevel">Curves over level out</param>
    /// <returns>Curves over}</returns>
    private bool GetCurvesOverLevel(List<PolylineCurve> curves, out List<PolylineCurve> curvesOnLevel)
    {
      curvesOnLevel = new List<PolylineCurve>();
      List<PolylineCurve> listAux = new List<PolylineCurve>(curves);
      List<int> overLevelAtAll = new List<int>();
      for (int i = 0; i < listAux.Count; i++)
      {
        if (this.IsOnLevel(listAux, i))
        {
          overLevelAtAll.Add(i);
        }
      }

      foreach (int d in overLevelAtAll)
      {
        curvesOnLevel.Add(listAux[d]);
      }

      return true;
    }

    /// <summary>
    /// Is on level?
    /// </summary>
    /// <param name="curves">Curves</param>
    /// <param name="curve">Curve</param>
    /// <returns>Is it on level?</returns>
    private bool IsOnLevel(List<PolylineCurve> curves, int curve)
    {
      // Each curve is compared with every other curve in the list, so one pass makes n·(n−1)
      // containment tests.
      for (int i = 0; i < curves.Count; i++)
      {
        if (i != curve)
        {
          bool isOver = this.EsCurvaAContinguda(curves[curve], curves[i]);
          if (isOver)
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Checks if the curve a is contained in the b curve
    /// </summary>
    /// <param name="a">Curve a</param>
    /// <param name="b">Curve b</param>
    /// <returns>Boolean result</returns>
    public bool EsCurvaAContinguda(Curve a, Curve b)
    {
      // An open curve b encloses nothing.
      if (!b.IsClosed)
      {
        return false;
      }

      if (!a.IsClosed)
      {
        // An open curve a is sampled at 10 spans, giving 11 points including both ends. It counts
        // as contained unless a sample lies Outside, so samples on b's boundary still count.
        double[] pars = a.DivideByCount(10, true);

        foreach (double par in pars)
        {
          if (b.Contains(a.PointAt(par)) == PointContainment.Outside)
          {
            return false;
          }
        }

        return true;
      }
      else
      {
        // Only strict AInsideB counts, so curves that cross or coincide are not nested.
        if (Curve.PlanarClosedCurveRelationship(a, b, this.m_Plane, 0.001) == RegionContainment.AInsideB)
        {
          return true;
        }
      }

      return false;
    }
    #endregion
  }
}
