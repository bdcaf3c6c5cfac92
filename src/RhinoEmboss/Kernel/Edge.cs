using System.Collections.Generic;
using Rhino.Geometry;

namespace RhinoEmboss.Kernel
{
    /// <summary>
    /// A mesh edge with its midpoint, length, number of users
    /// and the indexes of the faces it belongs to
    /// </summary>
    public class Edge
    {
        #region a_constructor

        /// <summary>
        /// This overload leaves Faces null; only the face-taking overload creates the list, so
        /// callers must check Faces before adding to it.
        /// </summary>
        public Edge(Point3d i, Point3d j)
        {
            // Midpoint is the endpoint average: (0,0,0) and (2,4,0) give (1,2,0), with length √20
            // ≈ 4.47.
            this.center = (i+j) /2;
            this.length= (i-j).Length;
            this.Users = 1;
        }

        public Edge(Point3d i, Point3d j, int face)
        {
            this.center = (i + j)/2;
            this.length = (i - j).Length;
            this.Users = 1;
            this.Faces = new List<int>();
            this.Faces.Add(face);
        }
        #endregion a_constructor

        #region Fields
        private double length;
        private readonly Point3d center;
        public List<int> Faces;
        public int Users;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        public double Length
        {
            get { return this.length; }
            set { this.length = value;  }
        }
        public Point3d MidPoint
        {
            get { return this.center; }
        }
        #endregion Properties
    }
}
