using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace RhinoEmboss.Kernel
{
  public class From3DtoBitmap
  {
    Bitmap m_bitmap;
    BoundingBox m_bbox;
    Mesh m_mesh;
    Mesh m_mesh2;
    float[,] m_tmpData;
    Size m_size;
    Plane m_plane;
    int m_ProgressValue;

    public From3DtoBitmap(Plane plane, BoundingBox bbox, Mesh mesh, Size size)
    {
      m_bbox = bbox;
      m_mesh = mesh;
      m_size = size;
      m_plane = plane;
    }

    public Bitmap Bitmap
    {
      get
      {
        return m_bitmap;
      }
      set
      {
        m_bitmap = value;
      }
    }

    public int Progressvalue
    {
      get
      {
        return m_ProgressValue;
      }
      set
      {
        m_ProgressValue = value;
      }
    }

    #region ProgressChange
    //------------------------------------------------------------------
    public event EventHandler onChange;

    //------------------------------------------------------------------
    // this is the method that does all the work
    public bool Compute()
    {
      if (m_mesh == null)
        return false;
      // Grids smaller than 10 pixels on either side are refused.
      if (m_size.Height < 10 || m_size.Width < 10)
        return false;

      // Create a flat mesh just bigger than the mesh we wish
      // to turn into a bitmap
      Mesh flatMesh;
      CreateFlatMeshFromPlaneAndBBox(m_plane, m_bbox, m_size, out flatMesh);

      // Project the flat mesh's vertices onto the mesh.
      for (int i = 0; i < flatMesh.Vertices.Count; i++)
      {
        Point3d pt = new Point3d(flatMesh.Vertices[i]);
        Point3d newpt;

        ProjectPointToMesh(m_mesh, pt, out newpt);

        double newZ = newpt.Z;
        // Negative heights are floored at 0 before the height range is measured.
        if (newZ < 0.0)
          newZ = 0.0;
        flatMesh.Vertices[i] = new Point3f((float)newpt.X, (float)newpt.Y, (float)newZ);
      }

      flatMesh.FaceNormals.ComputeFaceNormals();
      m_mesh2 = flatMesh.DuplicateMesh();

      GenerateBitmap();
      return true;
    }

    //------------------------------------------------------------------
    private bool ProjectPointToMesh(Mesh mesh, Point3d pt, out Point3d projpt)
    {
      BoundingBox bbox = mesh.GetBoundingBox(false);

      // The ray starts at the mesh's top Z and points along the negative plane normal, so the
      // first hit it returns is the surface seen from above.
      Point3d endPt = new Point3d(pt.X, pt.Y, bbox.Max.Z);
      Ray3d ray = new Ray3d(endPt, -m_plane.Normal);

      double d = Intersection.MeshRay(mesh, ray);
      if (d != -1.0)
      {
        Point3d intPt = ray.PointAt(d);
        projpt = intPt;
      }
      else
      {
        // On a miss, MeshRay returns -1 and the grid point keeps its original position.
        projpt = pt;
      }

      return true;
    }

    //------------------------------------------------------------------
    // get a mesh that covers the area of the bounding box
    private bool CreateFlatMeshFromPlaneAndBBox(Plane plane,
                                                  BoundingBox bbox, Size size, out Mesh flatmesh)
    {
      // Create a flat surface spanning the bounding box
      int l = size.Width;
      // Width - 1 faces across give Width vertices, and likewise for Height, so there is one grid
      // vertex per pixel.
      l--;
      int h = size.Height;
      h--;
      flatmesh = Mesh.CreateFromPlane(plane,
                                         new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), l, h);
      return flatmesh.IsValid;
    }

    //------------------------------------------------------------------
    private bool GenerateBitmap()
    {
      Bitmap bitmap = new Bitmap(m_size.Height, m_size.Width);

      // use LockBitmap class to 'more quickly' write each pixel because we know height
      LockBitmap newbmp = new LockBitmap(bitmap);
      newbmp.LockBits();

      // get the min and max height of the mesh
      Interval interval = GetInterval(m_mesh2);

      // ---------------------------------------  
      int count = 0;
      m_ProgressValue = 0;
      // About 99 progress events over the whole grid. With 10000 vertices the step is 101, so an
      // event fires every 102 vertices. Below 99 vertices the step is 0 and every vertex fires an
      // event.
      int progressstep = m_mesh2.Vertices.Count / 99;
      int progresspercent = 0;

      // in "Vertices", order goes along the x axis until hits the 
      // end then moves to the other Y position and back down along x
      foreach (Point3f pt1 in m_mesh2.Vertices)
      {
        int i = 0;
        int j = count;

        // Turns the running vertex index into column i and row j: j = count mod Width, i = count
        // / Width. With Width 100, count 250 gives i = 2, j = 50.
        while (j >= m_size.Width)
        {
          j -= m_size.Width;
          i++;
        }

        // convert the height into a relative (0-1) gray scale value
        double zvalue = convertToZeroToOne(pt1.Z, interval);
        int intensity = (int)(zvalue * 255.0);

        newbmp.SetPixel(i, j, Color.FromArgb(intensity, intensity, intensity));

        count++;

        // ---------------------------  
        // report progress
        // ---------------------------  
        progresspercent++;
        if (progresspercent > progressstep)
        {
          progresspercent = 0;
          m_ProgressValue++;

          if (onChange != null)
            onChange(this, null);
        }
        // ---------------------------  
      }
      // ---------------------------------------- 

      newbmp.UnlockBits();
      // Pixels are written as Height x Width, y step across and x step down. The 270-degree
      // rotation makes the result Width x Height, x to the right and y upwards.
      bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);

      // The copy is kept apart from the working bitmap that was locked and rotated.
      m_bitmap = new Bitmap(bitmap);

      return true;
    }

    //------------------------------------------------------------------
    // convert the vale to a value between 0 to 1.0
    private double convertToZeroToOne(double value, Interval interval)
    {
      double newvalue = value;
      // clip extremes
      if (value <= interval.Min)
        return 0.0;
      else if (value >= interval.Max)
        return 1.0;

      // other values
      double scaleheight = interval.Max - interval.Min;
      newvalue -= interval.Min;
      newvalue /= scaleheight;

      return newvalue;
    }

    //------------------------------------------------------------------
    // get the interval of the overall height (min to max) of the mesh
    private Interval GetInterval(Mesh mesh)
    {
      BoundingBox bbox = mesh.GetBoundingBox(true);
      Point3d pt1 = bbox.Min;

      return new Interval(pt1.Z, bbox.Max.Z);

    }
    #endregion
  }
}
