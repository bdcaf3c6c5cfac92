/*
 * Turns one nested outline group into PointF arrays in pixel units. The outline and each inner
 * curve go through the same steps: they are shifted so the shared bounding box's minimum corner
 * becomes the origin, divided by the pixel size, reduced to X and Y, and stripped of the duplicate
 * closing point. Curves that cannot be read as polylines are skipped.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using RhinoEmboss.Kernel;

namespace RhinoEmboss.Kernel
{
  public static class ToPointFOneLevel
  {
    public static NestedPointFOneLevel ConvertToPointFOneLevel(NestedCurvesOneLevel nestedCurve, float pixelSizeInMM,
      BoundingBox bboxCurves)
    {
      NestedPointFOneLevel nestedResult = new NestedPointFOneLevel();
      Polyline plTopCurve;
      // If the outline cannot be read as a polyline, TopCurve on the result stays null.
      if (nestedCurve.TopCurve.TryGetPolyline(out plTopCurve))
      {
        nestedResult.TopCurve = PolylineToPointArray(plTopCurve, pixelSizeInMM, bboxCurves, true);
      }

      foreach (PolylineCurve subCurve in nestedCurve.InsideCurves)
      {
        Polyline plSubCurve;
        if (subCurve.TryGetPolyline(out plSubCurve))
        {
          PointF[] pointArrayContinguts = PolylineToPointArray(plSubCurve, pixelSizeInMM, bboxCurves, true);
          nestedResult.InsideCurves.Add(pointArrayContinguts);
        }
      }

      return nestedResult;
    }

    public static PointF[] PolylineToPointArray(Polyline polyline, double pixelMM, BoundingBox bbox,
      bool deleteLastRepeated)
    {

      //Transform Polylines
      List<PointF> llistaPunts = new List<PointF>();
      // Example: with bbox minimum (10, 5) and pixelMM 0.5, the point (12, 6) becomes (2, 1) after
      // the shift and (4, 2) after the scale by 2.
      polyline.Transform(Rhino.Geometry.Transform.Translation(-bbox.Min.X, -bbox.Min.Y, 0));
      // A pixelMM of zero gives an infinite scale factor in double arithmetic.
      double escalaUsuari = 1.0 / pixelMM;
      polyline.Transform(Rhino.Geometry.Transform.Scale(Plane.WorldXY, escalaUsuari, escalaUsuari, escalaUsuari));

      //Convertim de Polyline a List<PointF>
      foreach (Point3d punt in polyline)
      {
        llistaPunts.Add(new PointF((float)punt.X, (float)punt.Y));
      }

      if (deleteLastRepeated)
      {
        //Delete last point because is repeated. 
        if (llistaPunts[0] == llistaPunts[llistaPunts.Count - 1])
        {
          llistaPunts.RemoveAt(llistaPunts.Count - 1);
        }
      }


      return llistaPunts.ToArray();
    }
  }
}
