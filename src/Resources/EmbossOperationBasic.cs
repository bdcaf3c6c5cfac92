/*
 * Defines a basic emboss operation that holds a height and renders an emboss bitmap from the
 * project's placed image. The operation's nested curves are read as polylines and mapped into
 * bitmap pixel coordinates through the project. The placed image is converted to grayscale,
 * mirrored vertically and drawn only inside those curve regions. CreateEmbossBitmap returns null
 * when there are no nested curves or no placed image mesh, and Duplicate copies the settings into
 * a new instance.
 */
namespace Resources
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Linq;
  using Rhino.Geometry;
  using RhinoEmboss;
  using RhinoEmboss.Kernel;
  using RhinoEmboss.Kernel.Operations;
  using RhinoEmboss.Kernel.Tools;

  /// <summary>
  /// Basic embossing operation class
  /// </summary>
  internal class EmbossOperationBasic : EmbossOperation, IHeightProvider
  {
    #region Variables
    /// <summary>
    /// Height
    /// </summary>
    private double m_Height;
    #endregion

    #region Constructors
    /// <summary>
    /// Default public Constructor
    /// </summary>
    public EmbossOperationBasic()
    {
      // Each new instance gets a random display color; Next(255) gives 0 to 254 for each channel.
      Random ran = new Random();

      // Properties
      this.Enable = true;
      this.Color = Color.FromArgb(ran.Next(255), ran.Next(255), ran.Next(255));
      this.CurvesID = new List<Guid>();
      this.Height = 0.2;
      this.NeedToBeCalculate = true;
      this.DeleteInsideNestedCurves = false;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets or sets height
    /// </summary>
    public double Height
    {
      get
      {
        return this.m_Height;
      }

      set
      {
        this.m_Height = value;
        this.RaiseModified();
        this.RaiseModified();
      }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Duplicates this object
    /// </summary>
    /// <returns>Duplicated object</returns>
    public override EmbossOperation Duplicate()
    {
      EmbossOperationBasic a = new EmbossOperationBasic();
      a.Color = this.Color;
      a.Enable = this.Enable;
      a.Height = this.Height;
      // The ID list is copied into a new list, so adding or removing curves on the duplicate
      // leaves this operation's list unchanged.
      a.CurvesID = new List<Guid>(this.CurvesID);
      a.NeedToBeCalculate = this.NeedToBeCalculate;
      a.Position = this.Position;
      a.DeleteInsideNestedCurves = this.DeleteInsideNestedCurves;
      a.ZStart = this.ZStart;
      a.OperationType = this.OperationType;

      if (this.Bitmap != null)
      {
        // A separate bitmap copy lets either operation dispose its bitmap without affecting the
        // other.
        a.Bitmap = new Bitmap(this.Bitmap);
      }

      return a;
    }

    /// <summary>
    /// Creates the emboss bitmap
    /// </summary>
    /// <returns>As it reads</returns>
    public Bitmap CreateEmbossBitmap()
    {
      var nestedCrves = this.GetNestedCurves();
      if (nestedCrves == null || !nestedCrves.Any())
      {
        return null;
      }

      if (RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh == null)
      {
        return null;
      }

      // The bitmap-space position of the mesh's bounding-box minimum becomes the top-left corner
      // where the grayscale image is drawn.
      var ptMin = RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageMesh.GetBoundingBox(true).Min;
      var ptPos = RhinoEmbossPlugIn.ThePlugIn.Project.GetPointOnBitmapFromPoint3D(ptMin);

      var bitmapX = RhinoEmbossPlugIn.ThePlugIn.Project.BitmapX;
      var bitmapY = RhinoEmbossPlugIn.ThePlugIn.Project.BitmapY;

      // Areas left unpainted by the clipped draw keep this new bitmap's initial pixel values.
      var result = new Bitmap(bitmapX, bitmapY);

      // Zone to write
      var inside = new List<List<PointF>>();

      foreach (var nested in nestedCrves)
      {
        // top level
        if (nested.TopCurve != null)
        {
          // Transform into bitmap points
          var curveBit = new List<PointF>();
          Polyline cuPoli;
          // Only curves that are exact polylines add a region; any other curve is skipped and
          // leaves no area.
          if (nested.TopCurve.TryGetPolyline(out cuPoli))
          {
            for (int i = 0; i < cuPoli.Count; i++)
            {
              var ptTran = RhinoEmbossPlugIn.ThePlugIn.Project.GetPointOnBitmapFromPoint3D(cuPoli[i]);
              curveBit.Add(new PointF(ptTran.X, ptTran.Y));
            }

            inside.Add(curveBit);
          }
        }

        if (nested.InsideCurves != null)
        {
          if (nested.InsideCurves.Any())
          {
            foreach (var c in nested.InsideCurves)
            {
              // Transform inside curves into bitmap points
              var curveBit = new List<PointF>();
              Polyline cuPoli;
              if (c.TryGetPolyline(out cuPoli))
              {
                for (int i = 0; i < cuPoli.Count; i++)
                {
                  var ptTran = RhinoEmbossPlugIn.ThePlugIn.Project.GetPointOnBitmapFromPoint3D(cuPoli[i]);
                  curveBit.Add(new PointF(ptTran.X, ptTran.Y));
                }

                inside.Add(curveBit);
              }
            }
          }
        }
      }

      // The grayscale conversion works on a copy, and the finally block disposes that copy even if
      // GrayScale throws.
      var other = new Bitmap(RhinoEmbossPlugIn.ThePlugIn.Project.PlaceImageBitmap);
      Bitmap tempImage;
      try
      {
        tempImage = Graphical.GrayScale(other);
      }
      finally
      {
        if (other != null)
        {
          other.Dispose();
        }
      }

      // libgdiplus loses an in-place flip of a bitmap that was drawn on; a clone keeps it.
      var grayImage = tempImage;
      tempImage = tempImage.Clone(new Rectangle(Point.Empty, tempImage.Size), tempImage.PixelFormat);
      grayImage.Dispose();
      // Rotating 180 degrees and then flipping X amounts to a single vertical mirror.
      tempImage.RotateFlip(RotateFlipType.Rotate180FlipX);

      // Put the image in gray scale and draw it into the curve
      var graphic = Graphics.FromImage(result);
      try
      {
        var path = new GraphicsPath();
        foreach (var pts in inside)
        {
          // All outlines share one path with the default alternate fill mode, so a point inside
          // both a top curve and one of its inside curves crosses two edges and falls outside the
          // region, which leaves a hole.
          path.AddPolygon(pts.ToArray());
        }

        // Clipping to the path limits DrawImage, so image pixels land only within the curve
        // regions.
        graphic.SetClip(path);
        graphic.DrawImage(tempImage, ptPos.X, ptPos.Y);
      }
      finally
      {
        if (graphic != null)
        {
          graphic.Dispose();
        }
      }

      tempImage.Dispose();

      // The caller receives a copy of the drawn result, and the original is disposed straight
      // after.
      var copy = new Bitmap(result);
      result.Dispose();

      return copy;
    }
    #endregion
  }
}
