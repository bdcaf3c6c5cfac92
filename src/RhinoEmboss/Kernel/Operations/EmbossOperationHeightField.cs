using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Render;

namespace RhinoEmboss.Kernel.Operations
{
    /// <summary>
    /// Raises the inside of closed curves by the grey levels of a texture, Height for white. One tile
    /// of the texture spans IntervalX by IntervalY on Plane, turned by Angle degrees about its normal,
    /// and repeats; Mesh and DisplayMaterial show that tile.
    /// </summary>
    public class EmbossOperationHeightField : EmbossOperation, IHeightProvider
    {
        #region Variables

        private double _height;
        /// <summary>
        /// The display material reads its texture from this file.
        /// </summary>
        private readonly string _textureFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        #endregion

        public EmbossOperationHeightField()
        {
            EmbossProject project = RhinoEmbossPlugIn.ThePlugIn.Project;
            Enable = true;
            ShowGumballs = true;
            Color = System.Drawing.Color.FromArgb(214, 224, 236);
            CurvesID = new List<Guid>();
            Height = 1;
            // One tile covers the work area until the settings change it.
            Plane plane = Plane.WorldXY;
            plane.Origin = project.BoundingBox.Min;
            Plane = plane;
            IntervalX = new Interval(0, project.X);
            IntervalY = new Interval(0, project.Y);
            BoundingBox = project.BoundingBox;
            NeedToBeCalculate = true;
            DeleteInsideNestedCurves = false;
        }

        #region Properties

        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                RaiseModified();
            }
        }

        public double Angle { get; set; }
        public Bitmap BitmapInput { get; set; }
        public Interval IntervalX { get; set; }
        public Interval IntervalY { get; set; }
        public Plane Plane { get; set; }
        public BoundingBox BoundingBox { get; set; }
        public Mesh Mesh { get; private set; }
        public DisplayMaterial DisplayMaterial { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the textured tile shown in the viewport, and marks this operation and the ones
        /// after it to be calculated again.
        /// </summary>
        public void UpdateHeightFieldAndAllOperations(bool updateMesh, bool updateOperations)
        {
            if (updateMesh && BitmapInput != null)
            {
                var mesh = new Mesh();
                mesh.Vertices.Add(new Point3d(IntervalX.Min, IntervalY.Min, 0));
                mesh.Vertices.Add(new Point3d(IntervalX.Max, IntervalY.Min, 0));
                mesh.Vertices.Add(new Point3d(IntervalX.Max, IntervalY.Max, 0));
                mesh.Vertices.Add(new Point3d(IntervalX.Min, IntervalY.Max, 0));
                mesh.Faces.AddFace(0, 1, 2, 3);
                mesh.TextureCoordinates.SetTextureCoordinates(TextureMapping.CreatePlaneMapping(Plane.WorldXY, IntervalX, IntervalY, new Interval(-1, 1)));
                double angle = Angle * Math.PI / 180;
                mesh.Transform(Transform.PlaneToPlane(Plane.WorldXY, Plane) * Transform.Rotation(Vector3d.XAxis, new Vector3d(Math.Cos(angle), Math.Sin(angle), 0), Point3d.Origin));
                Mesh = mesh;
                BitmapInput.Save(_textureFile);
                DisplayMaterial = new DisplayMaterial();
                DisplayMaterial.SetBitmapTexture(_textureFile, true);
            }
            if (updateOperations)
            {
                foreach (var operation in RhinoEmbossPlugIn.ThePlugIn.Project.Operations)
                {
                    if (operation.Position >= Position) operation.NeedToBeCalculate = true;
                }
                NeedToBeCalculate = true;
            }
        }

        public override EmbossOperation Duplicate()
        {
            var duplicate = new EmbossOperationHeightField
            {
                Color = Color,
                Enable = Enable,
                ShowGumballs = ShowGumballs,
                Height = Height,
                Angle = Angle,
                IntervalX = IntervalX,
                IntervalY = IntervalY,
                Plane = Plane,
                BoundingBox = BoundingBox,
                CurvesID = new List<Guid>(CurvesID),
                ZStart = ZStart,
                OperationType = OperationType,
                NeedToBeCalculate = NeedToBeCalculate,
                Position = Position
            };
            if (BitmapInput != null) duplicate.BitmapInput = new Bitmap(BitmapInput);
            return duplicate;
        }

        #endregion
    }
}
