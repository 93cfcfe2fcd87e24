/*
 * Reports which Xceed DataGridControl view hosts the bound element. It walks up the visual tree
 * from the value to the nearest grid and maps the view's exact type to a code string: TableView
 * "0", ThumbnailView "1", CardflowView3D "2" and CompactCardView "3". When no grid is found, or
 * the view is of any other type, the result is also "0". Conversion is one-way.
 */
using System;
using CalleVex.Common.Util;
using System.Windows.Data;

using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.ContentsManager
{
    public class SelectViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The bound value is expected to be an element inside the grid; the search looks up
            // its parents for a DataGridControl.
            DataGridControl dataGridControl = VisualTreeSearch.FindParentControlOfType(value as FrameworkElement, typeof(DataGridControl)) as DataGridControl;

            if (dataGridControl != null)
            {
                // Types are compared exactly with GetType(), so a subclass of these views falls
                // through to the default "0".
                if (dataGridControl.View.GetType() == typeof(TableView))
                {
                    return "0";
                }
                else if (dataGridControl.View.GetType() == typeof(ThumbnailView))
                {
                    return "1";
                }
                else if (dataGridControl.View.GetType() == typeof(CardflowView3D))
                {
                    return "2";
                }
                else if (dataGridControl.View.GetType() == typeof(CompactCardView))
                {
                    return "3";
                }
            }

            return "0";
        }

        public object ConvertBack(object value, Type targetType, 
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing tells the binding engine to leave the source unchanged.
            return Binding.DoNothing;
        }
    }
}
