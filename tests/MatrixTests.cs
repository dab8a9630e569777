/*
 * Tests for Matrix: Of builds a matrix by copying plain rows into it, AssertRow compares a row
 * against expected values to nine decimal places, and three facts check a non-square product, a
 * quarter turn and scaling followed by translation.
 */
using System;
using Xunit;

namespace PointTransformations.Tests
{
    public class MatrixTests
    {
        private static Matrix Of(double[][] rows)
        {
            // The width comes from the first row, so an empty array throws here.
            Matrix m = new Matrix(rows.Length, rows[0].Length);
            for (int r = 0; r < rows.Length; r++)
            {
                // Copying into Row fills the matrix because Row hands back the matrix's own array.
                rows[r].CopyTo(m.Row(r), 0);
            }
            return m;
        }

        private static void AssertRow(double[] expected, double[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int c = 0; c < expected.Length; c++)
            {
                // Nine decimal places, because Math.Cos(π/2) is not exactly zero.
                Assert.Equal(expected[c], actual[c], 9);
            }
        }

        [Fact]
        public void MultiplyGivesTheProductOfNonSquareMatrices()
        {
            Matrix a = Of(new[] { new double[] { 1, 2, 3 }, new double[] { 4, 5, 6 } });
            Matrix b = Of(new[] { new double[] { 7, 8 }, new double[] { 9, 10 }, new double[] { 11, 12 } });

            Matrix product = a.Multiply(b);

            Assert.Equal(2, product.Height);
            // For example, 1·7 + 2·9 + 3·11 = 58.
            AssertRow(new double[] { 58, 64 }, product.Row(0));
            AssertRow(new double[] { 139, 154 }, product.Row(1));
        }

        [Fact]
        public void RotationTurnsAPointAboutTheOrigin()
        {
            Matrix point = Of(new[] { new double[] { 1, 0, 1 } });

            // (1, 0, 1) gives x = cos(π/2) ≈ 0 and y = sin(π/2) = 1.
            AssertRow(new double[] { 0, 1, 1 }, point.Multiply(Matrix.Rotation(Math.PI / 2)).Row(0));
        }

        [Fact]
        public void ScalingThenTranslationMovesEveryPoint()
        {
            Matrix points = Of(new[] { new double[] { 1, 0, 1 }, new double[] { -1, 2, 1 } });

            Matrix moved = points.Multiply(Matrix.Scaling(2, 3)).Multiply(Matrix.Translation(5, -1));

            // (1, 0) scales to (2, 0), then moves by (5, −1) to (7, −1).
            AssertRow(new double[] { 7, -1, 1 }, moved.Row(0));
            AssertRow(new double[] { 3, 5, 1 }, moved.Row(1));
        }
    }
}
