/*
 * Static image helpers for the plug-in: PNG byte-array round trips, packing a 24-bit RGB colour
 * into a fraction and back, greyscale conversion through a colour matrix, and rendering a top-view
 * preview of one Rhino object. The preview path changes the active viewport, object visibility and
 * selection, renders, and then puts each of these back. DoubleToColor is the inverse of
 * ColorToDouble apart from its special case for 1.0.
 */
namespace RhinoEmboss.Kernel.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Rhino;
    using Rhino.Commands;
    using Rhino.Display;
    using Rhino.DocObjects;
    using Rhino.Geometry;

    public static class Graphical
    {
        /// <summary>
        /// 2^24, the count of distinct 24-bit RGB values, used as divisor and multiplier for the
        /// packed-colour conversions.
        /// </summary>
        public const long RgbMax = 0x1000000L;

        /// <summary>
        /// Returns null for null input; otherwise the PNG encoding of a copy of the bitmap.
        /// </summary>
        public static byte[] BitmapToByteArray(Bitmap bm)
        {
            byte[] buffer;
            if (bm == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Bitmap bitmap = new Bitmap(bm))
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    // ToArray still returns the contents of a MemoryStream after Close.
                    stream.Close();
                    buffer = stream.ToArray();
                }
            }
            return buffer;
        }

        public static Bitmap ByteArrayToBitmap(byte[] ba)
        {
            Bitmap bitmap;
            if (ba == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(ba))
            {
                // A copy, since a bitmap read from a stream needs that stream open for its lifetime.
                using (Bitmap image = new Bitmap(stream))
                {
                    bitmap = new Bitmap(image);
                }
                stream.Close();
            }
            return bitmap;
        }

        /// <summary>
        /// Packs R, G and B into one 24-bit integer and divides by RgbMax, ignoring alpha: (128, 0,
        /// 0) gives 0x800000 / 0x1000000 = 0.5, and every result lies in [0, 1).
        /// </summary>
        public static double ColorToDouble(Color value)
        {
            int num = value.R;
            num = (num << 8) + value.G;
            num = (num << 8) + value.B;
            return ((double) num) / RgbMax;
        }

        public static Color DoubleToColor(double percentage)
        {
            // Exactly 1.0 would give 0x1000000, whose low 24 bits are all zero, so it would come
            // out black; it is mapped to white instead.
            if (percentage == 1.0)
            {
                return Color.FromArgb(0xff, 0xff, 0xff);
            }
            // The product is truncated, so 0.5 gives 8388608 and then (128, 0, 0); bits above the
            // lowest 24 are dropped by the masks.
            int num = (int)(RgbMax * percentage);
            int r = (num >> 0x10) & 0xff;
            int g = (num >> 8) & 0xff;
            int b = num & 0xff;
            return Color.FromArgb(0xff, r, g, b);
        }

        /// <summary>
        /// Returns null for null input; otherwise a new bitmap of the same size with the original
        /// drawn through the matrix.
        /// </summary>
        public static Bitmap GrayScale(Bitmap original)
        {
            if (original == null)
            {
                return null;
            }
            Bitmap bitmap = new Bitmap(original.Width, original.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            // Rows hold the weights of input red, green and blue, so each output channel gets 0.3R
            // + 0.59G + 0.11B; setting the two diagonal entries keeps alpha and the matrix's
            // translation row.
            float[][] newColorMatrix = new float[][] { new float[] { 0.3f, 0.3f, 0.3f, 0f, 0f }, new float[] { 0.59f, 0.59f, 0.59f, 0f, 0f }, new float[] { 0.11f, 0.11f, 0.11f, 0f, 0f }, new float[5], new float[5] };
            newColorMatrix[3][3] = 1f;
            newColorMatrix[4][4] = 1f;
            ColorMatrix matrix = new ColorMatrix(newColorMatrix);
            ImageAttributes imageAttr = new ImageAttributes();
            imageAttr.SetColorMatrix(matrix);
            graphics.DrawImage(original, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttr);
            graphics.Dispose();
            imageAttr.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Returns false for an empty id, a zero width or height, or an id not in the document;
        /// otherwise true with a copy of the render in preview.
        /// </summary>
        public static bool GetPreviewImage(Guid objectID, int w, int h, out Bitmap preview)
        {
            preview = null;
            if (((objectID == Guid.Empty) || (w == 0)) || (h == 0))
            {
                return false;
            }
            if (RhinoDoc.ActiveDoc.Objects.Find(objectID) == null)
            {
                return false;
            }
            // Selection, grid, axes, visibility and camera are recorded first so the code after
            // the render can restore them.
            bool wasSelected = RhinoDoc.ActiveDoc.Objects.Find(objectID).IsSelected(false) == 1;
            Rhino.Geometry.BoundingBox box = RhinoDoc.ActiveDoc.Objects.Find(objectID).Geometry.GetBoundingBox(true);
            bool constructionGridVisible = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionGridVisible;
            bool constructionAxesVisible = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionAxesVisible;
            if (constructionGridVisible)
            {
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionGridVisible = false;
            }
            if (constructionAxesVisible)
            {
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionAxesVisible = false;
            }
            bool visible = true;
            if (!RhinoDoc.ActiveDoc.Objects.Find(objectID).Visible)
            {
                visible = false;
                RhinoDoc.ActiveDoc.Objects.Show(objectID, true);
            }
            ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings
            {
                VisibleFilter = true
            };
            List<Guid> list = new List<Guid>();
            // Only objects hidden here are remembered, so objects hidden beforehand stay hidden
            // afterwards.
            foreach (RhinoObject obj in RhinoDoc.ActiveDoc.Objects.GetObjectList(settings))
            {
                if (obj.Id != objectID)
                {
                    list.Add(obj.Id);
                    RhinoDoc.ActiveDoc.Objects.Hide(obj.Id, true);
                }
            }
            Rhino.Geometry.Point3d location = new Rhino.Geometry.Point3d(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraLocation);
            Vector3d direction = new Vector3d(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraDirection);
            Rhino.Geometry.Point3d target = new Rhino.Geometry.Point3d(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraTarget);
            Vector3d cameraUp = new Vector3d(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraUp);
            // Switches to a top view centred on the object and zooms to its bounding box; the
            // previous camera was saved just above.
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetToPlanView(box.Center, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis, false);
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(box);
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            // Drawing stays off until the other objects are shown again, and DrawToBitmap renders
            // the viewport into a w by h bitmap.
            RhinoView.EnableDrawing = false;
            Bitmap image = DisplayPipeline.DrawToBitmap(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport, w, h);
            preview = new Bitmap(image);
            foreach (Guid objectid in list)
            {
                RhinoDoc.ActiveDoc.Objects.Show(objectid, true);
            }
            RhinoView.EnableDrawing = true;
            // Restores selection, grid, axes, the object's hidden state and the camera, then
            // redraws the view.
            if (wasSelected)
            {
                RhinoDoc.ActiveDoc.Objects.Select(objectID, true);
            }
            if (constructionGridVisible)
            {
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionGridVisible = true;
            }
            if (constructionAxesVisible)
            {
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ConstructionAxesVisible = true;
            }
            if (!visible)
            {
                RhinoDoc.ActiveDoc.Objects.Hide(objectID, true);
            }
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetCameraLocation(location, false);
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetCameraDirection(direction, false);
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetCameraTarget(target, false);
            RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.CameraUp = cameraUp;
            RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
            return true;
        }
    }
}
