/*
 * Holds a thumbnail's file path and bitmap for data binding, raising PropertyChanged on every set,
 * even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace CalleVex.Widget.ImageEditor.Thumbnail
{
    public class ThumbnailData : INotifyPropertyChanged
    {
        private string thumbpath = null;
        private BitmapSource imageSource = null;
        public event PropertyChangedEventHandler PropertyChanged;

        public ThumbnailData()
        { }

        /// <summary>
        /// Drops all PropertyChanged subscribers first, so clearing the two fields afterwards
        /// notifies nobody.
        /// </summary>
        public void ReleaseEvent()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged = null;
            }

            imageSource = null;
            thumbpath = null;
        }

        public BitmapSource ImageSource
        {
            set
            {
                imageSource = value;
                OnPropertyChanged("ImageSource");
            }
            get
            {
                return imageSource;
            }
        }

        public string ThumbPath
        {
            get
            {
                return thumbpath;
            }

            set
            {
                thumbpath = value;
                OnPropertyChanged("ThumbPath");
            }
        }

        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
