using System;

namespace PointTransformations
{
    /// <summary>
    /// A matrix of doubles kept as rows. A point is one row (X, Y, 1), and a transformation acts
    /// on the points when their matrix is multiplied by it on the right.
    /// </summary>
    public class Matrix
    {
        private double[][] mRows;
        private int mWidth;

        /// <summary>
        /// A matrix of the given size, filled with zeros.
        /// </summary>
        public Matrix(int height, int width)
        {
            mRows = new double[height][];
            for (int r = 0; r < height; r++)
            {
                mRows[r] = new double[width];
            }
            mWidth = width;
        }

        public int Height
        {
            get { return mRows.Length; }
        }

        public int Width
        {
            get { return mWidth; }
        }

        /// <summary>
        /// The row's own array, so that writing into it writes into the matrix.
        /// </summary>
        public double[] Row(int r)
        {
            return mRows[r];
        }

        /// <summary>
        /// The product this x other.
        /// </summary>
        public Matrix Multiply(Matrix other)
        {
            Matrix product = new Matrix(Height, other.Width);
            for (int r = 0; r < Height; r++)
            {
                for (int c = 0; c < other.Width; c++)
                {
                    double sum = 0;
                    for (int k = 0; k < Width; k++)
                    {
                        sum += mRows[r][k] * other.mRows[k][c];
                    }
                    product.mRows[r][c] = sum;
                }
            }
            return product;
        }

        /// <summary>
        /// Turns row points about the origin by the angle in radians, from the X axis towards the Y axis.
        /// </summary>
        public static Matrix Rotation(double angle)
        {
            Matrix m = Identity();
            m.mRows[0][0] = Math.Cos(angle);
            m.mRows[0][1] = Math.Sin(angle);
            m.mRows[1][0] = -Math.Sin(angle);
            m.mRows[1][1] = Math.Cos(angle);
            return m;
        }

        /// <summary>
        /// Stretches row points away from the origin by sx along X and sy along Y.
        /// </summary>
        public static Matrix Scaling(double sx, double sy)
        {
            Matrix m = Identity();
            m.mRows[0][0] = sx;
            m.mRows[1][1] = sy;
            return m;
        }

        /// <summary>
        /// Moves row points by dx along X and dy along Y.
        /// </summary>
        public static Matrix Translation(double dx, double dy)
        {
            Matrix m = Identity();
            m.mRows[2][0] = dx;
            m.mRows[2][1] = dy;
            return m;
        }

        private static Matrix Identity()
        {
            Matrix m = new Matrix(3, 3);
            for (int i = 0; i < 3; i++)
            {
                m.mRows[i][i] = 1;
            }
            return m;
        }
    }
}
