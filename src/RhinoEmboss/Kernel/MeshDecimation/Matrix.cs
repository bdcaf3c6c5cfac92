/*
 * Holds a 4x4 quadric in a flat 16-element array, with the few operations decimation needs:
 * element access, element-wise addition, a symmetry check and 3x3 minor determinants picked by
 * flat index.
 */
namespace RhinoEmboss.Kernel.MeshDecimation
{
    /// <summary>
    /// 4x4 matrix of doubles stored row-major (index = row * 4 + column), used for the error quadrics.
    /// </summary>
    public class Matrix
    {
        private readonly double[] _m;

        /// <summary>
        /// Matrix(0d) gives the zero matrix that the sums start from.
        /// </summary>
        public Matrix(double fill)
        {
            _m = new double[16];
            for (int i = 0; i < 16; i++) _m[i] = fill;
        }

        public Matrix(double m0, double m1, double m2, double m3, double m4, double m5, double m6, double m7,
                      double m8, double m9, double m10, double m11, double m12, double m13, double m14, double m15)
        {
            _m = new[] { m0, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, m11, m12, m13, m14, m15 };
        }

        /// <summary>
        /// An index outside 0..15 throws IndexOutOfRangeException from the array.
        /// </summary>
        public double this[int index]
        {
            get { return _m[index]; }
            set { _m[index] = value; }
        }

        public static Matrix operator +(Matrix a, Matrix b)
        {
            Matrix sum = new Matrix(0d);
            // Returns a new matrix; neither operand changes.
            for (int i = 0; i < 16; i++) sum._m[i] = a._m[i] + b._m[i];
            return sum;
        }

        public bool IsSymmetric()
        {
            // Compares each upper element with its mirror using exact equality, so rounding
            // differences count as asymmetric.
            for (int r = 0; r < 4; r++)
                for (int c = r + 1; c < 4; c++)
                    if (_m[r * 4 + c] != _m[c * 4 + r]) return false;
            return true;
        }

        /// <summary>
        /// Determinant of the 3x3 matrix made of the given elements, row by row.
        /// </summary>
        public double Det(int a11, int a12, int a13, int a21, int a22, int a23, int a31, int a32, int a33)
        {
            // Cofactor expansion along the first row; Det(0, 1, 2, 4, 5, 6, 8, 9, 10) is the
            // upper-left 3x3.
            return _m[a11] * (_m[a22] * _m[a33] - _m[a23] * _m[a32])
                 - _m[a12] * (_m[a21] * _m[a33] - _m[a23] * _m[a31])
                 + _m[a13] * (_m[a21] * _m[a32] - _m[a22] * _m[a31]);
        }
    }
}
