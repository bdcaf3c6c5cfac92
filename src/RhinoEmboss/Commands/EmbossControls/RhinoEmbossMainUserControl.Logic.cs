/*
 * Logic half of the main emboss panel. UpdatePlaceImage turns the project's placed image into a
 * resized bitmap, a texture material and a textured quad centred on the project area. The progress
 * setters marshal themselves onto the UI thread through Invoke and share one retry counter. The
 * display conduit callbacks widen the view bounds and draw the project outline, the GPU height-map
 * preview, each enabled height-field mesh and the placed-image quad. They read PlaceImageMesh and
 * PlaceImageDisplayMaterial as UpdatePlaceImage leaves them, and the meshVisualizationEnabled,
 * heightMapUploaded and displayHooked flags.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Render;
using RhinoEmboss.Kernel.Operations;
using RhinoEmboss.Kernel;
using System.Drawing;
using Tao.OpenGl;
using System.IO;

namespace RhinoEmboss.Commands.EmbossControls
{
    public partial class RhinoEmbossMainUserControl : UI.Controls.RhinoEmbossUserControl
    {
        /// <summary>
        /// Rebuilds the placed-image preview from PlaceImageBitmapOriginal: the material texture,
        /// the resized PlaceImageBitmap and a quad mesh whose size keeps the image's aspect ratio.
        /// </summary>
        private void UpdatePlaceImage()
        {
            // The mesh is replaced before the null check, so with no original bitmap the overlay
            // draws an empty mesh instead of a stale image.
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh = new Mesh();
            
            if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal == null)
            {
                return;
            }
            
            // The bitmap goes through a PNG file in the user folder because SetBitmapTexture takes
            // a file path; each call overwrites the same file.
            String tempName = Path.Combine(RhinoEmbossPlugIn.ThePlugIn.UserFolder, "tmpplaceimage.png");
            // The old material is disposed before a new one takes its place, so each call leaves
            // exactly one live material.
            if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial != null)
            {
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial.Dispose();
            }
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial = null;
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial = new Rhino.Display.DisplayMaterial();
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Save(tempName);
            Boolean success = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial.SetBitmapTexture(tempName, true);
            double x, y, dx, dy, matchX, matchY, matchImageH, matchImageW;
            // For a non-square project the image is fitted to the shorter project side. Example: X
            // = 100, Y = 200 and a 400×300 bitmap give x = 100, scale 0.25, y = 75.
            if (RhinoEmbossPlugIn.ThePlugIn.Project.X != RhinoEmbossPlugIn.ThePlugIn.Project.Y)
            {
                matchImageW = Math.Min(RhinoEmbossPlugIn.ThePlugIn.Project.X, RhinoEmbossPlugIn.ThePlugIn.Project.Y);
                // True when X is the shorter side, so the image width is matched to X; otherwise
                // its height is matched to Y.
                if (Math.Abs(matchImageW - RhinoEmbossPlugIn.ThePlugIn.Project.X) < Double.Epsilon)
                {
                    x = RhinoEmbossPlugIn.ThePlugIn.Project.X;
                    matchX = x / RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width;
                    y = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Height * matchX;
                }
                else
                {
                    y = RhinoEmbossPlugIn.ThePlugIn.Project.Y;
                    matchImageH = y / RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Height;
                    x = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width * matchImageH;
                }
                // Converts the model-space size to a pixel count at the project's pixel size; it
                // is truncated to int when the bitmap is resized.
                dx = x / RhinoEmbossPlugIn.ThePlugIn.Project.PixelSizeMm;
                dy = y / RhinoEmbossPlugIn.ThePlugIn.Project.PixelSizeMm;
            }
            else
            {
                // For a square project the image's longer side is fitted to the square. Example: X
                // = Y = 100 and a 200×400 bitmap: width is smaller, so y = 100 and x = 200 × 0.25
                // = 50.
                int matchImageSize = Math.Min(RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width, RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Height);
                if (Math.Abs(matchImageSize - RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width) < Double.Epsilon)
                {
                    y = RhinoEmbossPlugIn.ThePlugIn.Project.Y;
                    matchY = y / RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Height;
                    x = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width * matchY;
                }
                else
                {
                    x = RhinoEmbossPlugIn.ThePlugIn.Project.X;
                    matchX = x / RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Width;
                    y = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal.Height * matchX;
                }
                dx = x / RhinoEmbossPlugIn.ThePlugIn.Project.PixelSizeMm;
                dy = y / RhinoEmbossPlugIn.ThePlugIn.Project.PixelSizeMm;
            }
            // The previous resized bitmap is disposed before it is replaced, for the same reason
            // as the material.
            if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap != null)
            {
                RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap.Dispose();
            }
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap = new Bitmap(RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmapOriginal, new System.Drawing.Size((int)dx, (int)dy));
            Plane plane = Plane.WorldXY;
            // Quad vertices run counter-clockwise from the origin, and AddFace takes them in that
            // order as face 0-1-2-3.
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Vertices.Add(new Point3d(0, 0, 0));
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Vertices.Add(new Point3d(x, 0, 0));
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Vertices.Add(new Point3d(x, y, 0));
            int vertexPosition2 = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Vertices.Add(new Point3d(0, y, 0));
            RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Faces.AddFace(0, 1, 2, 3);
            // The quad is moved so its centre sits on the project centre (X/2, Y/2) and is then
            // shifted by the user's Translation; two translations commute, so their order does not
            // matter.
            Point3d center = new Point3d(RhinoEmbossPlugIn.ThePlugIn.Project.X / 2, RhinoEmbossPlugIn.ThePlugIn.Project.Y / 2, 0);
            Transform xform = Transform.Translation(center - RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.GetBoundingBox(false).Center);
            xform *= Transform.Translation(RhinoEmbossPlugIn.ThePlugIn.Project.Translation);
            Boolean OK = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.Transform(xform);
            // The mapping plane gets the same transform, so texture coordinates stay aligned with
            // the moved quad.
            plane.Transform(xform);
            // The plane mapping spans 0..x by 0..y, the quad's own extent, so the whole image
            // covers the face once; the ±20 depth interval only bounds the projection along the
            // plane normal.
            TextureMapping tMap = TextureMapping.CreatePlaneMapping(plane, new Interval(0, x), new Interval(0, y), new Interval(-20, 20));
            if (tMap != null)
            {
                success = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.TextureCoordinates.SetTextureCoordinates(tMap);
            }
        }
        public int GetProgressBarValue()
        {
            return progressBar.Value;
        }
        public int GetProgressBarMaxValue()
        {
            return progressBar.Maximum;
        }

        #region Input Parameters
        /// <summary>
        /// Each setter follows one pattern. Off the UI thread it bumps the shared invokeRetryCount
        /// and re-invokes itself synchronously through Invoke. On the UI thread it resets the
        /// counter and touches the control. Once the counter passes invokeRetryLimit the update is
        /// dropped and the counter reset.
        /// </summary>
        public void SetProgressTextValue(string value)
        {
            if (progressBar.InvokeRequired)
            {
                invokeRetryCount++;
                if (invokeRetryCount > invokeRetryLimit)
                {
                    invokeRetryCount = 0;
                    return;
                }
                SetProgressTextDelegate W = new SetProgressTextDelegate(this.SetProgressTextValue);
                Object[] args = { value };
                Object E = Invoke(W, args);
            }
            else
            {
                invokeRetryCount = 0;
                progressBar.Text = value;
            }
        }
        /// <summary>
        /// Same marshalling pattern, but it checks the panel itself rather than the progress bar
        /// before calling KillControl on the UI thread.
        /// </summary>
        public void SetCloseDialog(bool value)
        {
            if (this.InvokeRequired)
            {
                invokeRetryCount++;
                if (invokeRetryCount > invokeRetryLimit)
                {
                    invokeRetryCount = 0;
                    return;
                }
                BoolSetter W = new BoolSetter(this.SetCloseDialog);
                Object[] args = { value };
                Object E = Invoke(W, args);
            }
            else
            {
                invokeRetryCount = 0;
                KillControl(value);
            }
        }
        public void SetProgressCurrentValue(int value)
        {
            if (progressBar.InvokeRequired)
            {
                invokeRetryCount++;
                if (invokeRetryCount > invokeRetryLimit)
                {
                    invokeRetryCount = 0;
                    return;
                }
                IntSetter W = new IntSetter(this.SetProgressCurrentValue);
                Object[] args = { value };
                this.Invoke(W, args);
            }
            else
            {
                invokeRetryCount = 0;
                // WinForms throws if Value is outside the bar's Minimum..Maximum, so the maximum
                // must be set before values near it.
                progressBar.Value = value;
            }
        }
        public void SetProgressMaxValue(int value)
        {
            if (progressBar.InvokeRequired)
            {
                invokeRetryCount++;
                if (invokeRetryCount > invokeRetryLimit)
                {
                    invokeRetryCount = 0;
                    return;
                }
                IntSetter W = new IntSetter(this.SetProgressMaxValue);
                Object[] args = { value };
                Object E = Invoke(W, args);
            }
            else
            {
                progressBar.Maximum = value;
            }
        }
        public void SetProgressVisibleValue(bool value)
        {
            if (progressBar.InvokeRequired)
            {
                invokeRetryCount++;
                if (invokeRetryCount > invokeRetryLimit)
                {
                    invokeRetryCount = 0;
                    return;
                }
                BoolSetter W = new BoolSetter(this.SetProgressVisibleValue);
                Object[] args = { value };
                Object E = Invoke(W, args);
            }
            else
            {
                invokeRetryCount = 0;
                progressBar.Visible = value;
            }
        }
        #endregion

        /// <summary>
        /// The flag is set before the thread check, so it is true immediately on the calling
        /// thread; the marshalled call sets it again, updates the button and redraws once.
        /// </summary>
        public void EnableMeshVisualization()
        {
            meshVisualizationEnabled = true;
            if (VisibleToggleButton.InvokeRequired)
            {
                ControlAction W = new ControlAction(this.EnableMeshVisualization);
                Object E = Invoke(W);
                // Returning here keeps the worker thread from redrawing a second time after the
                // UI-thread call has already done so.
                return;
            }
            else
            {
                VisibleToggleButton.Image = Resources.ImageResources.ReliefVisibleOn;
            }
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
        /// <summary>
        /// Stretches every OperationControl in the panel to one column width and keeps its height.
        /// Example: a 300-pixel panel with its vertical scrollbar showing gives 300 − 4 − 18 = 278.
        /// Other child controls are left as they are.
        /// </summary>
        public override void OnResize()
        {
            int columnWidth = operationPanel.Width - 4;
            if (operationPanel.VerticalScroll.Visible)
            {
                columnWidth -= 18;
            }
            foreach (object eachControl in operationPanel.Controls)
            {
                UI.Controls.OperationControl operationControl = eachControl as UI.Controls.OperationControl;
                if (operationControl != null)
                {
                    operationControl.Size = new System.Drawing.Size(columnWidth, operationControl.Size.Height);
                }
            }
        }
        #region RhinoDisplayConduit -------------------------------------------------

        /// <summary>
        /// Adds the project box and, when present, the generated geometry's box to the view bounds,
        /// so clipping and zoom-extents include both.
        /// </summary>
        private void OnCalculateProjectBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                return;
            }

            BoundingBox bbox = RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox;
            e.IncludeBoundingBox(bbox);

            GeometryBase geometry = RhinoEmbossPlugIn.ThePlugIn.Project.Geometry;
            if (geometry != null)
            {
                e.IncludeBoundingBox(geometry.GetBoundingBox(false));
            }
        }
        /// <summary>
        /// Variant that adds only the project box and leaves out the generated geometry.
        /// </summary>
        private void OnCalculateProjectBoundsOnly(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                return;
            }
            e.IncludeBoundingBox(RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox);
        }
        /// <summary>
        /// Draws, in order, the project outline, the shader height-map preview, each enabled
        /// height-field mesh and the placed-image quad; it does nothing until the conduit is
        /// hooked.
        /// </summary>
        private void OnDrawProjectOverlay(object sender, DrawEventArgs e)
        {
            if (RhinoEmbossPlugIn.ThePlugIn.Project == null)
            {
                return;
            }
            if (!displayHooked)
            {
                return;
            }
            if (RhinoEmbossPlugIn.ThePlugIn.Project.ShowBoundingBox)
            {
                e.Display.DrawBox(RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox, System.Drawing.Color.Purple, 2);
            }
            else
            {
                Point3d c1 = RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Min;
                Point3d c2 = new Point3d(RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max.X, RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Min.Y, 0);
                Point3d c3 = new Point3d(RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max.X, RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max.Y, 0);
                Point3d c4 = new Point3d(RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Min.X, RhinoEmbossPlugIn.ThePlugIn.Project.BoundingBox.Max.Y, 0);
                Line[] lines = new Line[] { new Line(c1, c2), new Line(c2, c3), new Line(c3, c4), new Line(c4, c1) };
                e.Display.DrawLines(lines, Color.Purple);
            }
            if (meshVisualizationEnabled)
            {
                // The shader preview is skipped while the project is computing, so it is never fed
                // height data that is still being written.
                if (RhinoEmbossPlugIn.ThePlugIn.Project.IsComputing == false)
                {
                    try
                    {
                        EmbossProject project = RhinoEmbossPlugIn.ThePlugIn.Project;
                        if (e.Display.SupportsShading)
                        {
                            if (e.Display.IsOpenGL)
                            {
                                // The first upload waits until height data exists. It clears
                                // UpdateShader so the same data is not sent again in that frame.
                                if (heightMapUploaded == false)
                                {
                                    if (project.HeightsDataForShader != null)
                                    {
                                        Shader.PreOpenGL();
                                        Shader.SetHeightMap(RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader);
                                        // ChangeSize gets the bitmap's pixel dimensions, the
                                        // project's model dimensions and MaxZ, so the shader can
                                        // scale heights to model units.
                                        Shader.ChangeSize((uint)project.BitmapX, (uint)project.BitmapY, (uint)project.X, (uint)project.Y, (float)project.MaxZ, 1.0f);
                                        heightMapUploaded = true;
                                        project.UpdateShader = false;
                                    }
                                }

                                // A later data change, flagged through UpdateShader, re-sends the
                                // height map and size without repeating PreOpenGL.
                                if (project.UpdateShader)
                                {
                                    Shader.SetHeightMap(RhinoEmbossPlugIn.ThePlugIn.Project.HeightsDataForShader);
                                    Shader.ChangeSize((uint)project.BitmapX, (uint)project.BitmapY, (uint)project.X, (uint)project.Y, (float)project.MaxZ, 1.0f);
                                    project.UpdateShader = false;
                                }
                                if (heightMapUploaded)
                                {
                                    Shader.UploadForFrameAndDraw();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            // Runs whether or not the shader preview is enabled. A height-field mesh is drawn only
            // when it is enabled and has both a mesh and a material.
            foreach (EmbossOperation eachOperation in RhinoEmbossPlugIn.ThePlugIn.Project.Operations)
            {
                EmbossOperation operation = eachOperation as EmbossOperation;
                if ((operation is EmbossOperationHeightField) && operation.Enable)
                {
                    EmbossOperationHeightField operationMesh = operation as EmbossOperationHeightField;
                    if (operationMesh.Mesh != null)
                    {
                        if (operationMesh.DisplayMaterial != null)
                        {
                            e.Display.DrawMeshShaded(operationMesh.Mesh, operationMesh.DisplayMaterial);
                        }
                    }
                }
            }
            // The placed-image quad is drawn last, over the relief, and only after
            // UpdatePlaceImage has given it a material.
            if (RhinoEmbossPlugIn.ThePlugIn.Project != null)
            {
                if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh != null)
                {
                    if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial != null)
                    {
                        e.Display.DrawMeshShaded(RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh, RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageDisplayMaterial);
                    }
                }
            }
        }
        #endregion RhinoDisplayConduit -------------------------------------------------

        /// <summary>
        /// Standard designer dispose: owned components are released only on an explicit dispose,
        /// then the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
