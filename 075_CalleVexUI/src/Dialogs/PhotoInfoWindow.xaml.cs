/*
 * Shows the details of one photo in a panel. Assigning PhotoInfoData fills in a framed thumbnail,
 * the file facts, EXIF and GPS text, the creator and the keyword list. The thumbnail is built by
 * decoding the raw bytes into a BitmapImage and drawing it, scaled, into a bitmap with a silver
 * border. The DataRow given to the constructor supplies the modified date, so it must exist before
 * PhotoInfoData is set. On OK, the creator text is the only value that can be written back through
 * DBManager, and only after a Yes/No/Cancel prompt. Both buttons then close SubFrameInstance.
 */
using System;
using System.Data;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Imaging;


using CalleVex.Common.Data;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Media;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// PotoInfoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhotoInfoWindow : UserControl
    {
        /// <summary>
        /// Both BtnOK_Click and BtnCancel_Click call Close on this, so it must be assigned before
        /// either button is used.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        private CalleVex.Common.Data.PhotoInfo _photoInfo;
        public PhotoInfo PhotoInfoData
        {
            get { return _photoInfo; }
            // Setting the value runs SetData at once, so the image box size and photoFileDataRow
            // must already be in place.
            set             
            {
                _photoInfo = value;
                SetData();
            }
        }

        private DataRow photoFileDataRow;
        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent runs before the
        /// row is stored.
        /// </summary>
        public PhotoInfoWindow(DataRow dataRow) : this()
        {
            photoFileDataRow = dataRow;
        }

        /// <summary>
        /// Written by IsPhotoInfoChanged each time SaveConfirm runs, and reset to false there when
        /// nothing differs.
        /// </summary>
        public bool PhotoInfoChanged { get; set; }

        public PhotoInfoWindow()
        {
            InitializeComponent();
            PhotoInfoChanged = false;
        }

        private void SetData()
        {
            if (_photoInfo == null)
                return;

            // The frame size comes from the image box's Width and Height, truncated to whole
            // pixels.
            ui_imgAlbumArtBox.Source = MakeImageWithFrame(_photoInfo.Image, (int)ui_imgAlbumArtBox.Width, (int)ui_imgAlbumArtBox.Height, 1);
            ui_tblFileName.Text = PhotoInfoData.FileName;
            ui_txtFullPath.Text = PhotoInfoData.FilePath;
            ui_txtFormat.Text = FileFormat.Instance.GetMediaTypeString((EMediaType)PhotoInfoData.MediaType);
            ui_txtFileSize.Text = FileSizeParser(PhotoInfoData.FileSize);
            ui_txtDimension.Text = PhotoInfoData.Width.ToString() + " X " + PhotoInfoData.Height.ToString();
            ui_txtImportDate.Text = PhotoInfoData.DateAdded;
            // Without a row, the modified-date field keeps whatever text it already had.
            if (photoFileDataRow != null) 
                ui_txtModifiedDate.Text = photoFileDataRow["Date"].ToString();

            //Exif
            MediaFileManager fileManager = new MediaFileManager();
            
            string exifInfo = "";
            string gpsInfo = "";
            // GetExifData fills both strings by ref. They start empty, so if the call leaves them
            // untouched, both tabs below get disabled.
            fileManager.GetExifData(PhotoInfoData.FilePath, ref exifInfo, ref gpsInfo);

            ui_txtExifInfo.Text = exifInfo;
            ui_txtGPSInfo.Text = gpsInfo;

            // The tabs are only ever disabled here, never re-enabled. Assigning a photo with EXIF
            // data after one without it leaves the tab disabled.
            if (string.IsNullOrEmpty(ui_txtExifInfo.Text))
            {
                ui_tabHeaderExifInfo.IsEnabled = false;
            }
            if (string.IsNullOrEmpty(ui_txtGPSInfo.Text))
            {
                ui_tabHeaderGPSInfo.IsEnabled = false;
            }         
            
            ui_txtCreator.Text = _photoInfo.Creator;
            // Cleared first so that a null keyword list leaves the field empty.
            ui_txtKeyword.Text = string.Empty;

            // The keywords are joined with ", ", so {"sea","sun"} becomes "sea, sun".
            string[] keywordArray = DBManager.Instance.GetKeywordList(_photoInfo.DBLinkID, EContentsType.BROWSE_PHOTO);
            if (keywordArray != null)
            {
                string keywordString = string.Empty;
                for (int i = 0; i < keywordArray.Length; i++)
                {
                    if (i > 0) keywordString += ", ";
                    keywordString += keywordArray[i];
                }
                ui_txtKeyword.Text = keywordString;
            }
        }

        private ImageSource MakeImageWithFrame(byte[] rawData, int frameWidth, int frameHeight, int borderThickness)                        // 앨범 이미지를 만들어내는 함수
        {
            BitmapImage bitmapImg = null;
            // With no raw data, the image stays null and GetFrameImage draws only the border.
            if (rawData != null)                            // 앨범 이미지가 없는 경우에는 프레임만 만든다
            {
                bitmapImg = new BitmapImage();

                MemoryStream stream = new MemoryStream(rawData);
                bitmapImg.BeginInit();
                bitmapImg.StreamSource = stream;
                bitmapImg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmapImg.EndInit();
            }
            return GetFrameImage(bitmapImg, frameWidth, frameHeight, borderThickness);                    // raw 이미지를 frame을 씌운 이미지로 만들어서
        }

        /// <summary>
        /// 이미지 소스와 프레임의 크기로 Frame image를 만들어낸다
        /// </summary>
        ImageSource GetFrameImage(ImageSource imgSrc, int frameWidth, int frameHeight, int borderThickness)
        {
            double imgRatio;
            double srcWidth;
            double srcHeight;
            if (imgSrc == null)
            {
                srcWidth = 0;
                srcHeight = 0;
            }
            else
            {
                srcWidth = imgSrc.Width;
                srcHeight = imgSrc.Height;
            }

            double imgWidth, imgHeight;
            Rect imgPosition;
            // Wide or square sources fill the frame width and are centred vertically; tall sources
            // fill the height and are centred horizontally. Example: a 400x200 source in a 100x100
            // frame gives imgHeight 50, so the image sits at (1, 25) with size 98x48. A null
            // source takes this branch with 0/0, but that rectangle is never drawn.
            if (srcWidth >= srcHeight)
            {
                imgWidth = frameWidth;
                imgHeight = (frameWidth * srcHeight / srcWidth);
                imgPosition = new Rect((double)borderThickness, (frameHeight / 2) - (imgHeight / 2.0), imgWidth - (2 * borderThickness), imgHeight - (2 * borderThickness));
            }
            else
            {
                imgHeight = frameHeight;
                imgWidth = (frameHeight * srcWidth / srcHeight);
                imgPosition = new Rect((frameWidth / 2) - (imgWidth / 2.0), (double)borderThickness, imgWidth - (2 * borderThickness), imgHeight - (2 * borderThickness));
            }
            // At 96 DPI, one device-independent unit equals one pixel, so the bitmap is exactly
            // frameWidth by frameHeight pixels.
            RenderTargetBitmap imageBitmap = new RenderTargetBitmap(frameWidth, frameHeight, 96, 96, PixelFormats.Default);
            DrawingVisual drawingVisual = new DrawingVisual();

            DrawingContext drawingContext = drawingVisual.RenderOpen();
            // Draws a 1-unit silver outline over the whole frame with a transparent fill, so the
            // border shows even without an image.
            drawingContext.DrawRectangle(Brushes.Transparent, new Pen(Brushes.Silver, 1), new Rect(new Size(frameWidth, frameHeight)));
            if (imgSrc != null)
                drawingContext.DrawImage(imgSrc, imgPosition);
            // The context must be closed before Render, because the visual's content is only
            // committed on Close.
            drawingContext.Close();
            imageBitmap.Render(drawingVisual);

            return imageBitmap;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG and returns its bytes. Returns null for a null input, and any
        /// encoder exception propagates unchanged.
        /// </summary>
        private byte[] ConvertImageToByteArray(BitmapSource imageToConvert)
        {
            if (imageToConvert == null) return null;
            byte[] convertedImage;
            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                    jpgEncoder.Frames.Add(BitmapFrame.Create(imageToConvert));
                    jpgEncoder.Save(memStream);
                    convertedImage = memStream.ToArray();
                }
            }
            catch
            {
                throw;
            }
            return convertedImage;
        }

        /// <summary>
        /// Returns false only when the user picks Cancel. No discards the edit; Yes copies the
        /// creator text, saves through AddPhoto and then refreshes the photo table.
        /// </summary>
        private bool SaveConfirm()
        {
            if (IsPhotoInfoChanged())
            {
                System.Windows.MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this,
                                                                                        TypedMessagePanel.MessageType.QUESTION,
                                                                                        Res.CTM_ConfirmApplyChange, 
                                                                                        CalleVex.Common.Resources.Res.CMN_Confirm,
                                                                                        MessageBoxOption.YESNOCANCEL);
                if (result == MessageBoxResult.Cancel)
                    return false;
                else if (result == MessageBoxResult.Yes)
                {
                    _photoInfo.Creator = ui_txtCreator.Text;
                    DBManager.Instance.AddPhoto(_photoInfo, true);
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.TablePhoto);
                }
            }
            return true;
        }
        private bool IsPhotoInfoChanged()
        {
            // A case-sensitive comparison; a null Creator always counts as changed, since no text
            // equals null.
            if (!ui_txtCreator.Text.Equals(_photoInfo.Creator))
            {
                PhotoInfoChanged = true;
                return true;
            }
            PhotoInfoChanged = false;
            return false;
        }
        /// <summary>
        /// The value is treated as a byte count. For example, 1536 gives 1536/1024 = 1.5, so "1.5
        /// KB". Because the tests use &gt; rather than &gt;=, exactly 1024 stays "1024 B".
        /// </summary>
        private string FileSizeParser(float mbSize)
        {
            // MB
            if (mbSize / (1024 * 1024) > 1)
                return string.Format("{0:0.##} MB", mbSize / (1024 * 1024));

            // KB
            if (mbSize / 1024 > 1)
                return string.Format("{0:0.##} KB", mbSize / 1024);

            // B
            return string.Format("{0:0.##} B", mbSize);
        }

        /// <summary>
        /// Returns the file's last write time as a local-time string in the current culture's
        /// default format.
        /// </summary>
        string GetLastWriteTime(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.LastWriteTime.ToString();
        }

        /// <summary>
        /// Only disables the buttons and never re-enables them. With totalCount 1 and index 0, both
        /// buttons are disabled.
        /// </summary>
        public void SetItemPosition(int itemIndex, int totalCount)
        {
            if (itemIndex == 0)
                ui_btnPrevFile.IsEnabled = false;
            if (itemIndex == totalCount - 1)
                ui_btnNextFile.IsEnabled = false;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // False means Cancel was chosen, so the window stays open for further editing.
            if (SaveConfirm() == false)
                return;
            SubFrameInstance.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }
    }
}
