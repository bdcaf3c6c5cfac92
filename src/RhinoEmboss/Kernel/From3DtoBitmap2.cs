/*
 * Samples a mesh's height on a grid over its XY bounding box by casting one vertical ray per
 * pixel, then turns the heights into a bitmap. The constructor stores the mesh, output size and
 * ray direction; Compute fills the height grid through IntersectMesh and then draws either a grey
 * image or a packed-colour image, and Bitmap holds the result afterwards. MinCurrentZ and
 * MaxCurrentZ are shared running limits that IntersectMesh widens with each hit and Compute
 * resets. The grey image scales over the mesh's full Z range and draws misses black, while the
 * colour image scales over the hit range only and leaves misses transparent.
 */
namespace RhinoEmboss.Kernel
{
    using System;
    using System.Drawing;
    using Rhino.Geometry;
    using Rhino.Geometry.Intersect;
    using RhinoEmboss.Kernel.Tools;

    public class From3DtoBitmap2
    {
        private Bitmap _bitmapRes;
        private readonly Mesh _geometry;
        /// <summary>
        /// Z limits of the mesh's bounding box, set by Compute and read by Normalize; the
        /// constructor's extreme values are replaced before any use.
        /// </summary>
        private double _maxStartZ;
        private double _minStartZ;
        /// <summary>
        /// Heights indexed [column, row], holding hit Z or NaN for a miss; the array is one larger
        /// than the image in each dimension, but only Width by Height cells are written.
        /// </summary>
        private double[,] _res;
        private BoundingBox _sceneBoundingBox;
        /// <summary>
        /// True casts rays downward from above the box, so the top surface is sampled; false casts
        /// upward from below.
        /// </summary>
        private bool _upSide;
        private Size _size;
        private bool _Colori;

        public From3DtoBitmap2(Mesh mesh, Size size, bool upside)
        {
            this._geometry = mesh;
            this._size = size;
            // Used only by IntersectMesh to place ray origins outside the mesh.
            this._sceneBoundingBox = mesh.GetBoundingBox(true);
            this._maxStartZ = double.MinValue;
            this._minStartZ = double.MaxValue;
            this._upSide = upside;
        }

        /// <summary>
        /// Always returns true; a miss is reported as a point with NaN Z rather than through the
        /// return value.
        /// </summary>
        private bool IntersectMesh(Mesh geometry, Point3d pStart, out Point3d intersectPoint)
        {
            Point3d point;
            Vector3d vector;
            if (this._upSide)
            {
                point = new Point3d(pStart.X, pStart.Y, this._sceneBoundingBox.Max.Z + 1.0);
                vector = -Plane.WorldXY.Normal;
            }
            else
            {
                point = new Point3d(pStart.X, pStart.Y, this._sceneBoundingBox.Min.Z - 1.0);
                vector = Plane.WorldXY.Normal;
            }
            Ray3d ray = new Ray3d(point, vector);
            // A parameter of -1 is treated as a miss.
            double parameter = Rhino.Geometry.Intersect.Intersection.MeshRay(geometry, ray);
            if (parameter != -1.0)
            {
                intersectPoint = ray.PointAt(parameter);
                if (intersectPoint.Z < this.MinCurrentZ)
                {
                    this.MinCurrentZ = intersectPoint.Z;
                }
                if (intersectPoint.Z > this.MaxCurrentZ)
                {
                    this.MaxCurrentZ = intersectPoint.Z;
                }
            }
            else
            {
                intersectPoint = new Point3d(pStart.X, pStart.Y, double.NaN);
            }
            return true;
        }

        /// <summary>
        /// Returns false for a null mesh or when either image dimension is under 10 pixels.
        /// </summary>
        public bool Compute()
        {
            // Reset before the early returns, so limits from an earlier call never survive a new
            // one.
            this.MaxCurrentZ = double.MinValue;
            this.MinCurrentZ = double.MaxValue;
            if (this._geometry == null)
            {
                return false;
            }
            BoundingBox box = this._geometry.GetBoundingBox(true);
            this._maxStartZ = box.Max.Z;
            this._minStartZ = box.Min.Z;
            if ((this._size.Height < 10) || (this._size.Width < 10))
            {
                return false;
            }
            // A flat mesh gives a plain white image with both limits at its Z, and no rays are
            // cast.
            if ((box.Max.Z - box.Min.Z) < double.Epsilon)
            {
                this._bitmapRes = new Bitmap(this._size.Width, this._size.Height);
                Graphics graphics = Graphics.FromImage(this._bitmapRes);
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, this._size.Width, this._size.Height));
                graphics.Dispose();
                this.MinCurrentZ = box.Max.Z;
                this.MaxCurrentZ = box.Max.Z;
                return true;
            }
            this._res = new double[this._size.Width + 1, this._size.Height + 1];
            double width = Math.Abs(box.Max.X - box.Min.X);
            double height = Math.Abs(box.Max.Y - box.Min.Y);
            // For a box 100 units wide and a width of 200 pixels, stepX is 0.5; samples run from
            // Min.X to Max.X minus one step, so the far edge is never sampled.
            double stepX = width / this._size.Width;
            double stepY = height / this._size.Height;
            double x = box.Min.X;
            double y = box.Min.Y;
            // Row 0 is sampled at Min.Y, so Y grows downward in the image.
            for (int i = 0; i < this._size.Height; i++)
            {
                for (int k = 0; k < this._size.Width; k++)
                {
                    Point3d point = new Point3d(x, y, 0.0);
                    Point3d hit;
                    this.IntersectMesh(this._geometry, point, out hit);
                    this._res[k, i] = hit.Z;
                    x += stepX;
                }
                x = box.Min.X;
                y += stepY;
            }
            if (this.Generate16MilionsBitmap)
            {
                this.GenerateColorImage();
            }
            else
            {
                this.GenerateImage();
            }
            return true;
        }

        /// <summary>
        /// With box Z from 0 to 10, a hit at 2.5 normalizes to 0.25 and becomes grey 63 after
        /// truncation.
        /// </summary>
        private void GenerateImage()
        {
            Bitmap bitmap = new Bitmap(this._size.Width, this._size.Height);
            LockBitmap locked = new LockBitmap(bitmap);
            locked.LockBits();
            for (int i = 0; i < this._size.Height; i++)
            {
                for (int j = 0; j < this._size.Width; j++)
                {
                    double level = this.Normalize(this._res[j, i]);
                    int grey = (int) (level * 255.0);
                    locked.SetPixel(j, i, Color.FromArgb(grey, grey, grey));
                }
            }
            locked.UnlockBits();
            this._bitmapRes = new Bitmap(bitmap);
        }

        private void GenerateColorImage()
        {
            Bitmap bitmap = new Bitmap(this._size.Width, this._size.Height);
            LockBitmap locked = new LockBitmap(bitmap);
            locked.LockBits();
            for (int i = 0; i < this._size.Height; i++)
            {
                for (int j = 0; j < this._size.Width; j++)
                {
                    if (double.IsNaN(this._res[j, i]))
                    {
                        locked.SetPixel(j, i, Color.Transparent);
                        continue;
                    }
                    double level = this.NormalizeToHits(this._res[j, i]);
                    locked.SetPixel(j, i, Graphical.DoubleToColor(level));
                }
            }
            locked.UnlockBits();
            this._bitmapRes = new Bitmap(bitmap);
        }

        /// <summary>
        /// Clamps to the bounding box Z range: with limits 0 and 10, a value of 7 gives 0.7 and a
        /// value of 12 gives 1.0.
        /// </summary>
        private double Normalize(double value)
        {
            double z = value;
            // A miss (NaN) maps to 0 like the lowest Z.
            if (double.IsNaN(value) || value <= this._minStartZ)
            {
                return 0.0;
            }
            if (value >= this._maxStartZ)
            {
                return 1.0;
            }
            double range = this._maxStartZ - this._minStartZ;
            z -= this._minStartZ;
            return (z / range);
        }

        private double NormalizeToHits(double value)
        {
            // Scales over the range of hit Z. For example, a hit at 5 between 0 and 10 gives 0.5,
            // which becomes (128, 0, 0). The maximum itself gives 1.0, which becomes white; when
            // every hit has the same Z, each gives 1.0.
            return this.MaxCurrentZ > this.MinCurrentZ ? (value - this.MinCurrentZ) / (this.MaxCurrentZ - this.MinCurrentZ) : 1.0;
        }

        public Bitmap Bitmap
        {
            get
            {
                return this._bitmapRes;
            }
            set
            {
                this._bitmapRes = value;
            }
        }
        /// <summary>
        /// Must be set before Compute, which reads it to pick the colour or grey output.
        /// </summary>
        public bool Generate16MilionsBitmap
        {
            get
            {
                return this._Colori;
            }
            set
            {
                this._Colori = value;
            }
        }

        /// <summary>
        /// Stays at double.MinValue after a Compute in which no ray hit the mesh; MinCurrentZ
        /// likewise stays at double.MaxValue.
        /// </summary>
        public double MaxCurrentZ { get; private set; }

        public double MinCurrentZ { get; private set; }
    }
}
