/*
 * Shows a PolyStar shape's markup live in a text run and binds choice buttons to an enum.
 * PolyStarDocumenter listens to the shape's LayoutUpdated event. It serializes either the shape
 * itself or an equivalent Polygon built from its point matrix, optionally strips the xmlns
 * attributes, and writes the text only when it differs from the previous write. MainWindow hands
 * the documenter its run and shape once loading ends, and the generic converter turns an enum
 * value into a checked state by comparing it with the member named in the binding parameter.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using PolygonImageLib;
using PointTransformations;

namespace PolygonBuilder
{
    /// <summary>
    /// Picks what gets serialized: the shape exactly as it is, or a plain Polygon rebuilt from its
    /// points.
    /// </summary>
    public enum eXamlFormat
    {
        PolyStar,
        Polygon,
    }

    // ------------------------------------------------------------------

    public class PolyStarDocumenter : DependencyObject
    {
        private Run mXamlRun;
        private PolyStar mPoly;
        /// <summary>
        /// True while no handler is attached to mPoly; the constructor starts it at true so the
        /// first assignment does not try to unsubscribe from a null mPoly.
        /// </summary>
        private bool IsEventUnattached;

        /// <summary>
        /// Neither property registers a change callback, so a new format or namespace setting shows
        /// only after the next LayoutUpdated.
        /// </summary>
        public static DependencyProperty XamlFormatProperty = DependencyProp("XamlFormat", typeof(eXamlFormat), eXamlFormat.PolyStar);
        public static DependencyProperty IsNamespaceHiddenProperty = DependencyProp("IsNamespaceHidden", typeof(bool), true);

        static DependencyProperty DependencyProp(string name, Type type, object defaultValue)
        {
            FrameworkPropertyMetadata md = new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.None);
            return DependencyProperty.Register(name, type, typeof(PolyStarDocumenter), md);
        }

        static DependencyProperty DependencyProp(string name, Type type, object defaultValue, PropertyChangedCallback callback)
        {
            FrameworkPropertyMetadata md = new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.None, callback);
            return DependencyProperty.Register(name, type, typeof(PolyStarDocumenter), md);
        }

        // ------------------------------------------------------------------------------

        public PolyStar PolyStar
        {
            get
            {
                return mPoly;
            }

            set
            {
                // The handler moves from the previous PolyStar to the one assigned now.
                if (!IsEventUnattached)
                {
                    mPoly.LayoutUpdated -= new EventHandler(mPoly_LayoutUpdated);
                    IsEventUnattached = true;
                }
                // The value must not be null, because it is subscribed to immediately after this
                // assignment.
                mPoly = value;
                if (IsEventUnattached)
                {
                    mPoly.LayoutUpdated += new EventHandler(mPoly_LayoutUpdated);
                    IsEventUnattached = false;
                }
            }
        }

        public eXamlFormat XamlFormat
        {
            get { return (eXamlFormat)GetValue(XamlFormatProperty); }
            set { SetValue(XamlFormatProperty, value); }
        }

        public bool IsNamespaceHidden
        {
            get { return (bool)GetValue(IsNamespaceHiddenProperty); }
            set { SetValue(IsNamespaceHiddenProperty, value); }
        }

        public Run XamlRun
        {
            get { return mXamlRun; }
            set { mXamlRun = value; }
        }

        public PolyStarDocumenter()
        {
            IsEventUnattached = true;
        }

        /// <summary>
        /// Starts empty, so the first non-empty markup is always written.
        /// </summary>
        String lastXamlString = "";

        /// <summary>
        /// Runs after every layout pass. Comparing against lastXamlString keeps the run's text from
        /// being reassigned when the markup has not changed. Nothing is produced until XamlRun is
        /// set.
        /// </summary>
        private void mPoly_LayoutUpdated(object sender, EventArgs e)
        {
            if (mXamlRun != null)
            {
                string xamlStr = GetXamlString(XamlFormat);
                if (IsNamespaceHidden)
                {
                    xamlStr = RemoveNamespaces(xamlStr);
                }
                if (xamlStr != lastXamlString)
                {
                    lastXamlString = xamlStr;
                    mXamlRun.Text = xamlStr;
                }
            }
        }

        private string GetXamlString(eXamlFormat format)
        {
            switch (format)
            {
                case eXamlFormat.PolyStar:
                    return PolyStarXaml();
                case eXamlFormat.Polygon:
                    return PolygonXaml();
                default:
                    return "";
            }
        }

        private string PolyStarXaml()
        {
            return XamlWriter.Save(mPoly);
        }

        /// <summary>
        /// Only the points, fill and stroke carry over; any other property of the PolyStar is
        /// absent from this markup.
        /// </summary>
        private string PolygonXaml()
        {
            Polygon poly = new Polygon();
            PointTransformations.Matrix mat = mPoly.PointMatrix;
            // Each matrix row is one vertex, with columns 0 and 1 as x and y; a matrix five rows
            // high gives a five-point polygon in row order.
            for (int r = 0; r < mat.Height; r++)
            {
                poly.Points.Add(new Point(mat.Row(r)[0], mat.Row(r)[1]));
            }

            poly.Fill = mPoly.Fill;
            poly.Stroke = mPoly.Stroke;

            return XamlWriter.Save(poly);
        }

        private String RemoveNamespaces(String orig)
        {
            // The lazy quantifiers stop at the first closing quote, so each xmlns or xmlns:prefix
            // attribute is removed separately. The space before each one remains in the output.
            return System.Text.RegularExpressions.Regex.Replace(orig, "xmlns.*?=\".*?\"", "");
        }
    }

    // ------------------------------------------------------------------

    public partial class App : Application
    {
    }

    // ------------------------------------------------------------------

    public class IValueConverter<T> : IValueConverter
    {
        // boolean class for a specific enum type

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The parameter names the member, matched case-insensitively. Value and member are
                // compared as integers, so value may be the enum itself or its number. A null
                // parameter or an unknown name throws and ends in the catch below.
                T enumValue = (T)Enum.Parse(typeof(T), parameter.ToString(), true);
                return System.Convert.ToInt32(value) == System.Convert.ToInt32(enumValue);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                // Any parse or conversion failure is reported as false (unchecked) after the message
                // is written to debug output.
                return false;
            }
        }

        /// <summary>
        /// Checking writes back the enum member named by the parameter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A choice button that becomes checked writes back the option named by its parameter;
            // one that becomes unchecked leaves the bound value as it is.
            if (!true.Equals(value))
            {
                return Binding.DoNothing;
            }
            return Enum.Parse(typeof(T), parameter.ToString(), true);
        }

        #endregion
    }

    /// <summary>
    /// Fixes the type argument to EShapeType, giving XAML a non-generic class it can create as a
    /// resource.
    /// </summary>
    public class EShapeTypeConverter : IValueConverter<EShapeType>
    {
        // boolean class for the enum type EShapeType
    }

    // ------------------------------------------------------------------

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until Window_Loaded fetches it from the window's resources.
        /// </summary>
        PolyStarDocumenter polyDoc;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resource and the named run both exist once the window has loaded. The documenter
        /// writes nothing until XamlRun is set here. The first layout pass is over by now, so the
        /// shape asks for one more, after which the documenter writes its markup.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Throws if no resource has the key "polyDoc"; the cast requires it to be a
            // PolyStarDocumenter.
            polyDoc = (PolyStarDocumenter)this.FindResource("polyDoc");
            polyDoc.XamlRun = xamlRun;
            // XamlRun is set before the shape, so the handler attached here has a run to write to.
            polyDoc.PolyStar = polyStar1;
            polyStar1.InvalidateMeasure();
        }
    }
}
