/*
 * Holds a download summary: a count, a total size and the list of per-item status entries. None of
 * these setters raises a property-change notification. The collection does raise its own change
 * events when items are added or removed.
 */
namespace CalleVex.Widget.AStore.Models
{
    using System.Collections.ObjectModel;

    public class DownloadStatusItems : AStoreModelBase
    {
        private int _totalCount;

        private double _totalSize;

        private ObservableCollection<DownloadStatusItem> _downloads;        
        
        public int TotalCount 
        { 
            get
            {
                return this._totalCount;
            }
            set
            {
                this._totalCount = value;
            }
        }

        public double TotalSize 
        { 
            get
            {
                return this._totalSize;
            }
            set
            {
                this._totalSize = value;
            }
        }

        public ObservableCollection<DownloadStatusItem> Downloads
        {
            get
            {
                // The collection is created on first read. If the setter stores null, the next
                // read replaces it with a new empty collection, so this getter never returns null.
                if (this._downloads == null)
                {
                    this._downloads = new ObservableCollection<DownloadStatusItem>();
                }
                return this._downloads;
            }
            set
            {
                this._downloads = value;
            }            
        }
    }
}
