/*
 * Converts between a Rhino curve and a list of profile points, each carrying a break flag.
 * FromRhinoCurve samples the curve, stores each point's Y as 1 - y, and marks a point as a break
 * where the tangents on its two sides are not parallel. ToRhinoCurve splits the list at break
 * points and fits a degree-3 interpolated curve through each run. It then joins the pieces,
 * mirrors the result across the world XZ plane and shifts it so its bounding box minimum lies at
 * the origin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;
using static RhinoEmboss.Kernel.Tools.Geometry;

namespace RhinoEmboss.Kernel
{
    [Serializable()]
    // 当作用域已严格检查，不实现 ICloneable 秘密
    public class ProfileCurve
    {
        #region Fields And Properties
        public List<ProfilePoint> ProfilePointsList;
        #endregion

        #region Constructors
        public ProfileCurve()
        {
        }
        #endregion

        #region Other Members
        public bool FromRhinoCurve(Curve curve)
        {
            // The list is replaced on every call, so earlier points are lost. The method returns
            // true even when no point is added.
            ProfilePointsList = new List<ProfilePoint>();
            PolyCurve polyCurve = curve as PolyCurve;
            if (null != polyCurve)
            {
                for (int i = 0; i < polyCurve.SegmentCount; i++)
                {
                    Curve subCurve = polyCurve.SegmentCurve(i);
                    NurbsCurve nurbSubCurve = subCurve.ToNurbsCurve();
                    Point3dList subSegmentPoly = nurbSubCurve.GrevillePoints();
                    if (subCurve.IsArc())
                    {
                        subSegmentPoly.Clear();
                        // For an arc segment, the sampled points are the curve evaluated at 6
                        // parameters, because dividing into 5 spans with ends included gives 6
                        // values.
                        double[] ts = nurbSubCurve.DivideByCount(5, true);
                        foreach (double t in ts)
                            subSegmentPoly.Add(nurbSubCurve.PointAt(t));
                    }
                    for (int j = 0; j < subSegmentPoly.Count; j++)
                    {
                        bool isBreak = false;
                        // Every segment after the first skips its first point, since that point
                        // coincides with the previous segment's end.
                        if (0 < i && 0 == j)
                            continue;
                        // Only a segment's last point can be a break. It stays a break at the end
                        // of the polycurve, and clears when the next segment starts parallel to
                        // this end tangent. IsParallelTo gives 1 for the same direction, so an
                        // antiparallel join stays a break.
                        if (j == subSegmentPoly.Count - 1)
                        {
                            isBreak = true;
                            if (i <= polyCurve.SegmentCount - 2)
                            {
                                Curve nextSubCurve = polyCurve.SegmentCurve(i + 1);
                                if (null != nextSubCurve)
                                {
                                    Vector3d tanSubCurve = subCurve.TangentAtEnd;
                                    if (1 == tanSubCurve.IsParallelTo(nextSubCurve.TangentAtStart))
                                        isBreak = false;
                                }
                            }
                        }
                        // Y is stored flipped, so a sample at (0.3, 0.2) is stored as (0.3, 0.8),
                        // narrowed to float.
                        ProfilePointsList.Add(new ProfilePoint(new PointF((float)subSegmentPoly[j].X,
                            (float)(1d - subSegmentPoly[j].Y)), isBreak));
                    }
                }
            }
            else
            {
                NurbsCurve nurbsCurve = curve.ToNurbsCurve();
                Point3dList grevillePoints = nurbsCurve.GrevillePoints();
                if (null != grevillePoints)
                {
                    // A curve with two or fewer Greville points adds nothing. The first and last
                    // points are never breaks.
                    if (2 < grevillePoints.Count)
                    {
                        ProfilePointsList.Add(new ProfilePoint(new PointF((float)grevillePoints[0].X,
                            (float)(1d - grevillePoints[0].Y)), false));
                        for (int i = 1; i < grevillePoints.Count - 1; i++)
                        {
                            Point3d pPrev = grevillePoints[i - 1];
                            Point3d pCurr = grevillePoints[i];
                            Point3d pNext = grevillePoints[i + 1];
                            double tPPrev;
                            double tPCurr;
                            double tPNext;
                            // If any of the three closest-point lookups fails, this interior point
                            // is left out of the list entirely.
                            if (curve.ClosestPoint(pPrev, out tPPrev) &&
                                curve.ClosestPoint(pCurr, out tPCurr) &&
                                curve.ClosestPoint(pNext, out tPNext))
                            {
                                // The curve is trimmed from the previous to the current point and
                                // from the current to the next point, so the tangents on both
                                // sides of the current point can be compared.
                                Curve subCurvePrev = curve.Trim(new Interval(tPPrev, tPCurr));
                                Curve subCurveNext = curve.Trim(new Interval(tPCurr, tPNext));
                                Vector3d tanEndFromPrev = subCurvePrev.TangentAtEnd;
                                bool isBreak = 1 == tanEndFromPrev.IsParallelTo(subCurveNext.TangentAtStart) ?
                                    false : true;
                                ProfilePointsList.Add(new ProfilePoint(new PointF((float)grevillePoints[i].X,
                                    (float)(1d - grevillePoints[i].Y)), isBreak));
                            }
                        }
                        ProfilePointsList.Add(new ProfilePoint(new PointF((float)grevillePoints[grevillePoints.Count - 1].X,
                            (float)(1d - grevillePoints[grevillePoints.Count - 1].Y)), false));
                    }
                }
            }
            return true;
        }

        public bool ToRhinoCurve(out Curve resultCurve)
        {
            resultCurve = null;
            List<Curve> interpolatedCurves = new List<Curve>();
            List<Point3d> subCurveCtrlPts = new List<Point3d>();
            // Points gather into a run until a break point or the last point closes it.
            for (int i = 0; i < ProfilePointsList.Count; i++)
            {
                ProfilePoint profilePoint = ProfilePointsList[i];
                Point3d cp = new Point3d(profilePoint.Pt.X, profilePoint.Pt.Y, 0);
                if (profilePoint.IsBreak || i == ProfilePointsList.Count - 1)
                {
                    subCurveCtrlPts.Add(cp);
                    try
                    {
                        // Invalid interpolations are dropped without notice. An exception makes
                        // the method return false with resultCurve still null.
                        Curve ipC = Curve.CreateInterpolatedCurve(subCurveCtrlPts, 3);
                        if (ipC.IsValid)
                            interpolatedCurves.Add(ipC);
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        // This also runs on the exception path. The closing point starts the next
                        // run, so adjacent pieces share an endpoint: flags F,F,B,F,F give runs of
                        // points 0–2 and 2–4.
                        subCurveCtrlPts.Clear();
                        subCurveCtrlPts.Add(cp);
                    }
                }
                else
                    subCurveCtrlPts.Add(cp);
            }
            // An empty point list produces no runs and therefore fails here.
            if (0 == interpolatedCurves.Count)
                return false;
            if (1 == interpolatedCurves.Count)
            {
                resultCurve = interpolatedCurves[0].DuplicateCurve();
                // The mirror negates Y, and the translation then moves the box minimum to the
                // origin. For example, stored Y values from 0.2 to 0.8 become -0.8 to -0.2, then 0
                // to 0.6.
                resultCurve.Transform(Transform.Mirror(Plane.WorldXY.Origin, Plane.WorldXY.YAxis));
                BoundingBox bb3d = resultCurve.GetBoundingBox(true);
                Vector3d v = new Vector3d(bb3d.Min);
                v.Reverse();
                resultCurve.Transform(Transform.Translation(v));
            }
            else if (1 < interpolatedCurves.Count)
            {
                Curve[] joinedCurves = Curve.JoinCurves(interpolatedCurves);
                // The pieces must join into exactly one curve, otherwise the method fails.
                if (0 != joinedCurves.Length - 1)
                    return false;
                resultCurve = joinedCurves[0].DuplicateCurve();
                resultCurve.Transform(Transform.Mirror(Plane.WorldXY.Origin, Plane.WorldXY.YAxis));
                BoundingBox bb3d = resultCurve.GetBoundingBox(true);
                Vector3d v = new Vector3d(bb3d.Min);
                v.Reverse();
                resultCurve.Transform(Transform.Translation(v));
            }
            else
                return false;
            return true;
        }
        #endregion
    }
}
