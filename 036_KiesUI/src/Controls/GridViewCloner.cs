/*
 * Value converter that builds a new GridView whose columns mirror a source GridView. Each copied
 * column is bound back to its source column for header, template, style and width properties, so
 * later changes there show in the copy, while the DisplayMemberBinding object is shared.
 * Conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Kies.UI.Controls {
    public class GridViewCloner : IValueConverter
    {
        /// <summary>
        /// The converter keeps no state, so this one object can serve every binding.
        /// </summary>
        public static GridViewCloner Instance = new GridViewCloner();

        #region public VALUECONVERTER_IMPLEMENTATION

        /// <summary>
        /// A null value returns null; any other value must be a GridView. Only the Columns
        /// collection is carried over, one new column per source column in order.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            var source = value as GridView;
        
            var destination = new GridView();
            foreach (GridViewColumn column in source.Columns)
            {
                var prop= new GridViewColumn();
                BindingOperations.SetBinding(prop, GridViewColumn.CellTemplateProperty, new Binding() { Path = new PropertyPath(GridViewColumn.CellTemplateProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.CellTemplateSelectorProperty, new Binding() { Path = new PropertyPath(GridViewColumn.CellTemplateSelectorProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.HeaderContainerStyleProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderContainerStyleProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.HeaderProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.HeaderStringFormatProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderStringFormatProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.HeaderTemplateProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderTemplateProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.HeaderTemplateSelectorProperty, new Binding() { Path = new PropertyPath(GridViewColumn.HeaderTemplateSelectorProperty), Source = column });
                BindingOperations.SetBinding(prop, GridViewColumn.WidthProperty, new Binding() { Path = new PropertyPath(GridViewColumn.WidthProperty), Source = column });
                // Assigned, not bound, so later reassignments on the source column are not
                // tracked.
                prop.DisplayMemberBinding = column.DisplayMemberBinding;
                destination.Columns.Add(prop);
            }
            return destination;
        }

        /// <summary>
        /// Returns null, so a two-way binding gets nothing back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion END_OF_VALUECONVERTER_IMPLEMENTATION
    }
}
