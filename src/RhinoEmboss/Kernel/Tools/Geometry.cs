namespace RhinoEmboss.Kernel.Tools
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;

  using Rhino;
  using Rhino.Geometry;

  /// <summary>
  /// Contains useful geometry utility methods
  /// </summary>
  public static class Geometry
  {
    /// <summary>
    /// Flow a collection of curves by using two elastic curves as guides.
    /// </summary>
    /// <param name="myCurves">Collection of curves that is to be flowed.</param>
    /// <param name="originCrv">The original state curve.</param>
    /// <param name="targetCrv">The target curve (new state).</param>
    /// <param name="tolerance">Absolute tolerance to be used for the blending.</param>
    /// <param name="previewFast">Use to display preview (fast).</param>
    /// <param name="rotationAngle">Rotation angle in degrees around the X axis.</param>
    /// <param name="rotationPoint">Center of the rotation.</param>
    /// <param name="myPlanes">Mapping planes at each of the successfully flowed curves</param>
    /// <returns>A list of flowed curves.</returns>
    public static List<Curve> FlowByCurve(IEnumerable<Curve> myCurves, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, bool previewFast, double rotationAngle, Point3d rotationPoint, out List<Plane> myPlanes)
    {
      myPlanes = new List<Plane>();
      if ((null == myCurves) || (null == originCrv) || (null == targetCrv))
      {
        return null;
      }

      // Both guides are rebuilt to 20 control points at degree 3, with end tangents kept, so the
      // morph always blends two curves of the same structure whatever the inputs were.
      originCrv = originCrv.Rebuild(20, 3, true);
      targetCrv = targetCrv.Rebuild(20, 3, true);

      MorphControl morph = new MorphControl(originCrv, targetCrv)
          {
            PreserveStructure = true
          };

      // The blend tolerance is never finer than the active document's model absolute tolerance.
      if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
      {
        tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      }

      morph.SpaceMorphTolerance = tolerance;
      morph.QuickPreview = previewFast;
      var myPlaneList = new List<Plane>();
      // The curves are walked three times below, so a lazy sequence is turned into an array once
      // instead of being enumerated repeatedly.
      var myCrvArr = myCurves as Curve[] ?? myCurves.ToArray();
      foreach (var c in myCrvArr)
      {
        // find plane of polylines (on the "charboard" they should always be on XY plane)
        Plane pl;
        // Curves that are not planar add no plane, so myPlanes can be shorter than the input and
        // its indices need not match the curve indices.
        if (c.TryGetPlane(out pl))
        {
          // fix point for plane and two points on X and Y axes
          Point3d myPt0 = new Point3d(pl.Origin), myPt1 = new Point3d(pl.Origin), myPt2 = new Point3d(pl.Origin);
          // The two points sit one unit along the plane's X and Y axes. For an XY plane at (2,3,0)
          // they are (3,3,0) and (2,4,0).
          myPt1.Transform(Rhino.Geometry.Transform.Translation(pl.XAxis * 1.0));
          myPt2.Transform(Rhino.Geometry.Transform.Translation(pl.YAxis * 1.0));

          // create two curves from original one
          LineCurve myCrv0 = new LineCurve(myPt0, myPt1);
          LineCurve myCrv1 = new LineCurve(myPt0, myPt2);

          // flow/blend
          bool wasSuccess0 = morph.Morph(myCrv0);
          // Morph bends the two line curves in place, so their end points now describe the frame
          // at that spot after the flow. The planes come from the curves before rotation.
          bool wasSuccess1 = morph.Morph(myCrv1);

          // compute a plane from morphed points
          Plane planeResult = new Plane(myCrv0.PointAtStart, myCrv0.PointAtEnd, myCrv1.PointAtEnd);
          myPlaneList.Add(planeResult);
        }
      }

      myPlanes.Clear();
      myPlanes.AddRange(myPlaneList);

      // rotate around point in normal
      {
        // bounding box around curves
        BoundingBox bbox = BoundingBox.Empty;
        foreach (var c in myCrvArr)
        {
          bbox.Union(c.GetBoundingBox(true));
        }

        // apply rotation
        var myRotatedCrvs = new List<Curve>();
        foreach (var c in myCrvArr)
        {
          // Each curve is duplicated so the caller's curves keep their original position.
          var cNew = c.DuplicateCurve();
          // The angle is given in degrees and turned about the world X axis through rotationPoint.
          // For example, 90 becomes π/2 radians.
          cNew.Rotate(Rhino.RhinoMath.ToRadians(rotationAngle), Vector3d.XAxis, rotationPoint);
          myRotatedCrvs.Add(cNew);
        }

        // Morph changes each rotated copy in place and returns success. Failed curves are left
        // out, so the result can be shorter than the input and no longer match myPlanes.
        return myRotatedCrvs.Where(morph.Morph).ToList();
      }
    }

    /// <summary>
    /// Flow a collection of curves by using two elastic curves as guides.
    /// </summary>
    /// <param name="myCurves">Collection of curves that is to be flowed.</param>
    /// <param name="originCrv">The original state curve.</param>
    /// <param name="targetCrv">The target curve (new state).</param>
    /// <param name="tolerance">Absolute tolerance to be used for the blending.</param>
    /// <param name="doc">Active Rhino document.</param>
    /// <param name="previewFast">Use to display preview (fast).</param>
    /// <returns>A list of flowed curves.</returns>
    public static List<Curve> FlowByCurve(IEnumerable<Curve> myCurves, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast)
    {
      if ((null == myCurves) || (null == originCrv) || (null == targetCrv))
      {
        return null;
      }

      // A fast preview rebuilds the guides with 50 control points, and the full flow uses 20.
      int numSegs = previewFast ? 50 : 20;

      originCrv = originCrv.Rebuild(numSegs, 3, true);
      targetCrv = targetCrv.Rebuild(numSegs, 3, true);

      MorphControl morph = new MorphControl(originCrv, targetCrv)
      {
        PreserveStructure = true
      };

      if (tolerance < doc.ModelAbsoluteTolerance)
      {
        tolerance = doc.ModelAbsoluteTolerance;
      }

      morph.SpaceMorphTolerance = tolerance;
      morph.QuickPreview = previewFast;

      // apply transformation(s)
      var myCrvs = new List<Curve>();
      foreach (var item in myCurves)
      {
        // The caller's curves are morphed directly without copies. Only those reported as
        // successful are returned.
        if (morph.Morph(item))
        {
          myCrvs.Add(item);
        }
      }

      return myCrvs;
    }

    /// <summary>
    /// Convert a polyline to array of <see cref="PointF"/>
    /// </summary>
    /// <param name="polyline">Polyline instance created with 'ConvertToPolyLine' method.</param>
    /// <param name="pixelMm">Pixel to mm ratio of saved image file.</param>
    /// <param name="bbox">Bounding box of model preview.</param>
    /// <returns>An array representation of 2d points.</returns>
    public static PointF[] PolylineToPointArray(Polyline polyline, double pixelMm, BoundingBox bbox)
    {
      var points = new List<PointF>();
      // Polyline is a reference type, so these transforms change the caller's polyline. The
      // translation puts the bounding box minimum corner at the origin.
      polyline.Transform(Transform.Translation(-bbox.Min.X, -bbox.Min.Y, 0));
      double scaleFactor = 1.0 / pixelMm;
      // Dividing by the mm-per-pixel ratio gives pixel coordinates. With pixelMm 0.1, a point 5 mm
      // by 2 mm from bbox.Min becomes (50, 20). Z is scaled too but then dropped.
      polyline.Transform(Transform.Scale(Plane.WorldXY, scaleFactor, scaleFactor, scaleFactor));
      foreach (var point in polyline)
      {
            points.Add(new PointF((float)point.X, (float)point.Y));
        }

      // A closed polyline repeats its first point at the end, and only one copy is kept. points[0]
      // needs at least one vertex, so an empty polyline throws here.
      if (points[0] == points[points.Count - 1])
      {
          points.RemoveAt(points.Count - 1);
        }

      return points.ToArray();
    }

    /// <summary>
    /// Bounding box for array of curves.
    /// </summary>
    /// <param name="curves">Array of curves.</param>
    /// <param name="accurate">Use true for an accurate bounding box, false for a fast, but possibly sloppy one.</param>
    /// <param name="boundingBox"> Reference to a bounding box for the object - if invalid, object's bounding box is returned.</param>
    /// <returns>Outputs the bounding box and returns <strong>true</strong>, or <strong>false</strong> if invalid bounding box.</returns>
    public static bool GetBoundingBox(Curve[] curves, bool accurate, ref BoundingBox boundingBox)
    {
      try
      {
        if (null == curves)
        {
          return false;
        }

        if (curves.Length < 1)
        {
          return false;
        }

        // Starting from Unset makes the first Union take the first box. The incoming value is
        // replaced, not extended. Any exception thrown while collecting the boxes gives false.
        boundingBox = BoundingBox.Unset;
        foreach (var c in curves)
        {
          boundingBox.Union(c.GetBoundingBox(accurate));
        }

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Bounding box for an array of breps.
    /// </summary>
    /// <param name="breps">Array of breps.</param>
    /// <param name="accurate">Use true for an accurate bounding box, false for a fast, but possibly sloppy one.</param>
    /// <param name="boundingBox">Reference to a bounding box for the object - if invalid, object's bounding box is returned.</param>
    /// <returns>Outputs the bounding box and returns <strong>true</strong>, or <strong>false</strong> if invalid bounding box.</returns>
    public static bool GetBoundingBox(Brep[] breps, bool accurate, ref BoundingBox boundingBox)
    {
      try
      {
        if (null == breps)
        {
          return false;
        }

        if (breps.Length < 1)
        {
          return false;
        }

        // Starting from Unset makes the first Union take the first box. The incoming value is
        // replaced, not extended.
        boundingBox = BoundingBox.Unset;
        foreach (var brep in breps)
        {
          boundingBox.Union(brep.GetBoundingBox(accurate));
        }

        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Flow a collection of brep by using two elastic curves as guides.
    /// </summary>
    /// <param name="myBreps">Collection of brep that is to be flowed.</param>
    /// <param name="originCrv">The original state curve.</param>
    /// <param name="targetCrv">The target curve (new state).</param>
    /// <param name="tolerance">Absolute tolerance to be used for the blending.</param>
    /// <param name="doc">Active Rhino document.</param>
    /// <param name="previewFast">Use to display preview (fast).</param>
    /// <param name="myPlanes">Mapping planes at each of the successfully flowed curves</param>
    /// <returns>A list of flowed breps.</returns>
    public static List<Brep> FlowByCurve(IEnumerable<Brep> myBreps, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast, out List<Plane> myPlanes)
    {
      myPlanes = new List<Plane>();
      if ((null == myBreps) || (null == originCrv) || (null == targetCrv))
      {
        return null;
      }

      var myBreps2 = new List<Brep>();
      foreach (var brep in myBreps)
      {
         // Copies are morphed so the caller's breps are not changed.
         myBreps2.Add(brep.DuplicateBrep());
      }
      originCrv = originCrv.Rebuild(100, 3, true);
      targetCrv = targetCrv.Rebuild(100, 3, true);

      MorphControl morph = new MorphControl(originCrv, targetCrv)
      {
        PreserveStructure = true
      };

      if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
      {
        tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      }

      morph.SpaceMorphTolerance = tolerance;
      morph.QuickPreview = false;

      // morph whole collection
      foreach (var item in myBreps2)
      {
        // The success flag is not checked, so every copy is returned whether or not its morph
        // worked. myPlanes is always left empty.
        bool wasSuccess = morph.Morph(item);
      }

      return myBreps2;
    }

    public static List<Brep> FlowByCurve(IEnumerable<Brep> myBreps, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast, double rotationAngle, Point3d rotationPoint, out List<Plane> myPlanes)
    {
        myPlanes = new List<Plane>();
        if ((null == myBreps) || (null == originCrv) || (null == targetCrv))
        {
            return null;
        }

        var breps = new List<Brep>();
        foreach ( var brep in myBreps)
        {
            // The copy is rotated, so the caller's brep keeps its position.
            var rotated = brep.DuplicateBrep();
            rotated.Rotate(Rhino.RhinoMath.ToRadians ( rotationAngle), Vector3d.XAxis, rotationPoint);
            breps.Add(rotated);
        }

        originCrv = originCrv.Rebuild(40, 3, true);
        targetCrv = targetCrv.Rebuild(40, 3, true);

        var morph = new MorphControl(originCrv, targetCrv)
        {
            PreserveStructure = true
        };

        if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
        {
            tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
        }

        morph.SpaceMorphTolerance = tolerance;
        morph.QuickPreview = false;

      // Breps whose morph fails are dropped from the result.
      return breps.Where(morph.Morph).ToList();
    }

    public static List<Brep> FlowByCurve2(Surface surface, IEnumerable<Brep> myBreps, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast, out List<Plane> myPlanes)
    {
      myPlanes = new List<Plane>();
      if ((null == myBreps) || (null == originCrv) || (null == targetCrv))
      {
        return null;
      }

      var breps = new List<Brep>();
      foreach (var brep in myBreps)
      {
        breps.Add(brep.DuplicateBrep());
      }

      originCrv = originCrv.Rebuild(40, 3, true);
      targetCrv = targetCrv.Rebuild(40, 3, true);

      var morph = new MorphControl(originCrv, targetCrv)
      {
        PreserveStructure = true
      };

      if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
      {
        tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      }

      morph.SpaceMorphTolerance = tolerance;
      morph.QuickPreview = false;

      var b = breps.Where(morph.Morph).ToList();

      var myList = new List < Brep >();
      for (int i = 0; i < b.Count; i ++)
      {
          var br = b[i].DuplicateBrep();
          var centroid = br.GetBoundingBox(true).Center;
          double u, v;
          var closest = surface.ClosestPoint(centroid, out u, out v);
          var normal = surface.NormalAt(u, v);
          // Each morphed brep is rotated about its bounding-box centre. The rotation turns the
          // normal of its first face, taken at the middle of that face's domain, onto the surface
          // normal at the point closest to the centre.
          var plane = new Plane(centroid, normal);

          // find plane of surface at that point with normal
          var normal0 = br.Faces[0].NormalAt(br.Faces[0].Domain(0).Mid, br.Faces[0].Domain(1).Mid);

          // rotate to correct plane
          var xform = Transform.Rotation(normal0, normal, centroid);

          // transform first object
          var success = br.Transform(xform);

          // Each item is a further copy of the morphed brep, so the list returned by the morph is
          // not changed.
          myList.Add(br);
      }

      return myList;
    }

      public static Mesh FlowByCurve(Mesh mesh, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast, out List<Plane> myPlanes)
      {
          // The mesh is duplicated before morphing, and a null mesh gives null. The morph result
          // is not checked, so the copy is returned even if the morph fails.
          var m = null == mesh ? null : mesh.DuplicateMesh();
          myPlanes = new List<Plane>();
          if ((null == m) || (null == originCrv) || (null == targetCrv))
          {
              return null;
          }

          originCrv = originCrv.Rebuild(20, 3, true);
          targetCrv = targetCrv.Rebuild(20, 3, true);

          var morph = new MorphControl(originCrv, targetCrv)
          {
              PreserveStructure = true
          };

          if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
          {
              tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
          }

          morph.SpaceMorphTolerance = tolerance;
          morph.QuickPreview = previewFast;

          var b = morph.Morph(m);

          return m;
      }


    public static List<Curve> FlowByCurve(IEnumerable<Curve> myCurves, NurbsCurve originCrv, NurbsCurve targetCrv, double tolerance, RhinoDoc doc, bool previewFast, double rotationAngle, Point3d rotationPoint, out List<Plane> myPlanes)
    {
      myPlanes = new List<Plane>();
      if ((null == myCurves) || (null == originCrv) || (null == targetCrv))
      {
        return null;
      }

      originCrv = originCrv.Rebuild(20, 3, true);
      targetCrv = targetCrv.Rebuild(20, 3, true);

      MorphControl morph = new MorphControl(originCrv, targetCrv)
      {
        PreserveStructure = true
      };

      if (tolerance < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
      {
        tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
      }

      morph.SpaceMorphTolerance = tolerance;
      morph.QuickPreview = previewFast;
      var myPlaneList = new List<Plane>();
      var myCrvArr = myCurves as Curve[] ?? myCurves.ToArray();
      foreach (var c in myCrvArr)
      {
        // find plane of polylines (on the "charboard" they should always be on XY plane)
        Plane pl;
        if (c.TryGetPlane(out pl))
        {
          // fix point for plane and two points on X and Y axes
          Point3d myPt0 = new Point3d(pl.Origin), myPt1 = new Point3d(pl.Origin), myPt2 = new Point3d(pl.Origin);
          myPt1.Transform(Rhino.Geometry.Transform.Translation(pl.XAxis * 1.0));
          myPt2.Transform(Rhino.Geometry.Transform.Translation(pl.YAxis * 1.0));

          // create two curves from original one
          LineCurve myCrv0 = new LineCurve(myPt0, myPt1);
          LineCurve myCrv1 = new LineCurve(myPt0, myPt2);

          // flow/blend
          bool wasSuccess0 = morph.Morph(myCrv0);
          bool wasSuccess1 = morph.Morph(myCrv1);

          // compute a plane from morphed points
          Plane planeResult = new Plane(myCrv0.PointAtStart, myCrv0.PointAtEnd, myCrv1.PointAtEnd);
          myPlaneList.Add(planeResult);
        }
      }

      myPlanes.Clear();
      myPlanes.AddRange(myPlaneList);

      // rotate around point in normal
      {
        // bounding box around curves
        BoundingBox bbox = BoundingBox.Empty;
        foreach (var c in myCrvArr)
        {
          bbox.Union(c.GetBoundingBox(true));
        }

        // apply rotation
        var myRotatedCrvs = new List<Curve>();
        foreach (var c in myCrvArr)
        {
          var cNew = c.DuplicateCurve();
          cNew.Rotate(Rhino.RhinoMath.ToRadians(rotationAngle), Vector3d.XAxis, rotationPoint);
          myRotatedCrvs.Add(cNew);
        }

        return myRotatedCrvs.Where(morph.Morph).ToList();
      }
    }

    /// <summary>
    /// Rotate a flat surface (XY) onto another surface, by UV mapping.
    /// </summary>
    /// <param name="surface1">The destination surface for the transformation</param>
    /// <param name="surface2">The source surface being transformed</param>
    /// <param name="flipU">True to flip source surface, false to leave.</param>
    /// <param name="flipV">True to flip source surface, false to leave.</param>
    /// <param name="flipW">True to flip direction of UV field.</param>
    /// <param name="meshOriginal">Source mesh geometry.</param>
    /// <param name="meshResult">Output mesh resulting from UV map.</param>
    /// <returns>True if successful.</returns>
    public static bool FlowMesh(Surface surface1, Surface surface2, bool flipU, bool flipV, bool flipW, Mesh meshOriginal, out Mesh meshResult)
    {
      meshResult = new Mesh();
      if (null == surface1)
      {
        return false;
      }

      if (null == surface2)
      {
        return false;
      }

      if (null == meshOriginal)
      {
        return false;
      }

      // duplicate original
      meshResult = meshOriginal.DuplicateMesh();

      // for each vertex - move to surface
      for (int i = 0; i < meshResult.Vertices.Count; i ++)
      {
        var vert = new Point3d(meshResult.Vertices[i]);

        // find u,v of original surface closest to original poin
        double u, v;
        // u and v are the parameters on surface1 of the point closest to the vertex.
        var pointOnSurface = surface1.ClosestPoint(vert, out u, out v);

        // flip direction of UV field
        double u1 = surface1.Domain(0).NormalizedParameterAt(u);
        // Normalised parameters run from 0 to 1, so two surfaces with different domains line up.
        // For u domain [10,30], u = 15 gives 0.25. With flipU this becomes 0.75, which maps to 1.5
        // on a surface2 domain of [0,2].
        double v1 = surface1.Domain(1).NormalizedParameterAt(v);
        if (flipU)
        {
          // For a value in [0,1] this equals 1 − u1 and mirrors the parameter.
          u1 = Math.Abs(u1 - 1);
        }

        if (flipV)
        {
          v1 = Math.Abs(v1 - 1);
        }

        double u2 = surface2.Domain(0).ParameterAt(u1);
        double v2 = surface2.Domain(1).ParameterAt(v1);

        // find normals at both points
        Plane surfaceNormal1, surfaceNormal2;
        bool result1 = surface1.FrameAt(u, v, out surfaceNormal1);
        // PlaneToPlane carries the vertex from the frame on surface1 into the frame on surface2,
        // so its offset from surface1, including its height along the normal, is kept. Vertices
        // are stored back as floats.
        bool result2 = surface2.FrameAt(u2, v2, out surfaceNormal2);

        // flip direction of 'up'
        if (flipW)
        {
          surfaceNormal2.Flip();
        }

        // create transformation
        var xform = Transform.PlaneToPlane(surfaceNormal1, surfaceNormal2);

        // transform existing vertex
        vert.Transform(xform);

        // assign to original mesh
        meshResult.Vertices[i] = new Point3f((float)vert.X, (float)vert.Y, (float)vert.Z);
      }

      // return status of result
      return meshResult.IsValid;
    }

      /// <summary>
      /// Converts a GUID to a surface by invoking the Rhino script 'SelSrfUntrim'.
      /// </summary>
      /// <param name="objectID">GUID of object.</param>
      /// <param name="surfaceTarget">Surface matching passed GUID.</param>
      /// <returns>True if surface retrieved.</returns>
      public static bool Smash(Guid objectID, out Surface surfaceTarget)
      {
          var cmd = string.Format("_-SelSrfUntrim {0} _Enter", objectID);
          surfaceTarget = null;

          // execute Rhino script
          var result = RhinoApp.RunScript(cmd, true);

          // get result
          if (result)
          {
              // The first object in the document's list is taken to be the one the command
              // produced. An empty list throws here.
              var objects = RhinoDoc.ActiveDoc.Objects.GetObjectList(Rhino.DocObjects.ObjectType.AnyObject);
              List<Rhino.DocObjects.RhinoObject> myObjs = new List<Rhino.DocObjects.RhinoObject>(objects);
              var selId = myObjs[0].Id; // new object returned from rhino script
              var myObj = RhinoDoc.ActiveDoc.Objects.Find(selId);
              if (myObj.Geometry is Rhino.Geometry.Brep)
              {
                  var brep = myObj.Geometry as Rhino.Geometry.Brep;
                  // Only a brep with exactly one surface is accepted. That object is then deleted
                  // quietly from the document, and true is returned.
                  if (brep.Surfaces.Count == 1)
                  {
                      // get surface
                      surfaceTarget = brep.Surfaces[0];

                      // delete original breps from model
                      RhinoDoc.ActiveDoc.Objects.Delete(selId, true);
                      return true;
                  }
              }
          }

          return false;
      }

    /// <summary>
    /// Reduce a Polyline by breaking maximum deviation between points by filtering using the Douglas Peucker algorithm
    /// </summary>
    /// <param name="curve">Polyline to reduce.</param>
    /// <param name="tolerance">Maximum allowed deviation.</param>
    /// <returns>The reduced polyline.</returns>
    public static Polyline DouglasPeuckerReduction(Polyline curve, double tolerance)
    {
      // convert to list of PointSimplify
      var points = new List<PointSimplify>();
      // Only X and Y are used, so the reduced polyline always lies at Z = 0.
      var myPointsArr = curve.ToArray();
      foreach (var point in myPointsArr)
      {
        var pt = new PointSimplify(point.X, point.Y);
        points.Add(pt);
      }

      var reducedPoints = DouglasPeuckerReduction(points, tolerance);

      // convert back
      var myPointCollection = new List<Point3d>();
      foreach (var pf in reducedPoints)
      {
        myPointCollection.Add(new Point3d(pf.X, pf.Y, 0));
      }

      var myNewCurve = new Polyline(myPointCollection);

      // if curve is closed but points are not equal, make it so
      if (myNewCurve.Count > 2)
      {
        var myPoint = myNewCurve[myNewCurve.Count - 1];
        // If the ends are within model tolerance of each other, the last point is set exactly to
        // the first so the curve closes.
        if (myPoint.DistanceTo(myNewCurve[0]) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
        {
          myNewCurve[myNewCurve.Count - 1] = myNewCurve[0];
        }
      }

      return myNewCurve;
    }

    public static List<PointSimplify> DouglasPeuckerReduction(List<PointSimplify> points, double tolerance)
    {
      // Lists with fewer than 30 points are returned unchanged as the same instance.
      if (null == points || points.Count < 30)
      {
        return points;
      }

      var firstPoint = 0;
      var lastPoint = points.Count - 1;
      var pointIndexsToKeep = new List<int>();

      // Add the first and last index to the keepers
      pointIndexsToKeep.Add(firstPoint);
      // The original last index stays a keeper. The loop below only moves the search end back past
      // points equal to the first, because equal end points would make PerpendicularDistance
      // divide by zero.
      pointIndexsToKeep.Add(lastPoint);

      // The first and the last point cannot be the same
      while (points[firstPoint].Equals(points[lastPoint]))
      {
        lastPoint--;
      }

      DouglasPeuckerReduction(points, firstPoint, lastPoint, tolerance, ref pointIndexsToKeep);

      var returnPoints = new List<PointSimplify>();
      // The indices are sorted so the kept points follow their original order.
      pointIndexsToKeep.Sort();
      foreach (int index in pointIndexsToKeep)
      {
        returnPoints.Add(points[index]);
      }

      return returnPoints;
    }

    private static void DouglasPeuckerReduction(List<PointSimplify> points, int firstPoint, int lastPoint, Double tolerance, ref List<int> pointIndexsToKeep)
    {
      Double maxDistance = 0;
      int indexFarthest = 0;

      // lastPoint itself is not measured. firstPoint is measured but its distance is always 0.
      for (int index = firstPoint; index < lastPoint; index++)
      {
        Double distance = PerpendicularDistance(points[firstPoint], points[lastPoint], points[index]);
        if (distance > maxDistance)
        {
          maxDistance = distance;
          indexFarthest = index;
        }
      }

      // indexFarthest stays 0 when no point lies beyond zero distance, so this test also ends the
      // recursion.
      if (maxDistance > tolerance && indexFarthest != 0)
      {
        //Add the largest point that exceeds the tolerance
        pointIndexsToKeep.Add(indexFarthest);

        // Both halves share the farthest point as an end, and it is added only once.
        DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
        DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
      }
    }

    public static Double PerpendicularDistance(PointSimplify point1, PointSimplify point2, PointSimplify point)
    {
      //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
      //Base = v((x1-x2)²+(x1-x2)²)                               *Base of Triangle*
      //Area = .5*Base*H                                          *Solve for height
      //Height = Area/.5/Base

      Double area = Math.Abs(.5 * (point1.X * point2.Y + point2.X * point.Y + point.X * point1.Y - point2.X * point1.Y - point.X * point2.Y - point1.X * point.Y));
      // If point1 equals point2, the base is 0 and the height becomes NaN or infinity.
      Double bottom = Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
      // Height is twice the area divided by the base. For (0,0), (4,0) and (1,3), the area is 6,
      // the base is 4 and the height is 3.
      Double height = area / bottom * 2;

      return height;
    }

    /// <summary>
    /// Pt holds a 2D profile point, and IsBreak flags it as a break point.
    /// </summary>
    [Serializable]
    public struct ProfilePoint
    {
      public System.Drawing.PointF Pt;
      public bool IsBreak;

      public ProfilePoint(System.Drawing.PointF p, bool isBreakPoint)
      {
        this.Pt = p;
        this.IsBreak = isBreakPoint;
      }

      /// <summary>
      /// ProfilePoint is a struct, so calling this on a copy, such as a list element read by index,
      /// changes only that copy.
      /// </summary>
      public void SetPoint(System.Drawing.PointF point)
      {
        this.Pt = point;
      }
    }
  }
}
