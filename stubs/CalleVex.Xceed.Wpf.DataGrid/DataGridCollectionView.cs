// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's view of
// a data table. As with the grid itself, the items are the table's DataRows (not DataRowViews),
// in table order, and follow rows added, inserted, deleted or cleared in the table.
using System.Collections.ObjectModel;
using System.Data;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridCollectionView : ObservableCollection<System.Data.DataRow>
    {
        private readonly DataTable _table;

        public DataGridCollectionView(DataTable table)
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
