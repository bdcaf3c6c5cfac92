/*
 * Writes the current emboss project into the user dictionary of a geometry object, so the project
 * travels with that object. Project-wide settings come from the shared
 * RhinoEmbossPlugIn.ThePlugIn.Project instance, so that project must be filled in before the call;
 * the caller supplies only the target object and the core cavity mesh id. Each entry of
 * Project.Operations is then written under its own index-based key prefix. Extra keys for an
 * operation are chosen by testing it against several concrete operation types. Any exception ends
 * the save and the method returns false.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows.Forms;
using Rhino.Geometry;
using System.Drawing;

using Rhino.UI;

namespace RhinoEmboss.Commands.EmbossControls 
{
    public partial class RhinoEmbossMainUserControl : UI.Controls.RhinoEmbossUserControl
    {
        #region Save

        /// <summary>
        /// Returns false when rhinoObj is null or when any step throws, and true otherwise. The
        /// results of the individual Set calls land in booleanGuardian but are never read, so they
        /// have no effect on the return value. Keys are written one at a time, so a failure part
        /// way through leaves every key already written on the object.
        /// </summary>
        public static bool SaveInfoToRhinoObj(GeometryBase rhinoObj, Guid coreCavityMeshID)
        {
            // The null check sits outside the try block, so a null object returns false before any
            // write is attempted.
            if (rhinoObj == null) return false;

            //  Assign to object UserStrings
            try
            {
                //  Primary key
                bool booleanGuardian = rhinoObj.UserDictionary.Set(
                    "RhinoEmboss{e7c14949-d1cb-4d00-8bd7-089a2d58e2c5}", true);

                // For save/load project            
                rhinoObj.UserDictionary.Set(
                    "RhinoEmboss.BitmapX", RhinoEmbossPlugIn.ThePlugIn.Project.BitmapX);
                // Bitmap size and position go into separate X and Y keys rather than one compound
                // value.
                booleanGuardian = rhinoObj.UserDictionary.Set(
                    "RhinoEmboss.BitmapY", RhinoEmbossPlugIn.ThePlugIn.Project.BitmapY);
                rhinoObj.UserDictionary.Set(
                    "RhinoEmboss.PosX", RhinoEmbossPlugIn.ThePlugIn.Project.X);
                booleanGuardian = rhinoObj.UserDictionary.Set(
                    "RhinoEmboss.PosY", RhinoEmbossPlugIn.ThePlugIn.Project.Y);

                // Unlike its neighbours, this key has no "RhinoEmboss." prefix, so it has to be
                // looked up under the bare name.
                rhinoObj.UserDictionary.Set("ResolutionFactor", RhinoEmbossPlugIn.ThePlugIn.Project.FactorResolution);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.FlipU", RhinoEmbossPlugIn.ThePlugIn.Project.FlipU);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.FlipV", RhinoEmbossPlugIn.ThePlugIn.Project.FlipV);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.FlipW", RhinoEmbossPlugIn.ThePlugIn.Project.FlipW);
                // Only the ids of the origin and target surfaces are stored here, not the surfaces
                // themselves.
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.OriginSurfaceId", RhinoEmbossPlugIn.ThePlugIn.Project.SurfaceOriginID);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.TargetSurfaceId", RhinoEmbossPlugIn.ThePlugIn.Project.SurfaceTargetID);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.TargetMaxZ", RhinoEmbossPlugIn.ThePlugIn.Project.MaxZ);                
                // Enum values are cast to int before storing, so whoever reads them gets an int
                // and must cast it back to the matching enum type.
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.ProjectPosition", (int)RhinoEmbossPlugIn.ThePlugIn.Project.ProjectPosition);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.ProjectCapType", (int)RhinoEmbossPlugIn.ThePlugIn.Project.ProjectCapType);
                // The core cavity mesh id is the only value in this block taken from the parameter
                // rather than from the shared project.
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.CoreId", coreCavityMeshID);
                // Only the Min and Max corners of the project bounding box are stored, and the box
                // is rebuilt from these two points.
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.RectanglePointMin", RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Min);
                booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.RectanglePointMax", RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max);


                //  FLAG Project in bitmap to UserDictionary                               

                if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal != null)
                {
                    // The original placed bitmap is turned into bytes by the kernel helper. If the
                    // helper returns null, the BitmapInput key is skipped and no error is raised.
                    byte[] bitmapConvertedBytes = Kernel.Tools.Graphical.BitmapToByteArray(RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal);
                    if (bitmapConvertedBytes != null)
                    {
                        booleanGuardian = rhinoObj.UserDictionary.Set("RhinoEmboss.BitmapInput", bitmapConvertedBytes);
                    }
                }

                //  FLAG Project float to UserDictionary
                if (RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader != null)
                {
                    // Height data is written only when it exists, so a missing HeightValues key
                    // means the project had none.
                    rhinoObj.UserDictionary.Set("RhinoEmboss.HeightValues", RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader);
                }

                // The operation index becomes part of every key for that operation. For example,
                // the third operation (i = 2) writes "RhinoEmboss.Operation2",
                // "RhinoEmboss.Operation2.Color" and so on, so the order of Project.Operations
                // fixes the key names.
                for (int i = 0; i < RhinoEmbossPlugIn.ThePlugIn.Project.Operations.Count; i++)
                {
                    Kernel.Operations.EmbossOperation embossOperation = RhinoEmbossPlugIn.ThePlugIn.Project.Operations[i];

                    string saveKey = string.Format("RhinoEmboss.Operation{0}", i);
                    // The bare prefix key set to true marks that an operation with this index was
                    // saved.
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey, true);
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Color", embossOperation.Color);
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".DeleteInsideNestedCurves", embossOperation.DeleteInsideNestedCurves);
                    rhinoObj.UserDictionary.Set(saveKey + ".Enable", embossOperation.Enable);
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".NeedToBeCalculate", embossOperation.NeedToBeCalculate);
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".OperationType", (int)embossOperation.OperationType);
                    rhinoObj.UserDictionary.Set(saveKey + ".Position", embossOperation.Position);
                    rhinoObj.UserDictionary.Set(saveKey + ".ZStart", embossOperation.ZStart);
                    booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".ShowGumballs", embossOperation.ShowGumballs);

                    // Curve ids are numbered from 0 within each operation; the second curve of
                    // operation 0 goes under "RhinoEmboss.Operation0.CurveGuid1". A null or empty
                    // list writes no curve keys.
                    if (embossOperation.CurvesID != null)
                    {
                        if (embossOperation.CurvesID.Any())
                        {
                            for (int j = 0; j < embossOperation.CurvesID.Count; j++)
                            {
                                Guid curveId = embossOperation.CurvesID[j];
                                booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".CurveGuid" + j, curveId);
                            }
                        }
                    }
                    
                    //  Fetch Nested Curves, verify it has contents, loop through and add to UserDictionary
                    List<Kernel.NestedCurvesOneLevel> nestedCurves = embossOperation.GetNestedCurves();

                    // Each nested-curve group j writes its top curve under NestedCurvesTop{j} and
                    // its inner curves under NestedCurvesInside{j}_{k}. For group 1 and inner
                    // curve 3, the key ends in "NestedCurvesInside1_3".
                    if (nestedCurves != null && nestedCurves.Any())
                    {
                        for (int j = 0; j < nestedCurves.Count; j++)
                        {
                            PolylineCurve topCurve = nestedCurves[j].TopCurve;
                            List<PolylineCurve> insideCurves = nestedCurves[j].InsideCurves;
                            booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".NestedCurvesTop" + j, topCurve);

                            // A null InsideCurves list would throw here, and the outer catch would
                            // turn the whole save into false.
                            for (int k = 0; k < insideCurves.Count; k++)
                            {
                                PolylineCurve innerCurve = insideCurves[k];
                                // The group index j is formatted with the invariant culture when
                                // the index text is built.
                                string index = string.Format("{0}_{1}", j.ToString(System.Globalization.CultureInfo.InvariantCulture), k);
                                booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".NestedCurvesInside" + index, innerCurve);
                            }
                        }
                    }

                    // The type checks below are separate if statements, not an else chain, so an
                    // operation matching more than one type writes the keys of every match. The
                    // Height and Side keys appear in several branches, so a later matching branch
                    // overwrites the earlier value.
                    if (embossOperation is Kernel.Operations.EmbossOperationMouse)
                    {
                        Kernel.Operations.EmbossOperationMouse embossOperationMouse = embossOperation as Kernel.Operations.EmbossOperationMouse;
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".HeightsDataForShaderAlone", embossOperationMouse.HeightsDataForShaderAlone);

                        // The smooth and sculpt checks sit inside the mouse check, so their marker
                        // keys are written only for operations that are also EmbossOperationMouse.
                        if (embossOperation is Kernel.Operations.EmbossOperationSmooth)
                        {
                            Kernel.Operations.EmbossOperationSmooth embossOperationSmooth = embossOperation as Kernel.Operations.EmbossOperationSmooth;
                            booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".SmoothOperation", true);

                            booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".StepFactor", embossOperationSmooth.StepFactor);
                            // Each smooth step writes its Origin and its SizeMid under keys ending
                            // in its step index; SizeMid is stored under the SmoothOperationDelay
                            // key name.
                            for (int j = 0; j < embossOperationSmooth.Steps.Count; j++)
                            {
                                Kernel.Operations.SmoothAction step = embossOperationSmooth.Steps[j];

                                booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".SmoothOperationOrigin" + j, step.Origin);
                                booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".SmoothOperationDelay" + j, step.SizeMid);
                            }
                        }
                        else if (embossOperation is Kernel.Operations.EmbossOperationSculpt)
                        {
                            booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".SculptOperation", true);
                        }
                    }

                    if (embossOperation is Kernel.Operations.EmbossOperationBasedOnGeometry)
                    {
                        Kernel.Operations.EmbossOperationBasedOnGeometry embossOperationBasedOnGeometry = embossOperation as Kernel.Operations.EmbossOperationBasedOnGeometry;
                        // Each branch writes a true marker key naming its operation kind, next to
                        // the values specific to that kind.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".BasedOnGeometryOperation", true);
                        for (int j = 0; j < embossOperationBasedOnGeometry.GeometryIds.Count; j++)
                        {
                            Guid geometryId = embossOperationBasedOnGeometry.GeometryIds[j];
                            booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Geometry" + j, geometryId);
                        }
                        // Side is stored as an int. The outline branch below writes the same Side
                        // key.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Side", (int)embossOperationBasedOnGeometry.Side);
                    }

                    if (embossOperation is global::Resources.OutlineOperation)
                    {
                        global::Resources.OutlineOperation outlineOperation = embossOperation as global::Resources.OutlineOperation;
                        // Outline operations are marked with the ReceiveHitsOperation key and
                        // store their Side as an int.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".ReceiveHitsOperation", true);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Side", (int)outlineOperation.Side);
                    }

                    if (embossOperation is Kernel.Operations.EmbossOperationByProfile)
                    {
                        Kernel.Operations.EmbossOperationByProfile embossOperationByProfile = embossOperation as Kernel.Operations.EmbossOperationByProfile;
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".ByProfileOperation", true);
                        // Only the brush name and the brush's Curve value are stored, not the
                        // whole brush object.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".ByProfileBrush", embossOperationByProfile.Brush.Name);
                        rhinoObj.UserDictionary.Set(saveKey + ".ByProfileBrushCurveGuid", embossOperationByProfile.Brush.Curve);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Height", embossOperationByProfile.Height);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Offset", embossOperationByProfile.Offset);
                    }

                    if (embossOperation is Kernel.Operations.EmbossOperationExtrude)
                    {
                        Kernel.Operations.EmbossOperationExtrude embossOperationExtrude = embossOperation as Kernel.Operations.EmbossOperationExtrude;
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".ExtrudeOperation", true);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Height", embossOperationExtrude.Height);
                    }

                    if (embossOperation is Kernel.Operations.EmbossOperationHeightField)
                    {
                        Kernel.Operations.EmbossOperationHeightField embossOperationHeightField = embossOperation as Kernel.Operations.EmbossOperationHeightField;
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".HeightFieldOperation", true);
                        // Height-field operations store height, angle, both intervals, the plane
                        // and the bounding-box corners, followed by their own bitmap bytes.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Height", embossOperationHeightField.Height);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Angle", embossOperationHeightField.Angle);
                        rhinoObj.UserDictionary.Set(saveKey + ".IntervalX", embossOperationHeightField.IntervalX);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".IntervalY", embossOperationHeightField.IntervalY);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Plane", embossOperationHeightField.Plane);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".BoundingBoxMin.", embossOperationHeightField.BoundingBox.Min);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".BoundingBoxMax", embossOperationHeightField.BoundingBox.Max);

                        // Unlike the project bitmap, which goes through the kernel helper, this
                        // bitmap is turned into bytes by System.Drawing's ImageConverter. The cast
                        // expects ConvertTo to return a byte array.
                        byte[] bitmapConvferted = (byte[])new System.Drawing.ImageConverter().ConvertTo(embossOperationHeightField.BitmapInput, typeof(byte[]));
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".BitmapInput", bitmapConvferted);
                    }

                    if (embossOperation is global::Resources.EmbossOperationBasic)
                    {
                        global::Resources.EmbossOperationBasic embossOperationBasic = embossOperation as global::Resources.EmbossOperationBasic;
                        // Basic operations are marked with DetailsOperation and store only their
                        // height.
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".DetailsOperation", true);
                        booleanGuardian = rhinoObj.UserDictionary.Set(saveKey + ".Height", embossOperationBasic.Height);
                    }
                }
            }
            catch { return false; }
            // Reached only when none of the writes above threw.
            return true;
        }

        #endregion
    }
}
