/*
 * Holds a download's progress for binding: a status message, an error message, byte counts, a
 * percentage and its text form. Setting either byte count recomputes the percentage once both
 * counts are positive. Setting the percentage rewrites its text, so one byte update raises change
 * notices for the count, the value and the text. Reset clears the numeric fields without any
 * notices.
 */
using Kies.MVVM;

namespace Kies.UI.Controls
{
    public class WebDownLoaingPopupVM : ViewModelBase
    {
        private string _DownLoadingProgressMessage = string.Empty;
        public string DownLoadingProgressMessage
        {
            get { return _DownLoadingProgressMessage; }
            set
            {
                _DownLoadingProgressMessage = value;
                OnPropertyChanged("DownLoadingProgressMessage");
            }
        }

        private string _DownLoadingProgressValueText = string.Empty;
        public string DownLoadingProgressValueText
        {
            get { return _DownLoadingProgressValueText; }
            set
            {
                _DownLoadingProgressValueText = value;
                OnPropertyChanged("DownLoadingProgressValueText");
            }
        }

        private string _DownLoadingErrMessage = string.Empty;
        public string DownLoadingErrMessage
        {
            get { return _DownLoadingErrMessage; }
            set
            {
                _DownLoadingErrMessage = value;
                OnPropertyChanged("DownLoadingErrMessage");
            }
        }
        private long _bytesReceived = 0;
        public long BytesReceived
        {
            get { return _bytesReceived; }
            set
            {
                _bytesReceived = value;
                // Integer percent, multiplied before dividing so small ratios don't round to zero:
                // 512 of 2048 bytes gives 512 * 100 / 2048 = 25. The guard skips a zero total,
                // which would divide by zero, and skips a zero received count.
                if (_totalBytesToReceive > 0 && _bytesReceived > 0)
                    DownLoadingProgressValue = _bytesReceived * 100 / _totalBytesToReceive;
                OnPropertyChanged("BytesReceived");
            }
        }

        private long _totalBytesToReceive = 0;
        public long TotalBytesToReceive
        {
            get { return _totalBytesToReceive; }
            set
            {
                _totalBytesToReceive = value;
                // Same recalculation as in BytesReceived, so the two counts can be set in either
                // order.
                if (_totalBytesToReceive > 0 && _bytesReceived > 0)
                    DownLoadingProgressValue = _bytesReceived * 100 / _totalBytesToReceive;
                OnPropertyChanged("TotalBytesToReceive");
            }
        }


        private long _DownLoadingProgressValue = 0;
        public long DownLoadingProgressValue
        {
            get { return _DownLoadingProgressValue; }
            set
            {
                _DownLoadingProgressValue = value;
                // Keeps the text in step with the value: 25 becomes "25%".
                DownLoadingProgressValueText = _DownLoadingProgressValue.ToString() + "%";
                OnPropertyChanged("DownLoadingProgressValue");
            }
        }

        /// <summary>
        /// Writes the fields directly, so no PropertyChanged is raised and
        /// DownLoadingProgressValueText keeps its old text until the next progress update.
        /// </summary>
        public void Reset()
        {
            _bytesReceived = 0;
            _totalBytesToReceive = 0;
            _DownLoadingProgressValue = 0;
        }
    }
}
