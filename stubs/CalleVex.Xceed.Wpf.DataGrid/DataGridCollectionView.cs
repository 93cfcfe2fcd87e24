// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's view of
// a data table or of a list of rows (a DataView), with the item properties that the grid adds.
// The view is a plain WPF list view, so filter, sort and grouping work as WPF does them. Over a
// table, as with the grid itself, the items are the table's DataRows (not DataRowViews), in table
// order, and follow rows added, inserted, deleted or cleared in the table.
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridCollectionView : ListCollectionView
    {
        public DataGridCollectionView(DataTable table)
            : base(new TableRows(table))
        {
        }

        public DataGridCollectionView(IEnumerable source)
            : base(source as IList ?? new ArrayList((ICollection)source))
        {
        }

        public ObservableCollection<DataGridItemProperty> ItemProperties { get; } = new ObservableCollection<DataGridItemProperty>();

        /// <summary>
        /// The rows of a table that are not deleted, kept in step with the table.
        /// </summary>
        private class TableRows : ObservableCollection<System.Data.DataRow>
        {
            private readonly DataTable _table;

            public TableRows(DataTable table)
            {
                _table = table;
                Reload();
                _table.RowChanged += OnRowChanged;
                _table.RowDeleted += (sender, e) => Remove(e.Row);
                _table.TableCleared += (sender, e) => Clear();
            }

            private void Reload()
            {
                Clear();
                foreach (System.Data.DataRow row in _table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        Add(row);
                    }
                }
            }

            private void OnRowChanged(object sender, DataRowChangeEventArgs e)
            {
                if (e.Action == DataRowAction.Add && !Contains(e.Row))
                {
                    int index = _table.Rows.IndexOf(e.Row);
                    Insert(index < 0 || index > Count ? Count : index, e.Row);
                }
            }
        }
    }
}
