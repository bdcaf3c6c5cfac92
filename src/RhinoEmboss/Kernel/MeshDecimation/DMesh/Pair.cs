/*
 * Represents an unordered pair of distinct integer indices, stored smaller first so that (7,3) and
 * (3,7) end up the same, with a comparer that lets pairs act as hash keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.UI;
using Rhino.Geometry;
using System.Runtime.Serialization;


namespace RhinoEmboss.Kernel.MeshDecimation.DMesh
{
    public class Pair
    {
        readonly int i_; public int First { get { return i_; } }
        readonly int j_; public int Second { get { return j_; } }
        public Pair(int i, int j)
        {
            // A pair of equal indices is rejected. The exception type is private, so callers can
            // only catch it as Exception.
            if (i == j)
                throw new SelfPairException();
            // Sorting here is what allows the comparer to match fields in order; Pair(7,3) gives
            // First 3 and Second 7.
            if (i < j)
            {
                i_ = i;
                j_ = j;
            }
            else
            {
                i_ = j;
                j_ = i;
            }
        }
        class SelfPairException : Exception
        {
            public SelfPairException() { }

            public SelfPairException(string message) { }

            public SelfPairException(string message, Exception innerException) { }

            protected SelfPairException(SerializationInfo info, StreamingContext context) { }
        }

        public class EqualityComparer : IEqualityComparer<Pair>
        {
            public EqualityComparer() { }

            #region IEqualityComparer<Pair> Members

            public bool Equals(Pair x, Pair y)
            {
                if (x.First == y.First)
                    return (x.Second == y.Second);
                return false;
            }

            public int GetHashCode(Pair x)
            {
                // XOR matches for equal pairs, but it can also match for different ones: (1,2) and
                // (0,3) both give 3, and Equals tells them apart.
                return x.First ^ x.Second;
            }

            #endregion
        }
    }
}
