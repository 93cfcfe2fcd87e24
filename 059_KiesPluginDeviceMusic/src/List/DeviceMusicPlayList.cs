using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Plugin.DeviceMusic.List
{
    /// <summary>
    /// The player's list over device music rows: Source holds DataRowViews, each with the
    /// device path of its file in "FilePath".
    /// </summary>
    public class DeviceMusicPlayList : PlaylistProviderBase
    {
        private const string FilePathColumn = "FilePath";

        /// <summary>
        /// With isCopy the rows are copied, so later edits of the caller's table leave the list as
        /// it was.
        /// </summary>
        public DeviceMusicPlayList(DataView dataView, bool isCopy)
        {
            base.Source = isCopy ? dataView.ToTable().DefaultView : dataView;
        }

        public DeviceMusicPlayList(DataTable table)
            : this(table.DefaultView, false)
        {
        }

        /// <summary>
        /// The device path of the item to play; it is what the player takes as its source.
        /// </summary>
        public new string Source
        {
            get { return Current; }
        }

        private IEnumerable Rows
        {
            get { return base.Source ?? new DataRowView[0]; }
        }

        /// <summary>
        /// The first row with exactly this path; null when none has it.
        /// </summary>
        public DataRowView GetDataView(string path)
        {
            return Rows.Cast<DataRowView>().FirstOrDefault(row => IsLive(row) && row[FilePathColumn].ToString().Equals(path));
        }

        /// <summary>
        /// The row at the index; null outside the list.
        /// </summary>
        public DataRowView GetDataView(int index)
        {
            return Rows.Cast<DataRowView>().ElementAtOrDefault(index);
        }

        /// <summary>
        /// The position of the first row with the item's path; -1 for null or no match.
        /// </summary>
        public int GetIndexOf(DataRowView item)
        {
            if (item == null || !IsLive(item))
                return -1;
            int index = 0;
            foreach (DataRowView row in Rows)
            {
                if (IsLive(row) && row[FilePathColumn].ToString() == item[FilePathColumn].ToString())
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// The path at the cursor; null for a deleted row or an empty list.
        /// </summary>
        public override string Current
        {
            get
            {
                DataRowView row = GetDataView(CurrentIndex);
                if (row == null || !IsLive(row))
                    return null;
                return row[FilePathColumn] as string;
            }
        }

        /// <summary>
        /// Device files carry no album art that the list has read.
        /// </summary>
        public override BitmapImage Image
        {
            get { return null; }
        }

        private static bool IsLive(DataRowView row)
        {
            return row.Row.RowState != DataRowState.Deleted && row.Row.RowState != DataRowState.Detached;
        }
    }
}
