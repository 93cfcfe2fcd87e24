/*
 * Two WPF value converters for XAML bindings. The first turns a bool into Visible or Collapsed.
 * The second finds the DataGridControl that encloses a bound element and reports which view that
 * grid is using, as a string code. Neither ConvertBack reverses its Convert.
 */
using System;
using System.Globalization;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// bool value to visibility
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast has no guard, so a null or non-bool value throws out to the
            // binding engine instead of falling back.
            if ((bool)value)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Visibility.Collapsed;
        }
    }

    public class SelectViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dataGridControl = VisualTreeSearch.FindParentControlOfType(value as FrameworkElement, typeof(DataGridControl)) as DataGridControl;
            if (dataGridControl != null)
            {
                // Matching uses exact runtime types, so a subclass of any of these views falls
                // through to the default. For example, a ThumbnailView grid yields "1", and an
                // element with no grid above it yields "0".
                if (dataGridControl.View.GetType() == typeof(Xceed.Wpf.DataGrid.Views.TableView))
                    return "0"; // Mini view

                if (dataGridControl.View.GetType() == typeof(Xceed.Wpf.DataGrid.Views.ThumbnailView))
                    return "1"; // Note view

                if (dataGridControl.View.GetType() == typeof(Xceed.Wpf.DataGrid.Views.CardflowView3D))
                    return "2";

                if (dataGridControl.View.GetType() == typeof(Xceed.Wpf.DataGrid.Views.CompactCardView))
                    return "3"; // Filling view
            }
            return "0"; // Mini view
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
