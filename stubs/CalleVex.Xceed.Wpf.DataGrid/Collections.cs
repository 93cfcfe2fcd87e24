// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's
// grouping by a field and the item properties that it adds.
using System;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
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
