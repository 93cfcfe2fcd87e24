using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;


namespace Kies.UI.Controls
{
    /// <summary>
    /// This is a simple custom expander class that hold a reference to paths between the levels
    /// within a simple parent/nested child structure.
    /// </summary>
    public class TreeListViewExpander : ToggleButton
    {
        /// <summary>
        /// Default class constructor
        /// </summary>
        public TreeListViewExpander()
        { }
    }

    #region TreeListViewConverter

    /// <summary>
    /// This is a simple custom converter class that is used by the TreeListView and TreeListViewItem
    /// control when no custom indentation options are specified.
    /// </summary>
    public class TreeListViewConverter : IValueConverter
    {
        #region Value to Indent Level Constant
        /// <summary>
        /// This is the indentation value that is used for each nested level.
        /// </summary>
        public const double Indentation = 10;
        #endregion

        #region public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        /// <summary>
        /// This is the simple converter implementation that determines the number of levels a given
        /// object is indented and multiplies that number by the Indentation constant.
        /// </summary>
        /// <param name="value">This is the dependency object to act upon.</param>
        /// <param name="targetType">This is the type of return value that is expected.</param>
        /// <param name="parameter">This is an optional parameter.</param>
        /// <param name="culture">This is the locale to use - not used here.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value returns null instead of throwing, so bindings that have not resolved
            // yet do not fault.
            if (value == null) return null;
            else if (targetType == typeof(double) && typeof(DependencyObject).IsAssignableFrom(value.GetType()))
            {
                DependencyObject depobj = (DependencyObject)value;
                // The count starts at -1 so the item itself is not counted as a level. For
                // example, an item under two TreeListViewItem ancestors counts 3 items, giving a
                // level of 2 and a 20-unit indent.
                int levelCount = -1;
                while (depobj != null)
                {
                    if (typeof(TreeListViewItem).IsAssignableFrom(depobj.GetType())) levelCount++;
                    // The walk follows the visual tree up to the root, so any TreeListViewItem
                    // ancestor adds a level, including ones in an outer tree that hosts this one.
                    depobj = VisualTreeHelper.GetParent(depobj);
                }
                return Indentation * levelCount;
            }
            else throw new NotSupportedException(string.Format("Cannot convert from <{0}> to <{1}> using <TreeListViewConverter>.", value.GetType(), targetType));
        }
        #endregion

        /// <summary>
        /// This method is not supported
        /// </summary>
        /// <param name="value">This is the dependency object to act upon.</param>
        /// <param name="targetType">This is the type of return value that is expected.</param>
        /// <param name="parameter">This is an optional parameter.</param>
        /// <param name="culture">This is the locale to use - not used here.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way; the indent is never written back.
            throw new NotSupportedException("This method is not supported.");
        }
    }

    #endregion
}
