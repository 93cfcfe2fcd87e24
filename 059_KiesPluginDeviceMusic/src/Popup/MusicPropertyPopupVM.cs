/*
 * Shows one device music row read-only: each property reads its column from the row every time it
 * is read, and a missing row or column gives an empty string.
 */
using System.Collections;
using System.Data;
using Kies.Interface.Device;
using Kies.MVVM;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceMusic.Popup
{
    /// <summary>
    /// The tags and file of the one selected row of the device music list.
    /// </summary>
    public class MusicPropertyPopupVM : ViewModelBase
    {
        private readonly DataRowView _row;

        public MusicPropertyPopupVM(DeviceMusicPlugin plugin, IList selectedItems, ConnectionMode connectionMode)
        {
            // Only the first selected item is used; if it is not a DataRowView, every tag and file
            // property comes out empty.
            _row = selectedItems != null && selectedItems.Count > 0 ? selectedItems[0] as DataRowView : null;
            ConnectionMode = connectionMode;
        }

        public ConnectionMode ConnectionMode { get; private set; }

        private string Value(string column)
        {
            // Checking the table's columns keeps a view that lacks one of these columns from
            // throwing on the indexer.
            if (_row == null || !_row.Row.Table.Columns.Contains(column))
                return string.Empty;
            return _row[column].ToString();
        }

        public string Title { get { return Value("Title"); } }
        public string Artist { get { return Value("Artist"); } }
        public string Album { get { return Value("Album"); } }
        public string Genre { get { return Value("Genre"); } }
        public string PlayTime { get { return Value("PlayTime"); } }
        public string FileName { get { return Value("FileName"); } }

        public string FileSize
        {
            get
            {
                long size;
                // A size that does not parse shows nothing rather than a zero size.
                return long.TryParse(Value("FileSize"), out size) ? Util.GetFileSize(size) : string.Empty;
            }
        }

        /// <summary>The memory that holds the file.</summary>
        public string Location
        {
            // The memory is derived from the row's Position value by MemoryFilter.
            get { return MemoryFilter.MemoryTypeOf(Value("Position")).ToString(); }
        }
    }
}
