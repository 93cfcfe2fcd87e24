/*
 * Holds the observable download state of one podcast post for data binding. The post, the length
 * downloaded so far, the percentage and the status each live in a private field, and each setter
 * stores the value and then raises PropertyChanged with that property's name. Setters do not
 * compare old and new values, so assigning the same value still notifies listeners. No property is
 * derived from another here, so code that updates the length must set the percent separately.
 */
using System.ComponentModel;
namespace CalleVex.Widget.PodCast
{
    public class PodCastDownloadInfo : INotifyPropertyChanged
    {
        private PodCastPostItem _postInfo;
        private long _currentDownloadLength;
        private PodCastDownloadStatus _downloadStatus;
        private double _currentDownloadPercent;

        public PodCastPostItem PostInfo
        {
            get
            {
                return this._postInfo;
            }
            set
            {
                this._postInfo = value;
                NotifyPropertyChanged("PostInfo");
            }
        }

        /// <summary>
        /// Current downloaded length from starting point.
        /// </summary>
        public long CurrentDownloadLength
        {
            get
            {
                return this._currentDownloadLength;
            }
            set
            {
                this._currentDownloadLength = value;
                NotifyPropertyChanged("CurrentDownloadLength");
            }
        }

        /// <summary>
        /// Current downloaded percent of total length.
        /// </summary>
        public double CurrentDownloadPercent
        {
            get
            {
                return this._currentDownloadPercent;
            }
            set
            {
                this._currentDownloadPercent = value;
                NotifyPropertyChanged("CurrentDownloadPercent");
            }
        }

        /// <summary>
        /// Current Download Status.
        /// </summary>
        public PodCastDownloadStatus DownloadStatus
        {
            get
            {
                return this._downloadStatus;
            }
            set
            {
                this._downloadStatus = value;
                NotifyPropertyChanged("DownloadStatus");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached. The name passed must match
        /// the property name exactly or bindings will not refresh.
        /// </summary>
        protected void NotifyPropertyChanged(string strProperty)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
            }
        }
    }
}
