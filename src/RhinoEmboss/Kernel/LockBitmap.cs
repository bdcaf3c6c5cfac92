using System;

using System.Drawing;
using System.Drawing.Imaging;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// Encapsulate a bitmap such that it can be manipulated on
    ///   a byte-level.
    /// </summary>
    public class LockBitmap
    {
        /// <summary>
        /// Source bitmap
        /// </summary>
        private readonly Bitmap crtbmp;

        /// <summary>
        /// Data
        /// </summary>
        private BitmapData crtdata;

        /// <summary>
        /// Bitmap bytes
        /// </summary>
        private byte[] pixels = null;

        /// <summary>
        /// Bit depth of bitmap
        /// </summary>
        private int crtdepth;

        /// <summary>
        /// Width of bitmap
        /// </summary>
        private int crtwidth;

        /// <summary>
        /// Height of bitmap
        /// </summary>
        private int crtheight;

        /// <summary>
        /// Pointer
        /// </summary>
        private IntPtr crtptr = IntPtr.Zero;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">Source bitmap</param>
        public LockBitmap(Bitmap source)
        {
            // Only keeps the bitmap; Depth, Width, Height and Pixels stay unset until LockBits
            // runs.
            crtbmp = source;
        }

        /// <summary>
        /// Pixel bytes of bitmap.
        /// </summary>
        public byte[] Pixels
        {
            get { return pixels; }
            set { pixels = value; }
        }

        /// <summary>
        /// Depth of bitmap.
        /// </summary>
        public int Depth
        {
            get { return crtdepth; }
            private set { crtdepth = value; }
        }

        /// <summary>
        /// Width of bitmap.
        /// </summary>
        public int Width
        {
            get { return crtwidth; }
            private set { crtwidth = value; }
        }

        /// <summary>
        /// Height of bitmap.
        /// </summary>
        public int Height
        {
            get { return crtheight; }
            private set { crtheight = value; }
        }

        /// <summary>
        /// Lock the bitmap data.
        /// </summary>
        public void LockBits()
        {
            try
            {
                // Get width and height of bitmap
                Width = crtbmp.Width;
                Height = crtbmp.Height;

                // Get total locked pixels count
                int PixelCount = Width * Height;

                // Create rectangle to lock
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, Width, Height);

                // Get source bitmap pixel format size
                Depth = System.Drawing.Image.GetPixelFormatSize(crtbmp.PixelFormat);

                // Check if bpp (Bits Per Pixel) is 8, 24, or 32
                if (Depth != 8 && Depth != 24 && Depth != 32)
                {
                    // Other depths such as 1, 4, 16 or 48 bpp are rejected before the bitmap is
                    // locked, so this path leaves it unlocked.
                    throw new ArgumentException("Only 8, 24 and 32 bpp images are supported.");
                }

                // Lock bitmap and return bitmap data
                crtdata = crtbmp.LockBits(rect, ImageLockMode.ReadWrite, crtbmp.PixelFormat);

                // create byte array to copy pixel values
                int step = Depth / 8;
                // Rows are Stride bytes apart, padded to a multiple of four: a 5 x 2 image at 24 bpp
                // gives step 3 and a stride of 16, so 2 * 16 = 32 bytes.
                Pixels = new byte[crtdata.Stride * Height];
                // Scan0 is kept so UnlockBits writes back to the same locked memory.
                crtptr = crtdata.Scan0;

                // Copy data from pointer to array
                System.Runtime.InteropServices.Marshal.Copy(crtptr, Pixels, 0, Pixels.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlock the bitmap data.
        /// </summary>
        public void UnlockBits()
        {
            // Call exactly once after each LockBits; edits to Pixels reach the bitmap only through
            // this copy back.
            try
            {
                // Copy data from byte array to pointer
                System.Runtime.InteropServices.Marshal.Copy(Pixels, 0, crtptr, Pixels.Length);

                // Unlock bitmap data
                crtbmp.UnlockBits(crtdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get pixel colour.
        /// </summary>
        /// <param name="x">X position</param>
        /// <param name="y">Y position</param>
        public System.Drawing.Color GetPixel(int x, int y)
        {
            // Valid only between LockBits and UnlockBits; before LockBits, Pixels is null.
            System.Drawing.Color clr = System.Drawing.Color.Empty;

            // Get color components count
            int bytesPerPixel = Depth / 8;

            // Get start index of the specified pixel
            int i = (y * crtdata.Stride) + (x * bytesPerPixel);

            // Example: 24 bpp, Width 100 (stride 300), pixel (2, 1) starts at 300 + 2 * 3 = 306. x must
            // lie in 0..Width-1 and y in 0..Height-1; this check rejects only indices past the end
            // of the array.
            if (i > Pixels.Length - bytesPerPixel)
                throw new IndexOutOfRangeException();

            if (Depth == 32) // For 32 bpp get Red, Green, Blue and Alpha
            {
                // GDI+ stores 24 and 32 bpp pixels in blue, green, red (, alpha) byte order, hence
                // the reversed reads.
                byte b = Pixels[i];
                byte g = Pixels[i + 1];
                byte r = Pixels[i + 2];
                byte a = Pixels[i + 3]; // a
                clr = System.Drawing.Color.FromArgb(a, r, g, b);
            }
            if (Depth == 24) // For 24 bpp get Red, Green and Blue
            {
                byte b = Pixels[i];
                byte g = Pixels[i + 1];
                byte r = Pixels[i + 2];
                clr = System.Drawing.Color.FromArgb(r, g, b);
            }
            // The byte is treated as a grey level; the bitmap palette is not consulted.
            if (Depth == 8)
            // For 8 bpp get color value (Red, Green and Blue values are the same)
            {
                byte c = Pixels[i];
                clr = System.Drawing.Color.FromArgb(c, c, c);
            }
            return clr;
        }

        /// <summary>
        /// Set pixel colour.
        /// </summary>
        /// <param name="x">X position</param>
        /// <param name="y">Y position</param>
        /// <param name="color">Color</param>
        public void SetPixel(int x, int y, System.Drawing.Color color)
        {
            // Get color components count
            int cCount = Depth / 8;

            // Get start index of the specified pixel
            int i = (y * crtdata.Stride) + (x * cCount);

            // Writes only to Pixels; the bitmap changes when UnlockBits copies the buffer back.
            if (Depth == 32) // For 32 bpp set Red, Green, Blue and Alpha
            {
                Pixels[i] = color.B;
                Pixels[i + 1] = color.G;
                Pixels[i + 2] = color.R;
                Pixels[i + 3] = color.A;
            }
            if (Depth == 24) // For 24 bpp set Red, Green and Blue
            {
                Pixels[i] = color.B;
                Pixels[i + 1] = color.G;
                Pixels[i + 2] = color.R;
            }
            if (Depth == 8)
            // For 8 bpp set color value (Red, Green and Blue values are the same)
            {
                // Only the blue component is stored, so a colour that is not grey loses its red
                // and green.
                Pixels[i] = color.B;
            }
        }
    }
}
