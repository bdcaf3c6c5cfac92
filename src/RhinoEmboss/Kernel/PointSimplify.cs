/*
 * Holds a mutable pair of double coordinates that compare by exact value, so two points built from
 * the same numbers act as one key in hash-based collections.
 */
using System;

namespace RhinoEmboss.Kernel
{
    public class PointSimplify
    {
        private double m_X;
        private double m_Y;

        public PointSimplify(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        protected bool Equals(PointSimplify other)
        {
            return m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying X's hash by 397 before the XOR keeps swapped coordinates apart, so
                // (1,2) and (2,1) usually get different hashes.
                return (m_X.GetHashCode() * 397) ^ m_Y.GetHashCode();
            }
        }

        public double X
        {
            get { return m_X; }
            // Changing X or Y after the point is stored in a hash set or dictionary changes its
            // hash.
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring the exact same runtime type means a derived instance never equals a plain
            // PointSimplify, even with equal coordinates.
            if (obj.GetType() != GetType()) return false;
            return Equals((PointSimplify)obj);
        }
    }
}
