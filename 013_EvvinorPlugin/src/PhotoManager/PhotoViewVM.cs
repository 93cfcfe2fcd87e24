using Kies.Interface.AllShare;
using Kies.MVVM;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// The state of the single-photo view: fit or actual size, the AllShare center it shows on,
    /// and the widths of its thumbnail strip.
    /// </summary>
    public class PhotoViewVM : ViewModelBase
    {
        public IAllShareCenter _allShareCenter;
        private bool _isFitImage = true;

        public PhotoViewVM(IAllShareCenter allShareCenter)
        {
            _allShareCenter = allShareCenter;
        }

        public bool IsFitImage
        {
            get { return _isFitImage; }
            set
            {
                _isFitImage = value;
                OnPropertyChanged("IsFitImage");
            }
        }

        private string _currentImagePath;

        /// <summary>
        /// The file of the photo shown.
        /// </summary>
        public string CurrentImagePath
        {
            get { return _currentImagePath; }
            set
            {
                _currentImagePath = value;
                OnPropertyChanged("CurrentImagePath");
            }
        }

        public double SlideListWidth { get; private set; }

        public double SlideVisibleWidth { get; private set; }

        /// <summary>
        /// The thumbnail strip scrolls over listWidth while visibleWidth of it shows.
        /// </summary>
        public void initAniSlideList(double listWidth, double visibleWidth)
        {
            SlideListWidth = listWidth;
            SlideVisibleWidth = visibleWidth;
            OnPropertyChanged("SlideListWidth");
            OnPropertyChanged("SlideVisibleWidth");
        }
    }
}
