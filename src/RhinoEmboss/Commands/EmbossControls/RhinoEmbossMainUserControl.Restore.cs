/*
 * Rebuilds the plugin's shared embossing project from values stored in a Rhino object's geometry
 * user dictionary, then fills this control's operation panel to match. Project-wide settings are
 * read first. Operations are then read one index at a time, starting at zero, and the subtype of
 * each is chosen by which marker key exists under that index's prefix. Each operation gets its
 * subtype-specific values and then the settings every operation shares. After the loop, the
 * project-wide values are written to the plugin's project, the operations are sorted by Position,
 * and one operation control is added per operation before gumball visibility is applied.
 */
namespace RhinoEmboss.Commands.EmbossControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Resources;
    using Rhino.Geometry;
    using RhinoEmboss.Kernel;
    using RhinoEmboss.Kernel.Operations;
    using RhinoEmboss.UI.Controls;

    public partial class RhinoEmbossMainUserControl : RhinoEmbossUserControl
    {
        #region Restore project from geometry

        /// <summary>
        /// Restore EmbossingProject from stored geometry.
        /// </summary>
        private bool LoadProjectFromObject(Rhino.DocObjects.RhinoObject obj)
        {
            // A null object cannot carry stored data, so the method reports failure before
            // touching the plugin project or the panel.
            if (obj == null)
            {
                return false;
            }

            // Without geometry there is no user dictionary to read from.
            if (obj.Geometry == null)
            {
                return false;
            }

            // Only objects carrying this marker key are treated as a stored project; anything else
            // returns false with no side effects.
            if (!obj.Geometry.UserDictionary.ContainsKey(StringTable2.GetString(22107)))
            {
                return false;
            }

            //
            // Create new project to be restored from stored data.
            //
            
            bool isDrawTop;
            bool isDrawBottom;
            bool isFlipU;
            bool isFlipV;
            bool isFlipVectors;
            // These starting values are replaced by the out arguments below, because the callee
            // always writes an out argument.
            double textureScaleU = 100d;
            double textureScaleV = 100d;
            int textureDensity = 100;
            int textureDensityV = 100;
            int textureType = 1;
            Guid originSurfaceGUID;
            Guid targetSurfaceGUID;
            Bitmap imageBitmap = null;
            float[] heightsData = null;
            // Applied to the project's MaxZ after the operation loop, whatever the lookup
            // assigned.
            double maxZ = 0.0;

            // Stored as plain integers and cast to the ProjectPosition and ProjectCapType enums
            // when a new project is constructed.
            int projectPosition = 0;
            int projectCapType = 0;

            //
            // Get data for new project form stored geometry HEADER!
            //
            obj.Geometry.UserDictionary.TryGetBool(StringTable2.GetString(27443), out isFlipU);
            obj.Geometry.UserDictionary.TryGetBool(StringTable2.GetString(27480), out isFlipV);
            obj.Geometry.UserDictionary.TryGetDouble(StringTable2.GetString(25947), out textureScaleU);
            obj.Geometry.UserDictionary.TryGetDouble(StringTable2.GetString(25966), out textureScaleV);
            obj.Geometry.UserDictionary.TryGetInteger(StringTable2.GetString(25885), out textureDensity);
            obj.Geometry.UserDictionary.TryGetInteger(StringTable2.GetString(25916), out textureDensityV);
            bool isTextureType = obj.Geometry.UserDictionary.TryGetInteger(StringTable2.GetString(22876), out textureType);
            obj.Geometry.UserDictionary.TryGetBool(StringTable2.GetString(25985), out isDrawTop);
            obj.Geometry.UserDictionary.TryGetBool(StringTable2.GetString(26012), out isDrawBottom);
            obj.Geometry.UserDictionary.TryGetBool(StringTable2.GetString(26039), out isFlipVectors);
            bool isOriginSurfaceGUID = obj.Geometry.UserDictionary.TryGetGuid(StringTable2.GetString(26066), out originSurfaceGUID);
            bool isTargetSurfaceGUID = obj.Geometry.UserDictionary.TryGetGuid(StringTable2.GetString(26113), out targetSurfaceGUID);
            bool isMaxZ = obj.Geometry.UserDictionary.TryGetDouble(StringTable2.GetString(26160), out maxZ);
            bool isProjectPosition = obj.Geometry.UserDictionary.TryGetInteger(StringTable2.GetString(26185), out projectPosition);
            bool isProjectCapType = obj.Geometry.UserDictionary.TryGetInteger(StringTable2.GetString(26218), out projectCapType);
            // This writes straight into the StoredGuid member, so it is set as a side effect
            // before any project exists.
            obj.Geometry.UserDictionary.TryGetGuid(StringTable2.GetString(26249), out StoredGuid);
            Point3d boundingBoxMin;
            Point3d boundingBoxMax;

            bool isBoundingBoxMin = obj.Geometry.UserDictionary.TryGetPoint3d(StringTable2.GetString(26294), out boundingBoxMin);
            bool isBoundingBoxMax = obj.Geometry.UserDictionary.TryGetPoint3d(StringTable2.GetString(26341), out boundingBoxMax);
            object stored;

            // The image is decoded only when the stored value is a byte array; otherwise
            // imageBitmap stays null and the place-image state is left as it was.
            if (obj.Geometry.UserDictionary.TryGetValue(StringTable2.GetString(26388), out stored) && stored is byte[])
            {
                imageBitmap = RhinoEmboss.Kernel.Tools.Graphical.ByteArrayToBitmap((byte[])stored);
            }

            object storedData;
            // The stored value is cast to a float array, and the project's shader heights are
            // replaced further down only when a value was found here.
            if (obj.Geometry.UserDictionary.TryGetValue(StringTable2.GetString(26453), out storedData))
            {
                heightsData = (float[])storedData;
            }

            // An existing project is reused, so these constructor arguments take effect only for a
            // fresh one; the values assigned after the loop overwrite the project either way.
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                RhinoEmbossPlugIn.ThePlugIn.Project = new RhinoEmboss.Kernel.EmbossProject(
                textureScaleU, textureScaleV, textureDensity, textureDensityV, textureType, (ProjectPosition)projectPosition, (ProjectCapType)projectCapType);
            }

            // Filled in index order as operations are read; it is sorted by Position once the loop
            // ends.
            List<EmbossOperation> restoredOperations = new List<EmbossOperation>();

            int counter = 0;

            // The key for operation N is built from a format string and the counter, so index 0 is
            // checked first, then 1, and so on.
            string header4key = string.Format(StringTable2.GetString(26510), counter);
            // Reading stops at the first missing index: if keys exist for 0, 1 and 3, only two
            // operations are restored and index 3 is never reached.
            while (obj.Geometry.UserDictionary.ContainsKey(header4key))
            {
                EmbossOperation restoredOperation = null;

                // The sculpt and smooth checks are separate ifs, and the if/else chain further
                // down can assign restoredOperation again, so the last matching branch decides the
                // operation's type.
                if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26914)))
                {
                    var operationSculpt = new EmbossOperationSculpt();

                    object stored2;
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(26797), out stored2) && stored2 is float[])
                    {
                        // Per-operation shader heights are kept only when the stored value really
                        // is a float array.
                        operationSculpt.HeightsDataForShaderAlone = (float[])stored2;
                    }

                    restoredOperation = operationSculpt;
                }

                if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26806)))
                {
                    var operationSmooth = new EmbossOperationSmooth();

                    object stored2;
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(26797), out stored2) && stored2 is float[])
                    {
                        operationSmooth.HeightsDataForShaderAlone = (float[])stored2;
                    }

                    int stepFactor;
                    if (obj.Geometry.UserDictionary.TryGetInteger(header4key + StringTable2.GetString(26849), out stepFactor))
                    {
                        // StepFactor keeps the operation's own default when no value is stored.
                        operationSmooth.StepFactor = stepFactor;
                    }

                    // Smooth steps are indexed from zero by appending i to each key.
                    int i = 0;

                    var steps = new List<SmoothAction>();
                    // A step needs both its origin key and its size key at the same index; the
                    // loop ends at the first index that lacks either.
                    while (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26870) + i) &&
                      obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26891) + i))
                    {
                        // These plain getters run only after both keys were confirmed to exist.
                        var origin = obj.Geometry.UserDictionary.GetPoint3d(header4key + StringTable2.GetString(26870) + i);

                        var sizeMid = obj.Geometry.UserDictionary.GetFloat(header4key + StringTable2.GetString(26891) + i);

                        steps.Add(new SmoothAction()
                        {
                            Origin = origin,
                            SizeMid = sizeMid,
                        });

                        i++;
                    }

                    // Steps is replaced with the rebuilt list even when no steps were found,
                    // leaving it empty.
                    operationSmooth.Steps = steps;
                    restoredOperation = operationSmooth;
                }

                // Only the first matching branch of this chain runs, so the geometry-based,
                // outline, profile, extrude, height-field and basic types exclude each other.
                if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26957)))
                {
                    var operationApplyOn = new EmbossOperationBasedOnGeometry();

                    List<Guid> geometryIds = new List<Guid>();

                    int i = 0;
                    // Geometry ids are read from index zero up to the first missing index; an
                    // Empty id is skipped, but the index still advances.
                    while (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27018) + i))
                    {
                        var result = obj.Geometry.UserDictionary.TryGetGuid(header4key + StringTable2.GetString(27018) + i, out var _geomId);
                        if (_geomId != Guid.Empty)
                        {
                            geometryIds.Add(_geomId);
                        }

                        i++;
                    }

                    // GeometryIds is assigned only when at least one non-empty id was found;
                    // otherwise the operation keeps its default.
                    if (geometryIds.Any())
                    {
                        operationApplyOn.GeometryIds = geometryIds;
                    }

                    int tempSide;
                    // The side is stored as an integer and cast to the Side enum.
                    if (obj.Geometry.UserDictionary.TryGetInteger(header4key + StringTable2.GetString(4200), out tempSide))
                    {
                        operationApplyOn.Side = (RhinoEmboss.Kernel.Interfaces.Side)tempSide;
                    }

                    restoredOperation = operationApplyOn;
                }
                else if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27035)))
                {
                    var operationProfile = new OutlineOperation();

                    int i = 0;

                    var curves = new List<Rhino.Geometry.Curve>();
                    // Stored values are collected in index order, and only those that are Curve
                    // instances are kept.
                    while (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27511) + i))
                    {
                        bool result = obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27511) + i, out object _temp);
                        if (_temp is Rhino.Geometry.Curve)
                        {
                            curves.Add(_temp as Rhino.Geometry.Curve);
                        }

                        i++;
                    }

                    int tempSide;
                    if (obj.Geometry.UserDictionary.TryGetInteger(header4key + StringTable2.GetString(4200), out tempSide))
                    {
                        operationProfile.Side = (RhinoEmboss.Kernel.Interfaces.Side)tempSide;
                    }

                    restoredOperation = operationProfile;
                }
                else if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27076)))
                {
                    var operationEmbossProfileOperation = new EmbossOperationByProfile();

                    // The profile brush is looked up by its stored name; with no stored name,
                    // Brush is left unset.
                    if (obj.Geometry.UserDictionary.TryGetString(header4key + StringTable2.GetString(27125), out string tt))
                    {
                        //
                        // If brush was not saved in brush Library: just save it!
                        //

                        // we must create first!!!         
                        if (!RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.ExistByName(tt))
                        {
                            // When the library has no brush with that name, a template is built
                            // from the curve stored beside the name and saved before the lookup
                            // below.
                            object a;

                            obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27144), out a);

                            // The template is built only if the stored value is a curve; otherwise
                            // nothing is saved and the lookup may still come back empty.
                            if (a is Rhino.Geometry.Curve)
                            {
                                Rhino.Geometry.Curve c = a as Rhino.Geometry.Curve;

                                var brushTemp = new BrushTemplate(c, tt);
                                brushTemp.Save();
                            }
                        }

                        // Resolves the brush by name, whether it already existed or was just
                        // saved.
                        operationEmbossProfileOperation.Brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.FindByName(tt);

                        // is Not Found => Set first or null
                        if (operationEmbossProfileOperation.Brush == null)
                        {
                            // As a fallback the library's first brush is used; if the library is
                            // null or empty, Brush stays null.
                            if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes != null)
                            {
                                if (RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes.Any())
                                {
                                    operationEmbossProfileOperation.Brush = RhinoEmbossPlugIn.ThePlugIn.BrushLibrary.Brushes[0];
                                }
                            }
                        }
                    }

                    double height;
                    // The same height key is read by the profile, extrude, height-field and basic
                    // branches.
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(6378), out height))
                    {
                        operationEmbossProfileOperation.Height = height;
                    }

                    double offset;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(27165), out offset))
                    {
                        operationEmbossProfileOperation.Offset = offset;
                    }

                    restoredOperation = operationEmbossProfileOperation;
                }
                else if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27178)))
                {
                    var operationExtrude = new EmbossOperationExtrude();

                    double height;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(6378), out height))
                    {
                        operationExtrude.Height = height;
                    }

                    restoredOperation = operationExtrude;
                }
                else if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27223))) // Embossing Operation
                {
                    // The height-field operation is rebuilt from height, angle, intervals, plane,
                    // input bitmap and bounding box, each taken only if present with the expected
                    // type.
                    var operation = new EmbossOperationHeightField();

                    // These start as Unset and are used for the operation's box only when both
                    // corners are read.
                    var boundingBoxStart = Point3d.Unset;
                    var boundingBoxEnd = Point3d.Unset;
                    double pictureHeight;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(6378), out pictureHeight))
                    {
                        if (operation != null)
                        {
                            operation.Height = pictureHeight;
                        }
                    }

                    double pictureAngle;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(9917), out pictureAngle))
                    {
                        if (operation != null)
                        {
                            operation.Angle = pictureAngle;
                        }
                    }

                    object tempInterval;
                    // IntervalX and IntervalY are assigned only when the stored value is a Rhino
                    // Interval.
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27276), out tempInterval) && tempInterval is Rhino.Geometry.Interval)
                    {
                        operation.IntervalX = (Rhino.Geometry.Interval)tempInterval;
                    }

                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27295), out tempInterval) && tempInterval is Rhino.Geometry.Interval)
                    {
                        operation.IntervalY = (Rhino.Geometry.Interval)tempInterval;
                    }

                    object plane;
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27314), out plane) && plane is Rhino.Geometry.Plane)
                    {
                        operation.Plane = (Rhino.Geometry.Plane)plane;
                    }

                    // We restore surface from bitmap!
                    object streamedBitmap;
                    // The input bitmap is decoded from stored bytes through a memory stream.
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(27387), out streamedBitmap) && streamedBitmap is byte[])
                    {
                        var ms = new System.IO.MemoryStream(streamedBitmap as byte[]);
                        var b = new System.Drawing.Bitmap(ms);
                        operation.BitmapInput = b;
                    }

                    // Bounding boxes: start and end
                    if (obj.Geometry.UserDictionary.TryGetPoint3d(header4key + StringTable2.GetString(27325), out boundingBoxStart))
                    {
                        // The bounding box is set only when both the start and end corners were
                        // found; one corner alone leaves it unchanged.
                        if (obj.Geometry.UserDictionary.TryGetPoint3d(header4key + StringTable2.GetString(27356), out boundingBoxEnd))
                        {
                            if (operation != null)
                            {
                                operation.BoundingBox = new BoundingBox(boundingBoxStart, boundingBoxEnd);
                            }
                        }
                    }

                    restoredOperation = operation;
                }
                else if (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(27400)))
                {
                    // The basic operation restores only its height here; the common settings
                    // follow below.
                    var extrudeToSurface = new EmbossOperationBasic();

                    double height;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(6378), out height))
                    {
                        extrudeToSurface.Height = height;
                    }

                    restoredOperation = extrudeToSurface;
                }

                //
                // Read color!
                //
                if (restoredOperation != null)
                {
                    // From here on, settings shared by every operation type are applied to
                    // whichever subtype was built.
                    object colorObject;
                    if (obj.Geometry.UserDictionary.TryGetValue(header4key + StringTable2.GetString(26537), out colorObject) && colorObject is Color)
                    {
                        restoredOperation.Color = (Color)colorObject;
                    }

                    //
                    // Read Curves Ids!
                    //
                    var listGuidsCurves = new List<Guid>();
                    int curveCounter = 0;
                    // Curve ids are read from index zero to the first gap, and an id is kept only
                    // if the active document still finds an object with it.
                    while (obj.Geometry.UserDictionary.ContainsKey(header4key + StringTable2.GetString(26727) + curveCounter))
                    {
                        Guid id;
                        if (obj.Geometry.UserDictionary.TryGetGuid(header4key + StringTable2.GetString(26727) + curveCounter, out id))
                        {
                            // Curve should still exist!!!

                            if (Rhino.RhinoDoc.ActiveDoc.Objects.Find(id) != null)
                            {
                                listGuidsCurves.Add(id);
                            }
                        }

                        curveCounter++;
                    }

                    // CurvesID is replaced only when at least one referenced curve still exists;
                    // otherwise the operation keeps its default.
                    if (listGuidsCurves.Any())
                    {
                        restoredOperation.CurvesID = listGuidsCurves;
                    }

                    //
                    // Read Boolean Properties!
                    //
                    bool isDeleteRedundantInnerCurves;
                    // Each flag is assigned only when its key is found, so a missing key leaves
                    // the operation's own default in place.
                    if (obj.Geometry.UserDictionary.TryGetBool(header4key + StringTable2.GetString(26548), out isDeleteRedundantInnerCurves))
                    {
                        restoredOperation.DeleteInsideNestedCurves = isDeleteRedundantInnerCurves;
                    }

                    bool isEnable;
                    if (obj.Geometry.UserDictionary.TryGetBool(header4key + StringTable2.GetString(26597), out isEnable))
                    {
                        restoredOperation.Enable = isEnable;
                    }

                    bool isNeedToBeCalculate;
                    if (obj.Geometry.UserDictionary.TryGetBool(header4key + StringTable2.GetString(26610), out isNeedToBeCalculate))
                    {
                        restoredOperation.NeedToBeCalculate = isNeedToBeCalculate;
                    }

                    double tempZStart;
                    if (obj.Geometry.UserDictionary.TryGetDouble(header4key + StringTable2.GetString(26689), out tempZStart))
                    {
                        restoredOperation.ZStart = tempZStart;
                    }

                    //
                    // Read Integer properties!
                    //
                    int tempOperationType;
                    // The operation type is stored as an integer and cast to the OperationType
                    // enum.
                    if (obj.Geometry.UserDictionary.TryGetInteger(header4key + StringTable2.GetString(26645), out tempOperationType))
                    {
                        restoredOperation.OperationType = (OperationType)tempOperationType;
                    }

                    var tempPositionType = 0;
                    // Position decides the final order of the operations and their controls once
                    // sorting happens after the loop.
                    if (obj.Geometry.UserDictionary.TryGetInteger(header4key + StringTable2.GetString(26672), out tempPositionType))
                    {
                        restoredOperation.Position = tempPositionType;
                    }

                    bool isShowGumballs;
                    if (obj.Geometry.UserDictionary.TryGetBool(header4key + StringTable2.GetString(26702), out isShowGumballs))
                    {
                        restoredOperation.ShowGumballs = isShowGumballs;
                    }

                    // An operation is added only if some branch built it; an index with no
                    // recognised marker adds nothing, but the counter still advances.
                    restoredOperations.Add(restoredOperation);
                }

                // The height-field update runs only after all stored properties are applied and
                // the operation has been added to the list.
                if (restoredOperation is EmbossOperationHeightField)
                {
                    (restoredOperation as EmbossOperationHeightField).UpdateHeightFieldAndAllOperations(true, true);
                }

                // Moves on to the next index's key; the while condition then decides whether
                // reading continues.
                counter++;
                header4key = string.Format(StringTable2.GetString(26510), counter);
            }

            // Project-wide values are applied only after every operation has been read.
            RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox = new BoundingBox(boundingBoxMin, boundingBoxMax);

            RhinoEmbossPlugIn.ThePlugIn.Project.MaxZ = maxZ;

            // The project's operation list is replaced wholesale, dropping any operations it held
            // before.
            RhinoEmbossPlugIn.ThePlugIn.Project.Operations = restoredOperations;

            RhinoEmbossPlugIn.ThePlugIn.Project.FlipU = isFlipU;
            RhinoEmbossPlugIn.ThePlugIn.Project.FlipV = isFlipV;

            // The place-image state is switched on only when an image was restored.
            if (imageBitmap != null)
            {
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal = imageBitmap;
                this.SetPlaceImageState(true);
            }

            if (heightsData != null)
            {
                RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader = heightsData;
            }

            // Both surface ids are assigned whatever their lookups produced.
            RhinoEmbossPlugIn.ThePlugIn.Project.SurfaceOriginID = originSurfaceGUID;
            RhinoEmbossPlugIn.ThePlugIn.Project.SurfaceTargetID = targetSurfaceGUID;

            // OrderBy is a stable sort, so positions 2, 0, 1 end up as 0, 1, 2, and operations
            // sharing a position keep their read order.
            RhinoEmbossPlugIn.ThePlugIn.Project.Operations = RhinoEmbossPlugIn.ThePlugIn.Project.Operations.OrderBy(x => x.Position).ToList();

            foreach (var item in RhinoEmbossPlugIn.ThePlugIn.Project.Operations)
            {
                // One control is added per operation, in the sorted order.
                this.AddOperationControl(item);
            }

            //
            // Enable or Disable Gumballs
            //
            foreach (Control control in operationPanel.Controls)
            {
                // Gumball visibility is applied only after all controls exist, and only to panel
                // children that are OperationControl instances.
                if (control is OperationControl)
                {
                    var opControl = control as OperationControl;
                    opControl.SetGumballsVisible(opControl.Operation.ShowGumballs);
                }
            }

            // Success is reported whenever the marker key was present, even if no operations were
            // restored.
            return true;
        }

        #endregion
    }
}
