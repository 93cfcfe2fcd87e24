/*
 * Holds one image entry, a bitmap and a thumbnail path, for data binding. Each property setter
 * stores its value and then raises PropertyChanged with that property's name, even when the new
 * value equals the old one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib
{
    public class ListImageData : INotifyPropertyChanged
    {
        private string thumbpath;
        private BitmapSource imageSource;

        public ListImageData()
        {
        }


        public BitmapSource ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
                // The name passed here must match the property name exactly, or bound views keep
                // showing the old value.
                OnPropertyChanged("ImageSource");
            }
        }

        public  string ThumbPath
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
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            // With no subscribers the event is null, so this check skips raising it.
            if (this.PropertyChanged != null)
            {

                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
