/*
 * Turns a string into planar outline curves or extruded solids in Rhino and can lay that text
 * along a rail curve. Each character is drawn into a GDI+ GraphicsPath. Its points are rebuilt
 * into lines and cubic NURBS, mirrored from the path's downward y axis into model space, and
 * joined into loops that the solid variant extrudes along Z. GetTextCurve and GetTextBrep place
 * the characters side by side with a fixed gap, apply the optional mirrors and move the block's
 * lower corner to the world origin. GetTextCurveByCurve and GetTextBrepByCurve call them, build a
 * base line from the block's size and the chosen alignment, and pass geometry, base line and rail
 * to Geometry.FlowByCurve. Errors are caught inside each method: the public ones return false and
 * the private ones return without reporting anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Curve = Rhino.Geometry.Curve;
using Transform = Rhino.Geometry.Transform;

namespace RhinoEmboss.Kernel.Tools
{
    /// <summary>
    /// Stateless helper: nothing is shared between calls, and every method passes its geometry back
    /// through a ref parameter rather than a field.
    /// </summary>
    public static class TextTools
    {
        #region enums

        /// <summary>
        /// Consumed by the ByCurve methods: Top and Center lift the base line by the text height or
        /// half of it, while Bottom has no case there, so the base line stays at y = 0.
        /// </summary>
        public enum VerticalAlign
        {
            Top,
            Center,
            Bottom,
        }

        /// <summary>
        /// Chooses where the base line sits along x relative to the text block in the ByCurve
        /// methods; Justify makes it exactly as long as the text is wide.
        /// </summary>
        public enum HorizontalAlign
        {
            Left,
            Center,
            Right,
            Justify,
        }

        #endregion enums

        #region statics

        /// <summary>
        /// Produces the outline loops of one character. It walks the GDI+ path point by point,
        /// turns line and Bezier runs into Rhino curves, rebuilds and joins them, mirrors them
        /// upright and closes any open loop. crvl is replaced only at the very end, so on an early
        /// return or a caught exception it keeps whatever the caller passed in.
        /// </summary>
        private static void GetLetterAsCurve(char letter, string fontName, double textSize, FontStyle fontStyle,
          ref List<Curve> crvl)
        {
            try
            {
                // Sizes at or below the document's absolute tolerance yield no curves; crvl is
                // left untouched.
                if (textSize <= RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                    return;

                GraphicsPath path = new GraphicsPath();
                Font font = new Font(fontName, (float)textSize, fontStyle);
                StringFormat stringFormat = new StringFormat();
                // AddString receives the family, style and size as plain values, so the Font and
                // StringFormat are needed only up to this call and are disposed right after it.
                // The path's coordinates have y growing downward.
                path.AddString(letter.ToString(CultureInfo.InvariantCulture), font.FontFamily, (int)font.Style,
                  font.Size, new PointF(0, 0), stringFormat);
                font.Dispose();
                stringFormat.Dispose();
                // controlPts gathers the points of the segment being built; after each finished
                // segment it is reset to that segment's end point, which then starts the next one.
                // linePt remembers where the current subpath began.
                List<Point3d> controlPts = new List<Point3d>();
                Point3d linePt = new Point3d();
                List<Curve> textCrvs = new List<Curve>();
                for (int i = 0; i <= path.PathPoints.Length - 1; i++)
                {
                    PointF pf = path.PathPoints[i];
                    Point3d pnt = new Point3d(pf.X, pf.Y, 0);
                    byte pathType = path.PathTypes[i];
                    switch (pathType)
                    {
                        // A new subpath discards any unfinished points and records its start for
                        // the closing line built later.
                        case (byte)PathPointType.Start:
                            controlPts.Clear();
                            controlPts.Add(pnt);
                            linePt.X = pf.X;
                            linePt.Y = pf.Y;
                            continue;

                        // Two points make one straight segment; the end point is carried over as
                        // the start of the next segment.
                        case (byte)PathPointType.Line:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 2)
                            {
                                LineCurve lineCrv = new LineCurve(controlPts[0], controlPts[1]);
                                textCrvs.Add(lineCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                                continue;
                            }
                            continue;

                        // Four points (start, two control points, end) form one cubic segment,
                        // which CreateControlPointCurve turns into a degree 3 curve.
                        case (byte)PathPointType.Bezier:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 4)
                            {
                                var nurbsCrv = Curve.CreateControlPointCurve(controlPts, 3);
                                textCrvs.Add(nurbsCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                                continue;
                            }
                            continue;

                        // Path types that carry extra flag bits, such as CloseSubpath combined
                        // with Line or Bezier, do not equal the plain values above and end up
                        // here, so the point is handled as either a Bezier end or a line end.
                        default:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 4)
                            {
                                var nurbsCrv = Curve.CreateControlPointCurve(controlPts, 3);
                                textCrvs.Add(nurbsCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                            }
                            if (controlPts.Count == 2)
                            {
                                LineCurve lineCrv = new LineCurve(controlPts[0], controlPts[1]);
                                textCrvs.Add(lineCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                            }
                            // For the three listed type bytes the subpath is closed back to
                            // linePt. Trace: start (0,0), line (10,0), then (10,10) with a listed
                            // byte. The point makes [(10,0),(10,10)], which becomes a line and
                            // resets to [(10,10)]. The insert then gives two entries, so a line
                            // runs from (10,10) to (0,0).
                            if (path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "161" || path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "145" || path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "129")
                            {
                                controlPts.Insert(0, controlPts[0]);
                                if (controlPts.Count == 2)
                                {
                                    LineCurve lineCrv = new LineCurve(controlPts[0], linePt);
                                    textCrvs.Add(lineCrv);
                                    controlPts.Clear();
                                    controlPts.Add(pnt);
                                }
                            }
                            continue;
                    }
                }
                path.Dispose();

                // Each segment is rebuilt to 15 control points at degree 3; segments whose rebuild
                // fails (null) are dropped before the pieces are joined into loops.
                var textNurbsCrvs = textCrvs.Select(tc => tc.Rebuild(15, 3, true)).Where(nc => nc != null).Select(nc => nc.DuplicateCurve()).ToList();
                var curvesArray = Curve.JoinCurves(textNurbsCrvs);
                textCrvs.Clear();
                var joinedText = new List<Curve>();
                if (curvesArray != null)
                {
                    joinedText.AddRange(curvesArray);
                }

                List<Curve> outputCurves = new List<Curve>();
                foreach (Curve toDubCrv in joinedText)
                {
                    // Mirroring across the plane through the origin with normal Y negates every y
                    // value, turning the downward GDI+ glyph upright in model space.
                    Transform mirror = Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0));
                    Curve toMirrorCrv = toDubCrv.DuplicateCurve();
                    toMirrorCrv.Transform(mirror);
                    // Any loop that did not close gets a straight line from its end back to its
                    // start, and the second join below merges the two into one closed curve.
                    if (!toMirrorCrv.IsClosed)
                    {
                        LineCurve mirroredOpenCrvToClose = new LineCurve(toMirrorCrv.PointAtEnd, toMirrorCrv.PointAtStart);
                        outputCurves.Add(mirroredOpenCrvToClose);
                        outputCurves.Add(toMirrorCrv);
                    }
                    else
                    {
                        outputCurves.Add(toMirrorCrv);
                    }
                }

                var outputClone = new List<Curve>(outputCurves);
                var outputJoined = Curve.JoinCurves(outputClone);
                var cornerCrvs = new List<Curve>();
                cornerCrvs.AddRange(outputJoined);

                // Only reached when every step succeeded; this is the single place crvl changes.
                crvl = cornerCrvs;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds the solid for one character with height distance along Z. It tries a single loop
        /// first, then two separate loops, and finally a general mix of side walls and planar
        /// faces. brl stays null if no branch stores a result, and GetTextBrep treats that as a
        /// character without geometry.
        /// </summary>
        private static void GetLetterAsBrep(char letter, double distance, string fontName, double textSize,
          FontStyle fontStyle, ref Brep[] brl)
        {
            try
            {
                if (textSize <= RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
                    return;

                // Up to the final join these steps match GetLetterAsCurve: path points become
                // lines and cubic curves, are rebuilt, joined, mirrored upright and closed.
                GraphicsPath path = new GraphicsPath();
                Font font = new Font(fontName, (float)textSize, fontStyle);
                StringFormat stringFormat = new StringFormat();
                path.AddString(letter.ToString(CultureInfo.InvariantCulture), font.FontFamily, (int)font.Style,
                  font.Size, new PointF(0, 0), stringFormat);
                font.Dispose();
                stringFormat.Dispose();
                List<Point3d> controlPts = new List<Point3d>();
                Point3d linePt = new Point3d();
                List<Curve> textCrvs = new List<Curve>();
                for (int i = 0; i <= path.PathPoints.Length - 1; i++)
                {
                    PointF pf = path.PathPoints[i];
                    Point3d pnt = new Point3d(pf.X, pf.Y, 0);
                    byte pathType = path.PathTypes[i];
                    switch (pathType)
                    {
                        case (byte)PathPointType.Start:
                            controlPts.Clear();
                            controlPts.Add(pnt);
                            linePt.X = pf.X;
                            linePt.Y = pf.Y;
                            continue;

                        case (byte)PathPointType.Line:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 2)
                            {
                                LineCurve lineCrv = new LineCurve(controlPts[0], controlPts[1]);
                                textCrvs.Add(lineCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                                continue;
                            }
                            continue;

                        case (byte)PathPointType.Bezier:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 4)
                            {
                                var nurbsCrv = Curve.CreateControlPointCurve(controlPts, 3);
                                textCrvs.Add(nurbsCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                                continue;
                            }
                            continue;

                        default:
                            controlPts.Add(pnt);
                            if (controlPts.Count == 4)
                            {
                                var nurbsCrv = Curve.CreateControlPointCurve(controlPts, 3);
                                textCrvs.Add(nurbsCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                            }
                            if (controlPts.Count == 2)
                            {
                                LineCurve lineCrv = new LineCurve(controlPts[0], controlPts[1]);
                                textCrvs.Add(lineCrv);
                                controlPts.Clear();
                                controlPts.Add(pnt);
                            }
                            if (path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "161" || path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "145" || path.PathTypes[i].ToString(CultureInfo.InvariantCulture) == "129")
                            {
                                controlPts.Insert(0, controlPts[0]);
                                if (controlPts.Count == 2)
                                {
                                    LineCurve lineCrv = new LineCurve(controlPts[0], linePt);
                                    textCrvs.Add(lineCrv);
                                    controlPts.Clear();
                                    controlPts.Add(pnt);
                                }
                            }
                            continue;
                    }
                }
                path.Dispose();

                var textNurbsCrvs = textCrvs.Select(tc => tc.Rebuild(15, 3, true)).Where(nc => nc != null).Select(nc => nc.DuplicateCurve()).ToList();
                var curvesArray = Curve.JoinCurves(textNurbsCrvs);
                textCrvs.Clear();
                var joinedText = new List<Curve>();
                if (curvesArray != null)
                {
                    joinedText.AddRange(curvesArray);
                }

                List<Curve> outputCurves = new List<Curve>();
                foreach (Curve toDubCrv in joinedText)
                {
                    Transform mirror = Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0));
                    Curve toMirrorCrv = toDubCrv.DuplicateCurve();
                    toMirrorCrv.Transform(mirror);
                    if (!toMirrorCrv.IsClosed)
                    {
                        LineCurve mirroredOpenCrvToClose = new LineCurve(toMirrorCrv.PointAtEnd, toMirrorCrv.PointAtStart);
                        outputCurves.Add(mirroredOpenCrvToClose);
                        outputCurves.Add(toMirrorCrv);
                    }
                    else
                    {
                        outputCurves.Add(toMirrorCrv);
                    }
                }
                // getJoinedCurves holds the closed loops of the character; the three cases below
                // branch on how many there are.
                Curve[] getJoinedCurves = Curve.JoinCurves(new List<Curve>(outputCurves));
                List<Curve> getJoinedCurvesList = new List<Curve>();
                getJoinedCurvesList.AddRange(getJoinedCurves);

                // A single loop is extruded segment by segment, the walls are joined, and the open
                // top and bottom are capped. On success this is the result and the method returns;
                // otherwise it falls through to the cases below.
                if (getJoinedCurves.Length == 1)
                {
                    Curve[] expCrv = getJoinedCurves[0].DuplicateSegments();
                    var expBreps = new List<Brep>();
                    foreach (Curve ec in expCrv)
                    {
                        // Each segment becomes its own extruded wall of height distance; segments
                        // whose extrusion fails are skipped, which can leave the wall open and
                        // stop the join from giving one brep.
                        Surface expSrf = Surface.CreateExtrusion(ec, Vector3d.ZAxis * distance);
                        if (expSrf != null) expBreps.Add(expSrf.ToBrep());
                    }
                    Brep[] joinedBreps = Brep.JoinBreps(expBreps, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                    if (joinedBreps != null && joinedBreps.Length == 1)
                    {
                        Brep cappedBrep = joinedBreps[0].CapPlanarHoles(RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                        if (cappedBrep != null)
                        {
                            var cappedBrepList = new List<Brep>();
                            cappedBrepList.Add(cappedBrep.DuplicateBrep());
                            brl = cappedBrepList.ToArray();
                            return;
                        }
                    }
                }

                // Exactly two loops that lie apart (neither inside the other) are extruded and
                // capped one at a time, giving one solid per loop.
                if (getJoinedCurves.Length == 2 && Curve.PlanarClosedCurveRelationship(getJoinedCurvesList[0], getJoinedCurvesList[1], Plane.WorldXY, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance) == RegionContainment.Disjoint)
                {
                    var cappedBrepList = new List<Brep>();
                    foreach (var jc in getJoinedCurvesList)
                    {
                        var expCrv = jc.DuplicateSegments();
                        var expBreps = new List<Brep>();
                        foreach (var ec in expCrv)
                        {
                            var expSrf = Surface.CreateExtrusion(ec, Vector3d.ZAxis * distance);
                            if (expSrf != null) expBreps.Add(expSrf.ToBrep());
                        }
                        var joinedBreps = Brep.JoinBreps(expBreps, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                        if (joinedBreps != null && joinedBreps.Length == 1)
                        {
                            var cappedBrep = joinedBreps[0].CapPlanarHoles(RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                            if (cappedBrep != null)
                            {
                                cappedBrepList.Add(cappedBrep.DuplicateBrep());
                            }
                        }
                    }
                    // This assignment does not return. The general case still runs and replaces
                    // brl when its join succeeds; if it does not succeed, the two capped solids
                    // stored here remain the result.
                    brl = cappedBrepList.ToArray();
                }

                // General case: side walls of every loop, plus the planar faces built from the loops
                // at z = 0 and copies of them at z = distance. CreatePlanarBreps turns a loop nested
                // inside another into a hole, as with the inner ring of an "O".
                var tempExtr = new List<Brep>();
                foreach (Curve jc in getJoinedCurves)
                {
                    Curve[] segments = jc.DuplicateSegments();
                    foreach (Curve cs in segments)
                    {
                        Surface expSrf = Surface.CreateExtrusion(cs, Vector3d.ZAxis * distance);
                        if (expSrf != null) tempExtr.Add(expSrf.ToBrep());
                    }
                }
                Brep[] tempCap = Brep.CreatePlanarBreps(getJoinedCurves);
                foreach (Brep cap in tempCap)
                {
                    Brep pBrep1 = cap.DuplicateBrep();
                    Brep pBrep2 = cap.DuplicateBrep();
                    pBrep2.Translate(0, 0, distance);
                    tempExtr.Add(pBrep1);
                    tempExtr.Add(pBrep2);
                }
                Brep[] joinedTempBreps = Brep.JoinBreps(tempExtr, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                // The result is stored only when everything joins into at most one brep for each
                // planar region, as the regions of a percent sign or an umlaut stay apart.
                if (joinedTempBreps != null && joinedTempBreps.Length >= 1 && joinedTempBreps.Length <= tempCap.Length)
                {
                    var letterExtrusionList = new List<Brep>();
                    letterExtrusionList.AddRange(joinedTempBreps.Select(jb => jb.DuplicateBrep()));
                    brl = letterExtrusionList.ToArray();
                    return;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion statics

        #region methods

        /// <summary>
        /// Builds the text outlines at the origin with GetTextCurve, derives a straight base line
        /// from the text's size and the alignment choices, and lets Geometry.FlowByCurve carry the
        /// curves from that line onto the rail. When an orientation surface is given, the flowed
        /// curves are pulled onto it. Returns false for a null rail, an empty string or any
        /// exception.
        /// </summary>
        public static bool GetTextCurveByCurve(string str, Curve railCrv, string fontName, double textSize,
          double distanceBetweenLetters, FontStyle fontStyle, VerticalAlign vAlign, HorizontalAlign hAlign,
          bool verticalFlip,
          bool horizontalFlip, bool previewFast, Surface orientationSurface, double rotationAngle, ref List<Curve> resultCrv)
        {
            try
            {
                if (railCrv == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(str))
                    return false;

                var modifyCrvl = new List<Curve>();
                // Text comes back with its bounding box's lower corner at the origin, which the
                // base line positions below depend on.
                bool tCrvCreated = GetTextCurve(str, fontName, textSize, distanceBetweenLetters, fontStyle, verticalFlip, horizontalFlip, ref modifyCrvl);

                BoundingBox modifyBBox = default(BoundingBox);
                bool modbBoxCreated = Geometry.GetBoundingBox(modifyCrvl.ToArray(), true, ref modifyBBox);

                // pv_Lx and pv_Ly are the width and height of the text block; the rail length sets
                // the base line's length for all cases except Justify.
                double rCrvLength = railCrv.GetLength();
                double pv_Xr = modifyBBox.Max.X;
                double pv_Xl = modifyBBox.Min.X;
                double pv_Lx = Math.Abs(pv_Xr - pv_Xl);
                double pv_Ym = modifyBBox.Max.Y;
                double pv_Ya = modifyBBox.Min.Y;
                double pv_Ly = Math.Abs(pv_Ym - pv_Ya);
                LineCurve targetCrv = null;
                // Example with rail length 100 and text width 20: Left runs 0 to 100, starting at
                // the text's left edge; Center runs -40 to 60, whose midpoint 10 is the text's
                // midpoint; Right runs -80 to 20, ending at the text's right edge; Justify runs 0
                // to 20, matching the text exactly.
                switch (hAlign)
                {
                    case HorizontalAlign.Left:
                        targetCrv = new LineCurve(new Point3d(0, 0, 0), new Point3d(rCrvLength, 0, 0));
                        break;

                    case HorizontalAlign.Center:
                        targetCrv = new LineCurve(new Point3d(-(rCrvLength / 2.0) + (pv_Lx / 2.0), 0, 0),
                          new Point3d((rCrvLength / 2.0) + (pv_Lx / 2.0), 0, 0));
                        break;

                    case HorizontalAlign.Right:
                        targetCrv = new LineCurve(new Point3d(-rCrvLength + pv_Lx, 0, 0), new Point3d(pv_Lx, 0, 0));
                        break;

                    case HorizontalAlign.Justify:
                        targetCrv = new LineCurve(new Point3d(0, 0, 0), new Point3d(pv_Lx, 0, 0));
                        break;
                }
                // Only an hAlign value outside the four named members leaves targetCrv null.
                if (targetCrv == null)
                {
                    return false;
                }
                Point3d middleLetter = Point3d.Origin;
                // middleLetter receives the same y offset as the base line and is passed to
                // FlowByCurve along with rotationAngle; for Bottom both stay at y = 0.
                switch (vAlign)
                {
                    case VerticalAlign.Top:
                        Transform topAlign = Transform.Translation(0, pv_Ly, 0);
                        middleLetter = new Point3d(0, pv_Ly, 0);
                        targetCrv.Transform(topAlign);
                        break;

                    case VerticalAlign.Center:
                        Transform centerAlign = Transform.Translation(0, pv_Ly / 2.0, 0);
                        middleLetter = new Point3d(0, pv_Ly / 2.0, 0);
                        targetCrv.Transform(centerAlign);
                        break;
                }


                resultCrv.Clear();
                var modifyCrvl2= new List<Curve>();
                modifyCrvl2.AddRange(modifyCrvl);
                // Curves flow from targetCrv to the rail at a tolerance of 0.001 in the active
                // document; the returned list replaces resultCrv.
                resultCrv = Geometry.FlowByCurve(modifyCrvl2, targetCrv.ToNurbsCurve(), railCrv.ToNurbsCurve(), 0.001, RhinoDoc.ActiveDoc, previewFast, rotationAngle, middleLetter, out _);

                // Each flowed curve is pulled onto the surface's first brep face, and one curve
                // may give several pieces; the pulled pieces replace the flowed curves.
                if (orientationSurface != null)
                {
                    var tempList = new List<Curve>();
                    foreach (var cr in resultCrv)
                    {
                        var pkt = cr.PullToBrepFace(orientationSurface.ToBrep().Faces[0], 0.001);
                        tempList.AddRange(pkt);
                    }
                    resultCrv.Clear();
                    resultCrv.AddRange(tempList);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Solid counterpart of GetTextCurveByCurve: it builds extruded letters at the origin with
        /// GetTextBrep, computes the same base line from the block's size and alignment, optionally
        /// centres the solids on the XY plane, and flows them onto the rail. orientationSurface is
        /// not used here. Returns false for a null rail, an empty string or any exception.
        /// </summary>
        public static bool GetTextBrepByCurve(string str, Curve railCrv, string fontName, double textSize,
          double extrudeDistance, double distanceBetweenLetters, FontStyle fontStyle, VerticalAlign vAlign, HorizontalAlign hAlign,
          bool verticalFlip,
          bool horizontalFlip, bool previewFast, Surface orientationSurface, bool bothsides, double rotationAngle, ref List<Brep> resultBrep)
        {
            try
            {
                if (railCrv == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(str))
                    return false;

                var modifyBreps = new List<Brep>();
                GetTextBrep(str, extrudeDistance, fontName, textSize,
                    distanceBetweenLetters, fontStyle, verticalFlip, horizontalFlip, rotationAngle, ref modifyBreps);

                BoundingBox truebBox = default(BoundingBox);
                // Only the X and Y extents of this box feed the alignment below, so the later
                // shift along Z for bothsides does not change it.
                bool modifybBoxCreated = Geometry.GetBoundingBox(modifyBreps.ToArray(), true, ref truebBox);

                double rCrvLength = railCrv.GetLength();
                double box_Xr = truebBox.Max.X;
                double box_Xl = truebBox.Min.X;
                double box_Lx = Math.Abs(box_Xr - box_Xl);
                double box_Ym = truebBox.Max.Y;
                double box_Ya = truebBox.Min.Y;
                double box_Ly = Math.Abs(box_Ym - box_Ya);
                LineCurve targetCrv = null;
                // Same placement rules as the curve version; with rail length 100 and text width
                // 20, Center gives a base line from -40 to 60.
                switch (hAlign)
                {
                    case HorizontalAlign.Left:
                        targetCrv = new LineCurve(new Point3d(0, 0, 0), new Point3d(rCrvLength, 0, 0));
                        break;

                    case HorizontalAlign.Center:
                        targetCrv = new LineCurve(new Point3d(-(rCrvLength / 2) + (box_Lx / 2), 0, 0),
                          new Point3d((rCrvLength / 2) + (box_Lx / 2), 0, 0));
                        break;

                    case HorizontalAlign.Right:
                        targetCrv = new LineCurve(new Point3d(-rCrvLength + box_Lx, 0, 0), new Point3d(box_Lx, 0, 0));
                        break;

                    case HorizontalAlign.Justify:
                        targetCrv = new LineCurve(new Point3d(0, 0, 0), new Point3d(box_Lx, 0, 0));
                        break;
                }
                if (targetCrv == null)
                {
                    return false;
                }
                Point3d middleSymbol = Point3d.Origin;
                switch (vAlign)
                {
                    case VerticalAlign.Top:
                        Transform topAlign = Transform.Translation(0, box_Ly, 0);
                        middleSymbol = new Point3d(0, box_Ly, 0);
                        targetCrv.Transform(topAlign);
                        break;

                    case VerticalAlign.Center:
                        Transform centerAlign = Transform.Translation(0, box_Ly / 2, 0);
                        middleSymbol = new Point3d(0, box_Ly / 2, 0);
                        targetCrv.Transform(centerAlign);
                        break;
                }
                resultBrep.Clear();
                var modifyBreps2 = new List<Brep>();
                modifyBreps2.AddRange(modifyBreps);
                // Moves each solid down by half the extrusion height so it straddles the base
                // plane; with extrudeDistance 4 a solid spanning z 0 to 4 ends up spanning -2 to
                // 2.
                if (bothsides)
                {
                    var translation = Transform.Translation(-Vector3d.ZAxis * (extrudeDistance / 2.0));
                    var bothSidesBreps = new List<Brep>();
                    foreach (var b in modifyBreps)
                    {
                        var dupeBrep = b.DuplicateBrep();
                        dupeBrep.Transform(translation);
                        bothSidesBreps.Add(dupeBrep);
                    }
                    modifyBreps.Clear();
                    modifyBreps.AddRange(bothSidesBreps);
                }
                // modifyBreps, shifted or not, is what gets flowed; the result replaces
                // resultBrep.
                resultBrep = Geometry.FlowByCurve(modifyBreps, targetCrv.ToNurbsCurve(), railCrv.ToNurbsCurve(), 0.001, RhinoDoc.ActiveDoc, previewFast, rotationAngle, middleSymbol, out _);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Lays out the outlines of each character from left to right, spacing them by the gap plus
        /// each letter's width. It then applies the optional mirrors about the block centre and
        /// moves the block's lower corner to the origin. resultCrv is replaced by a new list, and
        /// false is returned for an empty string, a null string (the exception is caught) or any
        /// other failure.
        /// </summary>
        public static bool GetTextCurve(string str, string fontName, double textSize, double distanceBetweenLetters,
          FontStyle fontStyle, bool verticalFlip, bool horizontalFlip, ref List<Curve> resultCrv)
        {
            try
            {
                char[] chArray = str.ToCharArray();
                if (chArray.Length < 1)
                    return false;

                // A new list is assigned, so curves the caller already had in its list are not
                // part of the result.
                resultCrv = new List<Curve>();
                double offsetInTextX = 0;
                foreach (char c in chArray)
                {
                    List<Curve> letterCrvs = new List<Curve>();
                    GetLetterAsCurve(c, fontName, textSize, fontStyle, ref letterCrvs);

                    BoundingBox letterBBox = BoundingBox.Unset;
                    Geometry.GetBoundingBox(letterCrvs.ToArray(), true, ref letterBBox);

                    // Shifts the letter so its left edge lands on the running offset. With widths
                    // 5 and 7 and a gap of 1, the first letter spans 0 to 5, the offset becomes 6,
                    // and the second spans 6 to 13.
                    Vector3d translation = new Vector3d(offsetInTextX - letterBBox.Min.X, 0, 0);
                    Transform move = Transform.Translation(translation);
                    foreach (Curve letterCrv in letterCrvs)
                    {
                        letterCrv.Transform(move);
                        resultCrv.Add(letterCrv);
                    }

                    offsetInTextX = offsetInTextX + distanceBetweenLetters + (letterBBox.Max.X - letterBBox.Min.X);
                }

                // This box of the whole text serves as the mirror centre and as the final move to
                // the origin.
                BoundingBox refTextBBox = default(BoundingBox);
                Geometry.GetBoundingBox(resultCrv.ToArray(), true, ref refTextBBox);

                // A mirror plane with normal X through the box centre reverses the text left to
                // right; the box keeps its extents, so refTextBBox is still valid afterwards.
                if (verticalFlip)
                {
                    for (int i = 0; i < resultCrv.Count; i++)
                    {
                        Curve toMirrorCrv = resultCrv[i].DuplicateCurve();
                        toMirrorCrv.Transform(Transform.Mirror(refTextBBox.Center, new Vector3d(1, 0, 0)));
                        resultCrv[i] = toMirrorCrv;
                    }
                }

                // A mirror plane with normal Y through the box centre turns the text upside down,
                // again without changing the box.
                if (horizontalFlip)
                {
                    for (int i = 0; i < resultCrv.Count; i++)
                    {
                        Curve toMirrorCrv = resultCrv[i].DuplicateCurve();
                        toMirrorCrv.Transform(Transform.Mirror(refTextBBox.Center, new Vector3d(0, 1, 0)));
                        resultCrv[i] = toMirrorCrv;
                    }
                }

                // Moving by the box's minimum corner puts the text's lower-left corner at the
                // origin, the point where the base lines in the ByCurve methods begin.
                Vector3d offsetInWorldAbs = new Vector3d(refTextBBox.Min);
                var moveToWorldOrigin = Transform.Translation(-offsetInWorldAbs);

                for (int i = 0; i < resultCrv.Count; i++)
                {
                    Curve toMoveCrv = resultCrv[i].DuplicateCurve();
                    toMoveCrv.Transform(moveToWorldOrigin);
                    resultCrv[i] = toMoveCrv;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Solid version of GetTextCurve: each character's solids from GetLetterAsBrep are placed
        /// at the running offset, then the block is mirrored as requested and moved so its lower
        /// corner sits at the origin. rotationAngle is accepted but not used in this method.
        /// resultBreps is replaced, and false is returned for an empty string or any exception.
        /// </summary>
        public static bool GetTextBrep(string str, double distance, string fontName, double textSize,
          double distanceBetweenLetters, FontStyle fontStyle,
          bool verticalFlip, bool horizontalFlip, double rotationAngle, ref List<Brep> resultBreps)
        {
            try
            {
                char[] chArray = str.ToCharArray();
                if (chArray.Length < 1)
                {
                    return false;
                }
                resultBreps = new List<Brep>();
                double offsetInTextX = 0;
                foreach (char c in chArray)
                {
                    Brep[] letterBreps = null;
                    GetLetterAsBrep(c, distance, fontName, textSize, fontStyle, ref letterBreps);

                    // A character with no solid, such as one whose outline yields nothing, still
                    // advances the offset by the gap, so it appears as a space of that width.
                    if (letterBreps == null)
                    {
                        offsetInTextX = offsetInTextX + (distanceBetweenLetters);
                        continue;
                    }

                    BoundingBox letterBBox = BoundingBox.Empty;
                    Geometry.GetBoundingBox(letterBreps, true, ref letterBBox);

                    // As in GetTextCurve, the letter's left edge is moved to the running offset.
                    // The duplicates are transformed so the arrays from GetLetterAsBrep are not
                    // changed.
                    Vector3d translation = new Vector3d(offsetInTextX - letterBBox.Min.X, 0, 0);
                    Transform move = Transform.Translation(translation);
                    var letterBrepList = new List<Brep>();
                    foreach (Brep letterBrep in letterBreps)
                    {
                        var tempList = letterBrep.DuplicateBrep();
                        tempList.Transform(move);
                        letterBrepList.Add(tempList);
                    }
                    letterBreps = letterBrepList.ToArray();
                    offsetInTextX = offsetInTextX + (distanceBetweenLetters)+(letterBBox.Max.X - letterBBox.Min.X);
                    resultBreps.AddRange(letterBreps);
                }
                // The box spans every letter placed above and drives both mirrors and the final
                // move to the origin.
                BoundingBox refTextBBox = BoundingBox.Unset;
                Geometry.GetBoundingBox(resultBreps.ToArray(), true, ref refTextBBox);

                if (verticalFlip)
                {
                    for (int i = 0; i < resultBreps.Count; i++)
                    {
                        var tempBrep = resultBreps[i].DuplicateBrep();
                        // Mirroring about the box centre reverses the block left to right and
                        // leaves its extents unchanged.
                        tempBrep.Transform(Transform.Mirror(refTextBBox.Center, new Vector3d(1, 0, 0)));
                        resultBreps[i] = tempBrep;
                    }
                }

                if (horizontalFlip)
                {
                    for (int i = 0; i < resultBreps.Count; i++)
                    {
                        var tempBrep = resultBreps[i].DuplicateBrep();
                        // Plane normal Y through the centre turns the block upside down without
                        // moving its box.
                        tempBrep.Transform(Transform.Mirror(refTextBBox.Center, new Vector3d(0, 1, 0)));
                        resultBreps[i] = tempBrep;
                    }
                }

                // After this move the block's minimum corner, including its lowest Z, lies at the
                // origin.
                Vector3d offsetInWorldAbs = new Vector3d(refTextBBox.Min);
                var moveToWorldOrigin = Transform.Translation(-offsetInWorldAbs);

                for (int i = 0; i < resultBreps.Count; i++)
                {
                    var toMoveBrep = resultBreps[i].DuplicateBrep();
                    toMoveBrep.Transform(moveToWorldOrigin);
                    resultBreps[i] = toMoveBrep;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion methods
    }
}
