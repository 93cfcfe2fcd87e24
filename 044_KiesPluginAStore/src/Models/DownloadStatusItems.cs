/*
 * Holds aggregate download state as plain counters and a total size, plus a lazily created
 * observable collection of individual download items, with setters that only store the given
 * value.
 */
namespace Kies.Plugin.AStore.Models
{
    public class DownloadStatusItems : AStoreModelBase
    {
        private int _totalCount;
        /// <summary>
        /// TotalCount is set separately from Downloads, so nothing here keeps it equal to the
        /// collection's item count.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
            }
        }

        private double _totalSize;
        public double TotalSize
        {
            get
            {
                return _totalSize;
            }
            set
            {
                _totalSize = value;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<DownloadStatusItem> _downloads;
        /// <summary>
        /// The getter creates an empty collection on first read while the field is null, so reads
        /// never return null; assigning null makes the next read create a fresh empty collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DownloadStatusItem> Downloads
        {
            get
            {
                if (_downloads == null)
                {
                    _downloads = new System.Collections.ObjectModel.ObservableCollection<DownloadStatusItem>();
                }
                return _downloads;
            }
            set
            {
                _downloads = value;
            }
        }

        private int _updateCount;
        public int UpdateCount
        {
            get
            {
                return _updateCount;
            }
            set
            {
                _updateCount = value;
            }
        }

        private int _notInstalledCount;
        public int NotInstalledCount
        {
            get
            {
                return _notInstalledCount;
            }
            set
            {
                _notInstalledCount = value;
            }
        }
    }
}
