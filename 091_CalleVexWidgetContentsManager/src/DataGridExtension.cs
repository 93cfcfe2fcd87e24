using System.Windows.Controls;
using Xceed.Wpf.DataGrid;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    static class DataGridControlExtension
    {
        static public void SelectAll(this DataGridControl grid)
        {
            // Clears first so the result matches grid.Items exactly, with no duplicates left over
            // from an earlier selection.
            grid.SelectedItems.Clear();
            foreach (var item in grid.Items)
            {
                grid.SelectedItems.Add(item);
            }
        }
    }

    /// <summary>
    /// 음악 재생 목록 추가 관련 데이터
    /// </summary>
    public class AddToPlaylistInfo
    {
        /// <summary>
        /// 재생 목록
        /// </summary>
        public PlayListProperty Playlist
        {
            get;
            set;
        }

        /// <summary>
        /// 음악 ID 목록
        /// </summary>
        public long[] ItemIDs
        {
            get;
            set;
        }

        /// <summary>
        /// 재생 목록 추가 관련 정보 제공자
        /// </summary>
        public AddToPlaylistInfo(long[] ids, PlayListProperty info)
        {
            ItemIDs = ids;
            Playlist = info;
        }
    }
}
