using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using RhinoEmboss.UI.Dialogs;

namespace RhinoEmboss.Kernel
{
  /// <summary>
  /// Groups closed curves into one level of outlines with holes. A curve inside no other curve
  /// becomes a top curve, and each remaining curve is attached to every top curve that contains it.
  /// Deeper nesting is flattened: an island inside a hole is also attached to the outer curve.
  /// </summary>
  public class SortCurvesOneLevel
  {
    private List<PolylineCurve> _allCurves;
    private List<NestedCurvesOneLevel> _sortedCurves;

    public SortCurvesOneLevel(IEnumerable<PolylineCurve> curves)
    {
      _allCurves = new List<PolylineCurve>();
      foreach (PolylineCurve crv in curves)
      {
        // Open curves are dropped without notice.
        if (!crv.IsClosed)
        {
          continue;
        }
        // Projects the caller's own curve objects onto world XY in place, because the containment
        // tests below work in that plane.
        crv.Transform(Transform.PlanarProjection(Plane.WorldXY));
        _allCurves.Add(crv);
      }
      TrobaCurvesValides(_allCurves, out _sortedCurves);
    }

    /// <summary>
    /// Return the list of Nested Curves
    /// </summary>
    public List<NestedCurvesOneLevel> Curves
    {
      get
      {
        return _sortedCurves;
      }
      set
      {
        _sortedCurves = value;
      }
    }

    #region Private Functions

    /// <summary>
    /// Cerca les llistes de curves que són vàlides
    /// </summary>
    private bool TrobaCurvesValides(List<PolylineCurve> llistaCurves, out List<NestedCurvesOneLevel> llistaCurvesValides)
    {
      List<PolylineCurve> llistaTopCurves = new List<PolylineCurve>();
      List<PolylineCurve> llistaInsideCurves = new List<PolylineCurve>();
      llistaCurvesValides = new List<NestedCurvesOneLevel>();
      List<PolylineCurve> curvesModificades = new List<PolylineCurve>(llistaCurves);
      List<int> llistaIndexCurvesInside = new List<int>();
      // Every curve is tested against every other one, so the cost grows with the square of the
      // count.
      for (int i = 0; i < curvesModificades.Count; i++)
      {
        if (EsCurvaUnica(curvesModificades, i))
        {
          llistaIndexCurvesInside.Add(i); //Afegim l'index de la curva tan completa NOMÉS si guanya
        }
      }
      //Crear la curva principal. Utilitzarem l'index per saber que és del mateix object... 
      for (int i = 0; i < llistaCurves.Count; i++)
      {
        // Indices line up with curvesModificades because the copy keeps the input order.
        if (llistaIndexCurvesInside.Contains(i))
        {
          llistaTopCurves.Add(curvesModificades[i]); //Afegim la curva principal
        }
        else
        {
          llistaInsideCurves.Add(curvesModificades[i]); //Afegim la curva secundaria
        }
      }
      //Classificar
      foreach (PolylineCurve curvaMassa in llistaTopCurves)
      {
        PolylineCurve topCurveUtilitzada = curvaMassa;
        NestedCurvesOneLevel newValidCurve = new NestedCurvesOneLevel(topCurveUtilitzada);
        foreach (PolylineCurve curvaDins in llistaInsideCurves)
        {
          if (EsCurvaAContinguda(curvaDins, topCurveUtilitzada))
          {
            newValidCurve.InsideCurves.Add(curvaDins);
          }
        }
        llistaCurvesValides.Add(newValidCurve);
      }
      return true;
    }

    /// <summary>
    /// Donada una curva,ens diu si està dins de la resta de curves de la llista
    /// </summary>
    private bool EsCurvaUnica(List<PolylineCurve> llistaTotal, int index)
    {
      // True when no other curve in the list contains the curve at index. A list with a single
      // curve gives true.
      int i = 0;
      while (i < llistaTotal.Count)
      {
        if (i != index)
        {
          bool SiGuanya = EsCurvaAContinguda(llistaTotal[index], llistaTotal[i]);
          if (SiGuanya)
          {
            return false; //Hi ha una curva que la conté
          }
        }
        i += 1;
      }
      return true; //No tenim ninguna curva que la contingui. Es única.
    }

    /// <summary>
    /// Ens diu si la curva A està dins de la curva B. 
    /// curvaA.IsContained(curvaB)!=PointContainment.Outside
    /// </summary>
    public bool EsCurvaAContinguda(Curve curvaA, Curve curvaB)
    {
      // An open curve B never contains anything.
      if (!curvaB.IsClosed)
      {
        return false;
      }
      //Si la curva A és oberta
      //Això és perquè curvaA.IsContained(curvaB) ens retorna FALSE si una curva és Inside del tot. No ho contempla
      if (!curvaA.IsClosed)
      {
        // Ten segments with both ends included give 11 sample parameters. A counts as inside
        // unless some sample lies outside, so points on B's boundary still count.
        double[] dividendes = curvaA.DivideByCount(10, true);
        foreach (double xi in dividendes)
        {
          if (curvaB.Contains(curvaA.PointAt(xi)) == PointContainment.Outside)
          {
            return false;
          }
        }
        return true;
      }
      else
      {
        //Curva tancada
        if (Curve.PlanarClosedCurveRelationship(curvaA, curvaB, Plane.WorldXY, 0.001) == RegionContainment.AInsideB)
        {
          //CurvaA dins de CurvaB
          return true;
        }
        // Closed curves count only when A lies strictly inside B, tested in world XY with
        // tolerance 0.001. Overlapping or coincident curves count as not contained.
        return false;
      }
    }
    #endregion Private Functions
  }
}
