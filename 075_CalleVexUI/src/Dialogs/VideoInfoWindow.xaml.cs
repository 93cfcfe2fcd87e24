/*
 * Shows one video's details in a control hosted by a SubFrame and lets the user edit its Creator
 * text. Setting VideoInfoData fills every field at once: a thumbnail drawn into a framed bitmap,
 * size, dimensions, duration, codecs, the file's last-write time read from disk, and keywords
 * fetched from DBManager. On OK, a changed Creator prompts Yes, No or Cancel: Yes saves through
 * DBManager, Cancel keeps the view open, and No closes without saving. When created in disabled
 * mode, Creator is read-only, Cancel is hidden and OK closes without asking. SubFrameInstance must
 * be set before either button is pressed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
	/// <summary>
	/// Interaction logic for VideoInfoWindow.xaml
	/// </summary>
	public partial class VideoInfoWindow : UserControl
	{
		#region Attributes
        private VideoInfo _VideoInfo;
        /// <summary>
        /// Set only by the second constructor, so the parameterless one leaves it false.
        /// </summary>
        private bool _isCreatedByDisable;

        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Every assignment refills the display, and assigning null leaves the controls as they
        /// were.
        /// </summary>
        public VideoInfo VideoInfoData
        {
            get { return _VideoInfo; }
            set 
            { 
                _VideoInfo = value;
                SetData();
            }
        }

        /// <summary>
        /// Updated only as a side effect of IsVideoInfoChanged, which runs when OK is pressed
        /// outside disabled mode.
        /// </summary>
        public bool VideoInfoChanged
        {
            get;
            set;
        }

        public VideoInfoWindow()
        {
            InitializeComponent();
            VideoInfoChanged = false;
        }

        public VideoInfoWindow(bool IsCreatedByDisable)
        {
            InitializeComponent();
            VideoInfoChanged = false;
            _isCreatedByDisable = IsCreatedByDisable;
            if (_isCreatedByDisable)
            {
                ui_txtCreator.IsReadOnly = true;
                // Both zero width and Collapsed are applied, so the hidden button takes no space.
                ui_btnCancel.Width = 0;
                ui_btnCancel.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Methods
        private void SetData()
        {
            if (_VideoInfo == null)
                return;

            if (_VideoInfo.ThumbnailBuffer != null)
            {
                // The frame size comes from the image control's Width and Height, with a border
                // thickness of 1.
                ui_imgAlbumArtBox.Source = MakeImageWithFrame(_VideoInfo.ThumbnailBuffer, (int)ui_imgAlbumArtBox.Width, (int)ui_imgAlbumArtBox.Height, 1);
            }

            ui_tblFileName.Text = _VideoInfo.FileName;
            ui_txtFullPath.Text = _VideoInfo.FilePath;
            ui_lblFileType.Text = FileFormat.Instance.GetMediaTypeString((EMediaType)_VideoInfo.MediaType);
            ui_lblFileSize.Text = FileSizeParser(_VideoInfo.FileSize);
            ui_lblDimension.Text = _VideoInfo.Width + " X " + _VideoInfo.Height;
            MediaFileManager mgr = new MediaFileManager();
            ui_lblDuration.Text = mgr.GetPlayTimeToString((UInt64)(_VideoInfo.PlayLength));
            ui_lblVideoCodec.Text = _VideoInfo.VideoCodec;
            ui_lblAudioCodec.Text = _VideoInfo.AudioCodec;
            ui_lblImportDate.Text = _VideoInfo.DateAdded;
            // The modified date comes from the file on disk at display time, not from the stored
            // VideoInfo.
            ui_lblModifiedDate.Text = GetLastWriteTime(_VideoInfo.FilePath);
            ui_txtCreator.Text = _VideoInfo.Creator;
            ui_txtKeyword.Text = string.Empty;
            // Keywords are joined with ", ", so ["city","night"] shows "city, night". A null list
            // leaves the box empty.
            string[] keywordList = DBManager.Instance.GetKeywordList(_VideoInfo.DBLinkID, EContentsType.Video);
            if (keywordList != null)
            {
                string keywordListString = string.Empty;
                for (int i = 0; i < keywordList.Length; i++)
                {
                    if (i > 0)
                        keywordListString += ", ";
                    keywordListString += keywordList[i];
                }
                ui_txtKeyword.Text = keywordListString;
            }
        }

        /// <summary>
        /// Seconds are not zero-padded, so 125 gives "2:5".
        /// </summary>
        private string GetDurationString(long playLength)
        {
            int minute = (int)playLength / 60;
            string retVal = minute.ToString() + ":" + ((int)playLength % 60).ToString();
            return retVal;
        }

        /// <summary>
        /// The value is treated as bytes, and a unit is chosen only when strictly greater than 1.
        /// 3145728 gives "3 MB", 1048576 gives "1024 KB" and 1024 gives "1024 B".
        /// </summary>
        private string FileSizeParser(float mbSize)
        {
            if (mbSize/(1024*1024)> 1)
                return string.Format("{0:0.##} MB", (mbSize / (1024 * 1024)));
            else if (mbSize / 1024 > 1)
                return string.Format("{0:0.##} KB", (mbSize / 1024));
            else
                return string.Format("{0:0.##} B", mbSize);
        }

        /// <summary>
        /// FileInfo is built on each call and reads the timestamp from disk, formatted with the
        /// current culture.
        /// </summary>
        private string GetLastWriteTime(string filePath)
        { 
            FileInfo info = new FileInfo(filePath);
            return info.LastWriteTime.ToString();
        }

        /// <summary>
        /// Integer division truncates, so 128500 gives "128 kbps".
        /// </summary>
        public string BitrateParser(int bitRate)
        {
            return string.Format("{0} kbps", (bitRate / 1000));
        }

        /// <summary>
        /// The bytes are decoded through a MemoryStream into a BitmapImage, which is passed to
        /// GetFrameImage. When rawData is null, only the empty frame is drawn.
        /// </summary>
        ImageSource MakeImageWithFrame(byte[] rawData, int frameWidth, int frameHeight, int borderThickness)
        {
            BitmapImage bi = null;
            if (rawData != null)
            {
                bi = new BitmapImage();
                System.IO.MemoryStream stream = new System.IO.MemoryStream(rawData);
                bi.BeginInit();
                bi.StreamSource = stream;
                bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bi.EndInit();
            }
            return GetFrameImage(bi, frameWidth, frameHeight, borderThickness);
        }

        ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness)
        {
            double imgWidth; double imgHeight;

            if (imgSrc == null)
            {
                imgWidth = 0;
                imgHeight = 0;
            }
            else
            {
                imgWidth = imgSrc.Width;
                imgHeight = imgSrc.Height;
            }

            double newWidth; double newHeight;
            Rect rcDest;

            // Images that are wider than tall, or square, fill the frame width and are centred
            // vertically, and others fill the height and are centred horizontally. For a 100x80
            // frame and a 200x100 image: newHeight is 50, and the rect is (1, 15, 98, 48), with
            // the border taken off both width and height.
            if (imgWidth >= imgHeight)
            {
                newWidth = frameWidth;
                newHeight = frameWidth * imgHeight / imgWidth;
                rcDest = new Rect(borderThickness, frameHeight / 2 - (newHeight / 2), newWidth - 2 * borderThickness, newHeight - 2 * borderThickness);
            }
            else
            {
                newHeight = frameHeight;
                newWidth = frameHeight * imgWidth / imgHeight;
                rcDest = new Rect(frameWidth / 2 - newWidth / 2, borderThickness, newWidth - 2 * borderThickness, newHeight - 2 * borderThickness);
            }


            // At 96 DPI, one pixel equals one layout unit, so the bitmap is exactly frameWidth by
            // frameHeight units.
            RenderTargetBitmap renderBmp =
            new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);


            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();

            // The silver outline is drawn over the full frame first, so the image is painted on
            // top of it.
            dc.DrawRectangle(
                Brushes.Transparent,
                new Pen(Brushes.Silver, 1),
                new Rect(new Size(frameWidth, frameHeight)));

            if (imgSrc != null)
            {
                dc.DrawImage(imgSrc, rcDest);
            }
            dc.Close();

            renderBmp.Render(dv);

            return renderBmp;

        }

        /// <summary>
        /// Returns false only for Cancel, which keeps the view open. Yes copies the Creator text
        /// into _VideoInfo, stores it with AddVideo, then updates the video table. No, or an
        /// unchanged Creator, returns true without saving.
        /// </summary>
        private bool SaveConfirm()
        {
            if (IsVideoInfoChanged())
            {
                System.Windows.MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.QUESTION, Res.CTM_ConfirmApplyChange, Res.CMN_Confirm, MessageBoxOption.YESNOCANCEL);
                if (result == System.Windows.MessageBoxResult.Cancel)
                {
                    return false;
                }
                else if(result == System.Windows.MessageBoxResult.Yes)
                {
                    _VideoInfo.Creator = ui_txtCreator.Text;
                    DBManager.Instance.AddVideo(_VideoInfo, true);
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.TableVideo);
                }
            }
            return true;
        }

        private bool IsVideoInfoChanged()
        {
            // The comparison is ordinal and case-sensitive, and a null Creator never equals the
            // box text, so even an empty box counts as a change.
            if (!ui_txtCreator.Text.Equals(_VideoInfo.Creator))
            {
                VideoInfoChanged = true;
                return true;
            }
            VideoInfoChanged = false;
            return false;
        }
        #endregion

        #region Events
        /// <summary>
        /// Disabled mode closes straight away, with no change check or prompt.
        /// </summary>
        void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (_isCreatedByDisable)
            {
                SubFrameInstance.Close();
            }
            else
            {
                if (SaveConfirm())
                {
                    SubFrameInstance.Close();
                }
            }
        }

        void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }
        #endregion

        void BtnPrevFile_Click(object sender, RoutedEventArgs e)
        {
        }

        void BtnNextFile_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Buttons are only ever disabled here, never re-enabled. With totalCount 1 and itemIndex
        /// 0, both Prev and Next are disabled.
        /// </summary>
        public void SetItemPosition(int itemIndex, int totalCount)
        {
            if (itemIndex == 0)
                this.ui_btnPrevFile.IsEnabled = false;
            if (itemIndex == totalCount - 1)
                this.ui_btnNextFile.IsEnabled = false;
        }
	}
}
