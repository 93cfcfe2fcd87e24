/*
 * Wraps a data row that holds a "FilePath" string and "image" bytes, and adds view state kept in
 * plain fields: delay seconds, margin, panel size, a captured bitmap, the crop start point and the
 * original image size. Image and FilePath read through to the row. The path-based constructor
 * builds its own row and fills the bytes through MediaFileManager.GetPhotoInfo. The other
 * constructors take a row or none, and Data can attach one later. Dispose deletes the row and
 * detaches it, after which the row-backed getters fall back to null or empty.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Data;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

using CalleVex.Media;      // MediaFileManager 사용
using CalleVex.Common.Data;  // PhotoInfo
using CalleVex.Common.Resources;       // Res.CTM_Second

namespace CalleVex.Widget.ContentsManager
{
    public class CustomDataRow : INotifyPropertyChanged,IDisposable
    {
        #region Fields

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing row, read through the "FilePath" and "image" columns; it is null after Dispose
        /// or after the empty constructor, which the Image and FilePath getters check for.
        /// </summary>
        private DataRow _dataRow;

        private int _delayTime;

        private Thickness _currentMargin;

        private Size _imagePanelSize;

        private Point _movedPoint;

        private BitmapSource _capturedImage;

        private string _imageNumber;

        #endregion

        #region public Image

        public byte[] Image
        {
            get
            {
                if (this._dataRow != null)
                {
                    // The `as` cast turns a DBNull or non-array cell into null rather than
                    // throwing.
                    return _dataRow["image"] as byte[];
                }
                return null;
            }
            set
            {
                _dataRow["image"] = value;
                OnPropertyChanged("Image");
            }
        }

        #endregion
        
        #region public Order

        public string Order
        {
            get 
            {
                // An unset or empty number shows as "0/0"; after Order = "3/10" the getter returns
                // "3/10".
                if (!string.IsNullOrEmpty(_imageNumber))
                    return _imageNumber;
                else
                    return "0/0";
            }
            set
            {
                _imageNumber = value;
                OnPropertyChanged("Order");
            }
        }

        #endregion

        #region Public Property

        private Point _imagePoint;
        private Size _captureimageSize;
       
        /// <summary>
        /// This and the other plain setters below raise no PropertyChanged; only Image and Order
        /// notify bindings.
        /// </summary>
        public BitmapSource CapturedImage
        {
            get
            {
                if (this._capturedImage == null)
                {
                    return null;
                }
                return _capturedImage;
            }
            set
            {
                this._capturedImage = value;
            }
        }

        public Point MovedPoint
        {
            get { return _movedPoint; }
            set { _movedPoint = value; }
        }

        public Size ImagePanelSize { get { return _imagePanelSize; } set { _imagePanelSize = value; } }

        public Thickness ImageMargin
        {
            get
            {
                return _currentMargin;
            }
            set
            {
                this._currentMargin = value;
            }
        }

        public BitmapImage ClockImage
        {
            get
            {
                // A new BitmapImage is created and loaded from the pack resource on every read.
                BitmapImage image = new BitmapImage();

                image.BeginInit();
                image.UriSource = new Uri(@"pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_DRM_time0.png");
                image.EndInit();

                return image;
            }
        }

        public string TimeText
        {
            get
            {
                // A delay of 5 gives "5" followed by the Res.CTM_Second text; DelayTime raises no
                // notification, so bound text does not refresh by itself.
                return _delayTime.ToString() + Res.CTM_Second;
            }
        }

        public int DelayTime
        {
            get
            {
                return _delayTime;
            }
            set
            {
                this._delayTime = value;
            }
        }

        public string FilePath
        {
            get
            {
                if (this._dataRow != null)
                {
                    // A DBNull cell converts to an empty string here.
                    return _dataRow["FilePath"].ToString();
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        #endregion


        /// <summary>
        /// Write-only; swaps the backing row without notifying Image or Order listeners.
        /// </summary>
        public DataRow Data 
        {
            set
            {
                _dataRow = value;
            }
        }

        #region ImagePoint
        // cropimage panel 내에서 이미지가 표시될 시작 위치
        public Point ImagePoint
        {
            get { return _imagePoint; }
            set { _imagePoint = value; }
        }
        #endregion

        #region CaptureimageSize
        // 원본 이미지의 size
        public Size CaptureimageSize
        {
            get { return _captureimageSize; }
            set { _captureimageSize = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Empty Construct
        /// </summary>
        public CustomDataRow()
        {
            this._dataRow = null;
            // Defaults to a one-second delay with no row, so Image is null and FilePath empty
            // until Data is set.
            this._delayTime = 1;
            this._currentMargin = new Thickness(0);
            this._imagePoint = new Point(0, 0);
        }

        public CustomDataRow(DataRow data, int delayTime)
        {
            this._dataRow = data;
            this._delayTime = delayTime;
            this._currentMargin = new Thickness(0);
        }

        public CustomDataRow(string filePath, int delayTime)
        {
            // Builds a standalone two-column table so the row has the same "FilePath" and "image"
            // columns the getters read; NewRow creates the row without adding it to the table.
            var table = new DataTable();
            table.Columns.Add("FilePath", typeof(string));
            table.Columns.Add("image", typeof(Byte[]));
            DataRow row = table.NewRow();
            row["FilePath"] = filePath;

            PhotoInfo photoinfo = new PhotoInfo(filePath);
            if (photoinfo != null)
            {
                MediaFileManager filemanager = new MediaFileManager();
                // GetPhotoInfo fills photoinfo by reference, and its Image bytes become the row's
                // image cell.
                filemanager.GetPhotoInfo(ref photoinfo);

                if (photoinfo != null && photoinfo.Image != null)
                    row["image"] = photoinfo.Image;
                else
                    row["image"] = null;
            }
            this._dataRow = row;
            this._delayTime = delayTime;
            this._currentMargin = new Thickness(0);
        }
        #endregion

        #region Private Method

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Public Methods

        //CustomDataRow에서 사용되는 Row객체를 완전히 삭제한다.
        public void Dispose()
        {
            // Delete marks the row deleted; clearing the reference afterwards makes Image return
            // null and FilePath return empty.
            if (_dataRow != null)
                _dataRow.Delete();
            this._dataRow = null;
        }

        #endregion
    }
}
