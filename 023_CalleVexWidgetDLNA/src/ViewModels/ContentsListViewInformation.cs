/*
 * Holds view state shared by the DLNA content lists. For each of four lists (contents, image,
 * sound and video) it keeps the last sorted column header, that header's sort direction, the
 * folder sort property path with its own direction, and the list's column collection. Only
 * PlayIndex raises PropertyChanged; every other value is a plain public field, so bindings to
 * those values are not refreshed when they change. The two drag flags are also stored here, for
 * callers to set and read.
 */
using System.ComponentModel;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using CalleVex.Widget.DLNA.Player;
using CalleVex.Common.Resources;
using System.Windows.Threading;
using CalleVex.Widget.DLNA.View;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public class ContentsListViewInformation : INotifyPropertyChanged
    {
        #region _playIndex
        /// <summary>
        /// Starts at -1, before any item index has been assigned.
        /// </summary>
        private int _playIndex = -1;
        public int PlayIndex
        {
            get { return this._playIndex; }
            // The notification uses the property name "PlayIndex", so any binding
            // to PlayIndex is refreshed by it.
            set { this._playIndex = value; this.Notify("PlayIndex"); }
        }
        #endregion

        #region ContentsListLastSortedGVCH
        /// <summary>
        /// Stays null until code stores a header here; the paired direction field starts at
        /// Ascending.
        /// </summary>
        public GridViewColumnHeader ContentsListLastSortedGVCH = null;
        #endregion

        #region ContentsListLastSortedLSD
        public ListSortDirection ContentsListLastSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region ContentsListFolderSortProperty
        /// <summary>
        /// Default property path for folder sorting; all four lists start with this same path and
        /// with an Ascending direction.
        /// </summary>
        public string ContentsListFolderSortProperty = "Directory.NAME";
        #endregion

        #region ContentsListLastFolderSortedLSD
        public ListSortDirection ContentsListLastFolderSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region ImageListLastSortedGVCH
        public GridViewColumnHeader ImageListLastSortedGVCH = null;
        #endregion

        #region ImageListLastSortedLSD
        public ListSortDirection ImageListLastSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region ImageListFolderSortProperty
        public string ImageListFolderSortProperty = "Directory.NAME";
        #endregion

        #region ImageListLastFolderSortedLSD
        public ListSortDirection ImageListLastFolderSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region SoundListLastSortedGVCH
        public GridViewColumnHeader SoundListLastSortedGVCH = null;
        #endregion

        #region SoundListLastSortedLSD
        public ListSortDirection SoundListLastSortedLSD = ListSortDirection.Ascending;
        #endregion
       
        #region SoundListFolderSortProperty
        public string SoundListFolderSortProperty = "Directory.NAME";
        #endregion

        #region SoundListLastFolderSortedLSD
        public ListSortDirection SoundListLastFolderSortedLSD = ListSortDirection.Ascending;
        #endregion
            
        #region VideoListLastSortedGVCH
        public GridViewColumnHeader VideoListLastSortedGVCH = null;
        #endregion

        #region VideoListLastSortedLSD
        public ListSortDirection VideoListLastSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region VideoListFolderSortProperty
        public string VideoListFolderSortProperty = "Directory.NAME";
        #endregion

        #region VideoListLastFolderSortedLSD
        public ListSortDirection VideoListLastFolderSortedLSD = ListSortDirection.Ascending;
        #endregion

        #region ContentsColumns
        /// <summary>
        /// Each list type keeps its own column collection, which is created empty here.
        /// </summary>
        public GridViewColumnCollection ContentsColumns = new GridViewColumnCollection();
        #endregion

        #region ImageColumns
        public GridViewColumnCollection ImageColumns = new GridViewColumnCollection();
        #endregion

        #region SoundColumns
        public GridViewColumnCollection SoundColumns = new GridViewColumnCollection();
        #endregion

        #region VideoColumns
        public GridViewColumnCollection VideoColumns = new GridViewColumnCollection();
        #endregion

        /// <summary>
        /// Plain flags with no change notification; this class only stores them and never reads
        /// them itself.
        /// </summary>
        public bool IsDragging = false;
        public bool IsDragged = false;

        #region INotifyPropertyChanged 멤버

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name, and does nothing when no handler is
        /// attached.
        /// </summary>
        protected void Notify( string propName )
        {
            if ( this.PropertyChanged != null )
            {
                this.PropertyChanged( this, new PropertyChangedEventArgs( propName ) );
            }
        }

        #endregion
    }
}
