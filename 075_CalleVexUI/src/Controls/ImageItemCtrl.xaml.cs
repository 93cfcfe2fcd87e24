/*
 * Image viewer control that steps through a list of image file paths. Setting MediaSource is what
 * loads a picture: it stores the path and calls OpenImageItem, which updates the Prev/Next buttons
 * and the "n/m" counter, decodes the file into a frozen bitmap, records name, size and resolution,
 * and raises the bubbling ItemChanged event. The Prev and Next handlers move the shared index and
 * then set MediaSource, while the list-taking constructors and ImageItemList load the first entry.
 * A control panel is shown while the mouse is over the control and hidden when it leaves.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections;
using System.IO;
using System.IO.Packaging;
using System.Windows.Controls;
using System.Windows.Threading;


namespace CalleVex.UI.Controls
{
    public partial class ImageItemCtrl
    {
        /// <summary>
        /// Bubbles up from this control after each image load, so a parent can read FileName,
        /// ImageFileSize and ImageResolution at that point.
        /// </summary>
        public static readonly RoutedEvent ItemChangedEvent = EventManager.RegisterRoutedEvent(
                     "ItemChanged", RoutingStrategy.Bubble,
                     typeof(RoutedEventHandler), typeof(ImageItemCtrl));

        private String _mmsImagePath;
        private ArrayList _imgItemPaths;
        private FileStream _fsOpenedFile;
        private int _currentImgItem;
        private String _imageResolution;
        private String _imageFileSize;
        private String _imageFileName;
        public event RoutedEventHandler ItemChanged
        {
            add { AddHandler(ItemChangedEvent, value); }
            remove { RemoveHandler(ItemChangedEvent, value); }
        }

        public String MediaSource
        {
            set
            {
                _mmsImagePath = value;
                OpenImageItem();
            }
        }
        /// <summary>
        /// Assigning a list resets the index to 0 and loads the first path; a null or empty list
        /// loads nothing and leaves the shown image in place.
        /// </summary>
        public ArrayList ImageItemList
        {
            get { return _imgItemPaths; }
            set
            {
                _imgItemPaths = value;
                _currentImgItem = 0;
                if (_imgItemPaths != null && _imgItemPaths.Count > 0)
                {
                    MediaSource = _imgItemPaths[0] as string;
                }
            }
        }

        public string FileName
        {
            get
            {
                return _imageFileName;
            }
        }

        public string ImageResolution
        {
            get
            {
                return _imageResolution;
            }
        }

        public string ImageFileSize
        {
            get
            {
                return _imageFileSize;
            }
        }

        public int CurrentItemIndex
        {
            get { return _currentImgItem; }
        }
        public ImageItemCtrl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Copies the paths into a new list; the array must hold at least one path, since index 0
        /// is loaded at once. Mouse handlers here are attached to the whole control.
        /// </summary>
        public ImageItemCtrl(String[] filePaths)
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(ImageItemCtrl_Unloaded);

            _imgItemPaths = new ArrayList();
            foreach (String item in filePaths)
            {
                _imgItemPaths.Add(item);
            }
            _currentImgItem = 0;
            string strText = string.Format("{0}/{1}"
                        , (_currentImgItem + 1).ToString()
                        , _imgItemPaths.Count.ToString());
            ui_lblImgCounter.Content = strText;

            MediaSource = _imgItemPaths[0] as string;
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(ImgView_MouseEnter);
            this.MouseLeave += new System.Windows.Input.MouseEventHandler(ImgView_MouseLeave);
        }

        /// <summary>
        /// Keeps the caller's ArrayList itself, so later changes to it show up in navigation; it
        /// also needs at least one entry. Mouse handlers here go on the image only.
        /// </summary>
        public ImageItemCtrl(ArrayList imgItems)
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(ImageItemCtrl_Unloaded);

            _imgItemPaths = imgItems;

            _currentImgItem = 0;

            string strText = string.Format("{0}/{1}"
                        , (_currentImgItem + 1).ToString()
                        , _imgItemPaths.Count.ToString());
            ui_lblImgCounter.Content = strText;

            MediaSource = _imgItemPaths[0] as string;
            ui_imgView.MouseEnter += new System.Windows.Input.MouseEventHandler(ImgView_MouseEnter);
            ui_imgView.MouseLeave += new System.Windows.Input.MouseEventHandler(ImgView_MouseLeave);
        }

        /// <summary>
        /// Only the two list constructors attach this handler.
        /// </summary>
        private void ImageItemCtrl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_fsOpenedFile != null)
            {
                _fsOpenedFile.Close();
                _fsOpenedFile.Dispose();
                _fsOpenedFile = null;
            }
        }

        private void OpenImageItem()
        {
            //Navigation_Control
            #region Navigation
            int itemCount = (_imgItemPaths != null) ? _imgItemPaths.Count : 1;
            // With no list, MediaSource was set directly and the count is taken as 1, so both
            // buttons hide and the counter reads 1/1. Hidden keeps the buttons' layout space.
            if (_currentImgItem <= 0)
            {
                ui_btnPrev.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_btnPrev.Visibility = Visibility.Visible;
            }

            if (_currentImgItem >= itemCount - 1)
            {
                ui_btnNext.Visibility = Visibility.Hidden;

            }
            else
            {
                ui_btnNext.Visibility = Visibility.Visible;
            }

            string strText = string.Format("{0}/{1}"
            , (_currentImgItem + 1).ToString()
            , itemCount.ToString());
            ui_lblImgCounter.Content = strText;
            #endregion

            if (_fsOpenedFile != null)
            {
                _fsOpenedFile.Close();
                _fsOpenedFile.Dispose();
                _fsOpenedFile = null;
            }

            // FileShare.ReadWrite lets the file open even while other handles have it open for
            // reading or writing.
            _fsOpenedFile = new FileStream(_mmsImagePath, FileMode.Open
                                            , FileAccess.Read, FileShare.ReadWrite);

            BitmapImage imgThumb = new BitmapImage();
            imgThumb.BeginInit();
            imgThumb.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            // OnLoad decodes the whole image during EndInit, which is what allows the stream to be
            // closed a few lines later; freezing makes the bitmap read-only and usable across
            // threads.
            imgThumb.CacheOption = BitmapCacheOption.OnLoad;
            imgThumb.StreamSource = _fsOpenedFile;
            imgThumb.EndInit();
            if (imgThumb.CanFreeze)
            {
                imgThumb.Freeze();
            }

            FileInfo fi = new FileInfo(_mmsImagePath);
            _imageFileName = fi.Name;
            // Size is in whole kilobytes by integer division, e.g. 150,000 bytes gives "146kb".
            _imageFileSize = string.Format("{0}kb", (_fsOpenedFile.Length / 1024).ToString());
            _fsOpenedFile.Close();
            _fsOpenedFile.Dispose();

            // Width and Height of a BitmapImage are in device-independent units, which equal
            // pixels only for a 96 DPI image; the casts truncate fractions.
            _imageResolution = string.Format("{0}X{1}", ((int)imgThumb.Width).ToString(), ((int)imgThumb.Height).ToString());

            ui_imgView.Source = imgThumb;

            // Raised only after the fields and the image source are set, so handlers see the new
            // values.
            RoutedEventArgs args = new RoutedEventArgs(ItemChangedEvent);
            this.RaiseEvent(args);
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_currentImgItem > 0)
            {
                --_currentImgItem;

                string strText = string.Format("{0}/{1}"
                , (_currentImgItem + 1).ToString()
                , _imgItemPaths.Count.ToString());
                ui_lblImgCounter.Content = strText;

                // Setting MediaSource reloads the image and also redraws the counter and both
                // buttons, so the label update above and the visibility step below repeat that
                // work.
                MediaSource = _imgItemPaths[_currentImgItem] as string;
            }

            if (_currentImgItem <= 0)
            {
                ui_btnPrev.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_btnPrev.Visibility = Visibility.Visible;
            }
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // At the last entry nothing loads and only the Next button is hidden again.
            if (_currentImgItem < _imgItemPaths.Count - 1)
            {
                ++_currentImgItem;

                string strText = string.Format("{0}/{1}"
                , (_currentImgItem + 1).ToString()
                , _imgItemPaths.Count.ToString());
                ui_lblImgCounter.Content = strText;

                MediaSource = _imgItemPaths[_currentImgItem] as string;
            }

            if (_currentImgItem >= _imgItemPaths.Count - 1)
            {
                ui_btnNext.Visibility = Visibility.Hidden;

            }
            else
            {
                ui_btnNext.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the control panel border while the pointer is over whichever element the
        /// constructor hooked.
        /// </summary>
        public void ImgView_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.ui_bdrControlPanel.Visibility = Visibility.Visible;
        }

        public void ImgView_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.ui_bdrControlPanel.Visibility = Visibility.Hidden;
        }
    }


}
