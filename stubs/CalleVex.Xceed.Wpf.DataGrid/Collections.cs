// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's
// collection view over a list of rows, its grouping by a field and its added item properties.
// The view is a plain WPF list view, so filter, sort and grouping work as WPF does them.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// A view over the rows of a list (a DataView), with the grid's added item properties.
    /// </summary>
    public class DataGridCollectionView : ListCollectionView
    {
        public DataGridCollectionView(IEnumerable source)
            : base(source as IList ?? new ArrayList(new ArrayList((ICollection)source)))
        {
        }

        public ObservableCollection<DataGridItemProperty> ItemProperties { get; } = new ObservableCollection<DataGridItemProperty>();
    }

    /// <summary>
    /// Groups the rows by the value of one field.
    /// </summary>
    public class DataGridGroupDescription : PropertyGroupDescription
    {
        public DataGridGroupDescription()
        {
        }

        public DataGridGroupDescription(string propertyName)
            : base(propertyName)
        {
        }
    }

    /// <summary>
    /// A value that the grid adds to each item: the item's value at ValuePath, passed through Converter.
    /// </summary>
    public class DataGridItemProperty
    {
        public string Name { get; set; }

        public object Title { get; set; }

        public string ValuePath { get; set; }

        public IValueConverter Converter { get; set; }

        public Type DataType { get; set; }
    }
}
