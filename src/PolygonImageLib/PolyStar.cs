using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PolygonImageLib
{
    public enum EShapeType
    {
        Polygon,
        Star,
    }

    // ------------------------------------------------------------------

    /// <summary>
    /// A regular polygon or star that fills its render size.
    /// </summary>
    public class PolyStar : Shape
    {
        /// <summary>
        /// Defaults to a polygon.
        /// </summary>
        public static DependencyProperty ShapeTypeProperty = DependencyProp("ShapeType", typeof(EShapeType), EShapeType.Polygon);
        /// <summary>
        /// Defaults to five points.
        /// </summary>
        public static DependencyProperty NumberOfPointsProperty = DependencyProp("NumberOfPoints", typeof(int), 5);

        /// <summary>
        /// A change redraws the shape and brings a layout pass.
        /// </summary>
        static DependencyProperty DependencyProp(string name, Type type, object defaultValue)
        {
            FrameworkPropertyMetadata md = new FrameworkPropertyMetadata(defaultValue,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender);
            return DependencyProperty.Register(name, type, typeof(PolyStar), md);
        }

        // ------------------------------------------------------------------------------

        public EShapeType ShapeType
        {
            get { return (EShapeType)GetValue(ShapeTypeProperty); }
            set { SetValue(ShapeTypeProperty, value); }
        }

        public int NumberOfPoints
        {
            get { return (int)GetValue(NumberOfPointsProperty); }
            set { SetValue(NumberOfPointsProperty, value); }
        }

        /// <summary>
        /// One row (X, Y, 1) a vertex, the first at the top centre and the rest in order round the
        /// centre; a star's outer vertices alternate with inner ones at half the radius. The shape
        /// fills its render size.
        /// </summary>
        public PointTransformations.Matrix PointMatrix
        {
            get
            {
                bool isStar = ShapeType == EShapeType.Star;
                int count = isStar ? 2 * NumberOfPoints : NumberOfPoints;
                PointTransformations.Matrix points = new PointTransformations.Matrix(count, 3);
                for (int i = 0; i < count; i++)
                {
                    PointTransformations.Matrix vertex = new PointTransformations.Matrix(1, 3);
                    vertex.Row(0)[1] = (isStar && i % 2 == 1) ? -0.5 : -1.0;
                    vertex.Row(0)[2] = 1;
                    vertex = vertex.Multiply(PointTransformations.Matrix.Rotation(i * 2 * Math.PI / count));
                    vertex.Row(0).CopyTo(points.Row(i), 0);
                }

                double rx = RenderSize.Width / 2;
                double ry = RenderSize.Height / 2;
                return points.Multiply(PointTransformations.Matrix.Scaling(rx, ry))
                    .Multiply(PointTransformations.Matrix.Translation(rx, ry));
            }
        }

        /// <summary>
        /// One closed, filled figure through the rows of PointMatrix in order.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                PointTransformations.Matrix points = PointMatrix;
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    for (int r = 0; r < points.Height; r++)
                    {
                        Point p = new Point(points.Row(r)[0], points.Row(r)[1]);
                        if (r == 0)
                        {
                            context.BeginFigure(p, true, true);
                        }
                        else
                        {
                            context.LineTo(p, true, false);
                        }
                    }
                }
                geometry.Freeze();
                return geometry;
            }
        }
    }
}
