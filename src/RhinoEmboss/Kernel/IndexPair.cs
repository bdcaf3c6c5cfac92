/*
 * Represents an unordered pair of two distinct integer indices. The constructor stores them in a
 * fixed order, larger first, and the nested comparer compares those normalized fields. That lets
 * the pair serve as a key in hash-based collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace RhinoEmboss.Kernel
{
    public class IndexPair
    {
        /// <summary>
        /// The arguments are sorted so that (3,5) and (5,3) both end with Higher 5 and Lower 3;
        /// equal indices throw instead.
        /// </summary>
        public IndexPair(int i, int j)
        {
            if(i == j)
            {
                throw new SameIndexException();
            }
            if (i > j)
            {
                higher = i;
                lower = j;
            }
            else
            {
                higher = j;
                lower = i;
            }
        }
        public int Higher
        {
            get { return higher; }
        }
        private int higher;
        public int Lower
        {
            get { return lower; }
        }
        private int lower;
        /// <summary>
        /// Being private, this type can be caught outside IndexPair only as System.Exception.
        /// </summary>
        private class SameIndexException : System.Exception
        {
            public SameIndexException()
            {
            }

            public SameIndexException(string message)
            {
            }

            public SameIndexException(string message, System.Exception innerException)
            {
            }

            protected SameIndexException(SerializationInfo info, StreamingContext context)
            {
            }
        }
        public class EqualityComparer : IEqualityComparer<IndexPair>
        {
            public EqualityComparer()
            {
            }

            #region IEqualityComparer<IndexPair> Members

            /// <summary>
            /// Because both pairs were normalized at construction, comparing field by field already
            /// ignores the order the indices were given in.
            /// </summary>
            public bool Equals(IndexPair x, IndexPair y)
            {
                if (x.Higher == y.Higher && x.Lower == y.Lower)
                    return true;

                return false;
            }

            public int GetHashCode(IndexPair x)
            {
                // For example, (5,3) hashes to 5 XOR 3 = 6, and so does (4,2); such collisions are
                // then settled by Equals.
                return x.Higher ^ x.Lower;
            }
            #endregion
        }
    }
}
