/*
 * Runs the image viewer's slide-show ticks, in-place edits of the displayed image, printing and
 * saving, and adding photos to the media database from the PC or from a connected device. The
 * rotate and auto-level handlers record an undo point before they replace ui_imgMainView.Source.
 * Revert_Click can then restore the previous image and rebuild the pan offset from the restored
 * margins. Adding files goes through a modal file picker and then an AddFileWindow popup that is
 * given AddMediaFileToAlbum as its add callback. When that popup closes, OnClosedAddDialog
 * refreshes the lists and reports non-local files through the shared bIsDeviceFile flag. The
 * rotate, auto-level, revert, print and save handlers detach themselves from their Click event
 * while they work and reattach at the end.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Data;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Widget.ImageViewer;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System.Windows.Threading;

namespace CalleVex.Widget
{
    /// <summary>
    /// ImageViewerMain.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        /// <summary>
        /// Advances the slide show by one thumbnail on each tick, and the repeat setting decides
        /// what happens at the last item. In ADD mode the selection wraps to index 0. In any other
        /// mode the slide screen is hidden and closed at the last item.
        /// </summary>
        private void TimerSShow_Tick(object sender, EventArgs e)
        {
            if (RegistryManager.GetSlideShowRepeat(_lastOpenPathRegistryKey) == RegistryManager.SlideShowRepeat.ADD)
            {
                // With nothing selected, SelectedIndex is -1, so -1 + 1 = 0 is below any non-empty
                // count and the first item is chosen.
                if ((ui_lsvImageThumbnail.SelectedIndex + 1) >= ui_lsvImageThumbnail.Items.Count)
                {
                    ui_lsvImageThumbnail.SelectedIndex = 0;
                }
                else
                {
                    ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.SelectedIndex + 1;
                }

                // The list's SelectedItem follows the index set above, so this reads the row that
                // is about to be shown.
                CustomDataRow customDataRow = ui_lsvImageThumbnail.SelectedItem as CustomDataRow;
                if (customDataRow != null)
                {
                    // The stored animation type is clamped into the range 0..8 before use. For
                    // example, 12 becomes 8 and -3 becomes 0.
                    int animType = (int)RegistryManager.GetSlideShowAnimtype(_lastOpenPathRegistryKey);
                    slideScreen.DoSlideShow(customDataRow.FilePath, Math.Max(0, Math.Min(8, animType)));
                }
            }
            else
            {
                // In non-repeating mode the show ends on the tick after the last image instead of
                // wrapping.
                if ((ui_lsvImageThumbnail.SelectedIndex + 1) >= ui_lsvImageThumbnail.Items.Count)
                { 
                    slideScreen.Visibility = Visibility.Collapsed;
                    slideScreen.Close();
                }
                else
                {
                    ui_lsvImageThumbnail.SelectedIndex = ui_lsvImageThumbnail.SelectedIndex + 1;
                    CustomDataRow customDataRow = ui_lsvImageThumbnail.SelectedItem as CustomDataRow;
                    if (customDataRow != null)
                    {
                        int animType = (int)RegistryManager.GetSlideShowAnimtype(_lastOpenPathRegistryKey);
                        slideScreen.DoSlideShow(customDataRow.FilePath, Math.Max(0, Math.Min(8, animType)));
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the displayed bitmap 90 degrees counter-clockwise and keeps it centred with the
        /// current pan offset applied.
        /// </summary>
        private void RotationLeft_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
            {
                return;
            }

            // The handler is detached while the rotation runs and reattached at the end, so this
            // button does not start a second rotation during this one.
            ui_btnRotationLeft.Click -= RotationLeft_Click;
            // The undo point is taken before Source is replaced, so Revert_Click returns to the
            // unrotated image.
            undoImage.SetUndoPoint(ui_imgMainView);

            RotateTransform rotation = new RotateTransform(-90);
            // TransformedBitmap needs a BitmapSource, so the cast throws if Source is some other
            // ImageSource, such as a drawing.
            TransformedBitmap thrns = new TransformedBitmap((BitmapSource)ui_imgMainView.Source, rotation);
            ui_imgMainView.Source = thrns;

            // After a quarter turn the displayed box swaps its width and height. For example,
            // 600x400 becomes 400x600.
            double tmpHeight = ui_imgMainView.Height;
            double tmpWidth = ui_imgMainView.Width;
            ui_imgMainView.Width = tmpHeight;
            ui_imgMainView.Height = tmpWidth;
            // Centres the image in the grid and shifts it by _imageMovingPoint. With a grid 800
            // wide, an image 600 wide and X = 10, the left margin is 100 - 10 = 90 and the right
            // margin is 100 + 10 = 110. Revert_Click inverts this formula.
            ui_imgMainView.Margin = new System.Windows.Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 - _imageMovingPoint.X, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 - _imageMovingPoint.Y, (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 + _imageMovingPoint.X, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 + _imageMovingPoint.Y);

            showThumbnailprocessing(" -90˚ " + Res.IEW_ROTATE);

            ui_btnRotationLeft.Click += RotationLeft_Click;
        }

        /// <summary>
        /// Same steps as RotationLeft_Click, with a +90 degree (clockwise) transform.
        /// </summary>
        private void RotationRight_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
            {
                return;
            }

            ui_btnRotationRight.Click -= RotationRight_Click;
            undoImage.SetUndoPoint(ui_imgMainView);

            RotateTransform rotation = new RotateTransform(90);
            TransformedBitmap thrns = new TransformedBitmap((BitmapSource)ui_imgMainView.Source, rotation);
            ui_imgMainView.Source = thrns;

            double tmpHeight = ui_imgMainView.Height;
            double tmpWidth = ui_imgMainView.Width;
            ui_imgMainView.Width = tmpHeight;
            ui_imgMainView.Height = tmpWidth;
            ui_imgMainView.Margin = new System.Windows.Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 - _imageMovingPoint.X, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 - _imageMovingPoint.Y, (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 + _imageMovingPoint.X, (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 + _imageMovingPoint.Y);

            showThumbnailprocessing(" 90˚ " + Res.IEW_ROTATE);

            ui_btnRotationRight.Click += RotationRight_Click;
        }

        /// <summary>
        /// Returns when no image is shown, and otherwise does nothing.
        /// </summary>
        private void Correct_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
            {
                return;
            }
        }

        /// <summary>
        /// Auto level: stretches each byte channel of the image separately so that its smallest
        /// value maps to 0 and its largest to 255.
        /// </summary>
        private void Level_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ui_imgMainView.Source == null)
                {
                    return;
                }


                // The edit is wrapped in a delegate and run through Dispatcher.Invoke. Invoke runs
                // it synchronously on the UI thread, so the catch below also sees its exceptions.
                MyDelegate _MyDeleg = delegate()
                {

                    ui_pthAutoLevel.Click -= Level_Click;
                    undoImage.SetUndoPoint(ui_imgMainView);

                    // The image is converted to Bgra32, so every pixel is 4 bytes in B, G, R, A
                    // order. The alpha byte is stretched like the colour bytes.
                    WriteableBitmap tmpBitmap = new WriteableBitmap(new FormatConvertedBitmap((BitmapSource)ui_imgMainView.Source, PixelFormats.Bgra32, null, 0));

                    // 방법 1 : presentation.bitmapsource를 비트맵으로 불러오기
                    byte[] data;

                    System.Windows.Media.PixelFormat aa = tmpBitmap.Format;
                    // The buffer holds bytes-per-pixel × width × height bytes. The stride passed
                    // to CopyPixels and WritePixels is width × bytes-per-pixel, so rows are packed
                    // with no padding.
                    data = new byte[Math.Max(aa.BitsPerPixel / 8, 1) * ((BitmapSource)ui_imgMainView.Source).PixelWidth * ((BitmapSource)ui_imgMainView.Source).PixelHeight];

                    tmpBitmap.CopyPixels(data, ((BitmapSource)ui_imgMainView.Source).PixelWidth * Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1), 0);

                    System.Windows.Media.PixelFormat bb = tmpBitmap.Format;
                    // The minimums start at 255 and the maximums at 0, so the first pixel read
                    // replaces both.
                    int[] level_min = new int[Math.Max(bb.BitsPerPixel / 8, 1)];

                    for (int i = 0; i < Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1); ++i)
                    {
                        level_min[i] = 255;
                    }

                    System.Windows.Media.PixelFormat cc = tmpBitmap.Format;
                    int[] level_max = new int[Math.Max(cc.BitsPerPixel / 8, 1)];

                    for (int i = 0; i < Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1); ++i)
                    {
                        level_max[i] = 0;
                    }

                    // 최소최대값계산
                    for (int i = 0; i < data.Length; i += Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1))
                    {
                        for (int j = 0; j < Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1); ++j)
                        {
                            // j indexes the channel within the pixel, so each channel keeps its
                            // own minimum and maximum.
                            if (data[i + j] < level_min[j])
                                level_min[j] = data[i + j];
                            if (data[i + j] > level_max[j])
                                level_max[j] = data[i + j];
                        }
                    }

                    // 픽셀데이터를 확장
                    for (int i = 0; i < data.Length; i += Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1))
                    {
                        for (int j = 0; j < Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1); ++j)
                        {
                            double tmpdata = data[i + j];
                            // A channel whose minimum equals its maximum (a flat channel) is left
                            // unchanged, which avoids dividing by zero.
                            if (level_max[j] - level_min[j] > 0)
                            {
                                // Linear stretch. With a channel range of 50..200, a value of 125
                                // gives (125 - 50) × 255 / 150 = 127.5, which is stored as 127
                                // after the cast.
                                tmpdata = (tmpdata - level_min[j]) * 255 / (level_max[j] - level_min[j]);
                            }
                            // Clamping keeps the result inside 0..255 before the cast to byte.
                            tmpdata = Math.Min(Math.Max(0, tmpdata), 255);
                            data[i + j] = (byte)tmpdata;
                        }
                    }
                    tmpBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, tmpBitmap.PixelWidth, tmpBitmap.PixelHeight), data, ((BitmapSource)ui_imgMainView.Source).PixelWidth * Math.Max(tmpBitmap.Format.BitsPerPixel / 8, 1), 0);

                    //let Main Image Level Correction
                    ui_imgMainView.Source = tmpBitmap;


                    showThumbnailprocessing(" " + Res.IVW_AutoLevelComplete);
                    ui_pthAutoLevel.Click += Level_Click;
                    return;
                };

                this.Dispatcher.Invoke(DispatcherPriority.Normal, _MyDeleg);
            }
            catch
            {
                // Restores the Click handler if the delegate threw after detaching it.
                ui_pthAutoLevel.Click += Level_Click;
            }
        }

        /// <summary>
        /// Restores the image saved at the last undo point and rebuilds the pan offset from the
        /// restored margins.
        /// </summary>
        private void Revert_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
            {
                return;
            }

            ui_btnRevert.Click -= Revert_Click;

            if (undoImage.Undo(ref ui_imgMainView))
            {
                // Inverts the centring formula used when rotating. Margins of Left 90 and Right
                // 110 give (90 - 110) / 2 × -1 = 10, which is the X offset that produced them.
                _imageMovingPoint.X = (ui_imgMainView.Margin.Left - ui_imgMainView.Margin.Right) / 2 * -1;
                _imageMovingPoint.Y = (ui_imgMainView.Margin.Top - ui_imgMainView.Margin.Bottom) / 2 * -1;

                showThumbnailprocessing(" " + Res.IVW_DoRevert);
            }

            ui_btnRevert.Click += Revert_Click;
        }

        /// <summary>
        /// While the image grid holds mouse capture, for example during a drag, the edit toolbar is
        /// not faded, so moving over it mid-drag does not change it.
        /// </summary>
        private void ui_spnEditTool_MouseLeave(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_grdImageView)
            {
                return;
            }

            DoFadeOutAnimation(sender, 0.3, 1);
        }

        private void ui_spnEditTool_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_grdImageView)
            {
                return;
            }

            DoFadeInAnimation(sender, 0.3, 1);
        }

        /// <summary>
        /// Prints the displayed image scaled to fit the printable area and centred on the page.
        /// </summary>
        private void ui_btnPrintImage_Click(object sender, RoutedEventArgs e)
        {
            if (ui_imgMainView.Source == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.information, Res.IVW_PleaseSelectImage, Res.CMN_Warning, MessageBoxOption.None);
                return;
            }

            // LayoutUpdated and the button's Click are detached while the print dialog and the
            // print job run, and both are reattached whether the dialog is cancelled, the job
            // succeeds or the print throws.
            ui_imgMainView.LayoutUpdated -= ui_imgMainView_LayoutUpdated;
            ui_btnPrintImage.Click -= ui_btnPrintImage_Click;

            System.Windows.Controls.PrintDialog printDlg = new System.Windows.Controls.PrintDialog();
            printDlg.PageRangeSelection = PageRangeSelection.AllPages;
            printDlg.UserPageRangeEnabled = true;

            if (printDlg.ShowDialog() == true)
            {

                try
                {
                    System.Printing.PrintCapabilities printCaps = printDlg.PrintQueue.GetPrintCapabilities(printDlg.PrintTicket);

                    double dpix = 96;
                    double dpiy = 96;

                    RenderTargetBitmap targetBitmap;
                    // The bitmap is sized to the page's imageable extent at 96 DPI, which is WPF's
                    // device-independent unit.
                    targetBitmap = new RenderTargetBitmap((int)printCaps.PageImageableArea.ExtentWidth, (int)printCaps.PageImageableArea.ExtentHeight, dpix, dpiy, PixelFormats.Pbgra32);
                    DrawingVisual drawVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawVisual.RenderOpen();
                    // The size starts from the on-screen image box and is shrunk, keeping its
                    // aspect ratio, first to the printable width and then to the printable height.
                    // For example, 1200x800 on an 800x1000 area becomes 800x533.3.
                    Size size = new Size(ui_imgMainView.Width, ui_imgMainView.Height);
                    if (size.Width > printDlg.PrintableAreaWidth)
                    {
                        size.Height = (printDlg.PrintableAreaWidth * size.Height) / size.Width;
                        size.Width = printDlg.PrintableAreaWidth;
                    }
                    if (size.Height > printDlg.PrintableAreaHeight)
                    {
                        size.Width = (printDlg.PrintableAreaHeight * size.Width) / size.Height;
                        size.Height = printDlg.PrintableAreaHeight;
                    }
                    // The image is centred on the page. In the example above it is drawn at (0,
                    // 233.3).
                    drawingContext.DrawImage(ui_imgMainView.Source, new System.Windows.Rect(new System.Windows.Point((printDlg.PrintableAreaWidth - size.Width) / 2, (printDlg.PrintableAreaHeight - size.Height) / 2), size));

                    drawingContext.Close();
                    targetBitmap.Render(drawVisual);
                    printDlg.PrintVisual(drawVisual, string.Empty);
                }
                catch
                {
                    // Any failure in the print steps, including reading the printer's
                    // capabilities, is reported as an unsupported printer.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.error, Res.IEW_NOTSUPPORTEDPRINTER, Res.CMN_Error, MessageBoxOption.None);
                }
            }

            ui_imgMainView.LayoutUpdated += ui_imgMainView_LayoutUpdated;
            ui_btnPrintImage.Click += ui_btnPrintImage_Click;
        }

        private void ui_btnSaveImage_Click(object sender, RoutedEventArgs e)
        {
            ui_btnSaveImage.Click -= ui_btnSaveImage_Click;

            // The work is done by SaveMainviewToImageFile. The Click handler is detached for the
            // duration of that call.
            SaveMainviewToImageFile(true, true);

            ui_btnSaveImage.Click += ui_btnSaveImage_Click;
        }

        /// <summary>
        /// Callback for AddFileWindow. It makes sure the file has a photo record, then adds it to
        /// the default photo playlist when albumID is -1, or to the given album. It returns true
        /// only when a new photo row was stored or the album entry was added.
        /// </summary>
        private bool AddMediaFileToAlbum(string filePath, bool isManaged, EMediaType contentsType, int albumID)
        {
            bool isAdd = false;

            // A missing file adds nothing and returns false.
            if (!CalleVex.Common.IO.FileExt.IsFileExist(filePath))
            {
                return isAdd;
            }

            // A GetNID result of -1 means the path has no row yet in the photo table.
            long nid = _dbManager.GetNID(filePath, DBManager._tableEnum.PHOTO_TABLE);

            {
                if (nid == -1)
                {
                    PhotoInfo photo = new PhotoInfo(filePath);

                    if (photo == null)
                    {
                        return false;
                    }

                    // The photo's metadata and image are filled in by the file manager. If that
                    // fails the method goes on with nid still -1, so no playlist is touched and
                    // the method returns false.
                    if (_FileManager.GetPhotoInfo(ref photo) == true)
                    {
                        if (photo == null || photo.Image == null)
                        {
                            return false;
                        }

                        if (_dbManager.AddPhoto(photo, isManaged) == true)
                        {
                            // The in-memory photo table is refreshed after an insert, and the new
                            // row's NID is read back for the playlist steps.
                            _dbManager.UpdateTable(DBManager._tableEnum.PHOTO_TABLE);
                            isAdd = true;
                        }
                        nid = _dbManager.GetNID(filePath, DBManager._tableEnum.PHOTO_TABLE);
                    }
                }

                if (albumID == -1 && nid != -1)
                {
                    // For the default playlist the return value of AddPlayListItem does not change
                    // isAdd.
                    _dbManager.AddPlayListItem(PlayListInfo.DefaultPlaylist.Photo, nid);
                }
                if (albumID != -1 && nid != -1)
                {
                    if (isManaged)
                    {
                        _dbManager.SetIsManaged(DBManager._tableEnum.PHOTO_TABLE, nid, isManaged);
                    }

                    DriveInfo driveInfo = new DriveInfo(filePath);
                    // A non-local file is not added to an album. Instead it sets bIsDeviceFile,
                    // which OnClosedAddDialog reads to show a warning once the dialog closes.
                    if (!_dbManager.IsLocalFile(DBManager._tableEnum.PHOTO_TABLE, nid))
                    {
                        isAdd = false;
                        bIsDeviceFile = true;
                    }
                    else if (_dbManager.AddPlayListItem(albumID, nid))
                    {
                        isAdd = true;
                    }

                }
            }


            return isAdd;
        }

        /// <summary>
        /// Removes a photo by its path. Managed photos are only taken out of the default photo
        /// playlist, and unmanaged photos are deleted from the database. It returns true if one of
        /// these steps reported success.
        /// </summary>
        private bool DelMediaFileFromAlbum(string filePath, bool isDeleteAllPlaylist, bool isDeleteActually)
        {
            bool isDel = false;

            if (PhotoTable == null)
            {
                return false;
            }

            // Rows.Find searches by the table's primary key, so the path has to be that key. A
            // path that is not found returns false.
            DataRow tmpRow = PhotoTable.Rows.Find(filePath);
            if (tmpRow == null)
            {
                return false;
            }

            // Int64.Parse throws if the NID column does not hold a number.
            long nid = Int64.Parse(tmpRow["NID"].ToString());
            if (nid == -1)
            {
                return isDel;
            }

            {
                bool isManaged = bool.Parse(tmpRow["IsManaged"].ToString());
                if (isManaged)
                {
                    // A managed photo keeps its database row. Only its entry in the default photo
                    // playlist is removed.
                    if (_dbManager.RemovePlayListItem(PlayListInfo.DefaultPlaylist.Photo, nid))
                    {
                        return true;
                    }
                }
                else
                {
                    _dbManager.DeletePhoto(nid);
                    return true;
                }
            }




            return isDel;
        }

        /// <summary>
        /// Runs when the add popup closes. BeginInvoke queues the refresh on the UI thread instead
        /// of running it inside the Closed event.
        /// </summary>
        public void OnClosedAddDialog(object sender, EventArgs args)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
            {
                _dbManager.UpdateTable(DBManager._tableEnum.MEDIAFILE_TABLE);
                // Refreshes the media table and the temporary list, so files added through the
                // popup appear in the viewer.
                UpdateTempList(true);

                if (bIsDeviceFile == true)
                {
                    BlankMainView();

                    // bIsDeviceFile is cleared after the warning, so the next add dialog starts
                    // without a pending warning.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.information, Res.CMN_FailAlbumNotLocal, Res.CMN_Warning, MessageBoxOption.None);
                    bIsDeviceFile = false;
                }
            });
        }

        private void ui_btnAddtoAlbum_Click(object sender, RoutedEventArgs e)
        {
            OpenFileFromMyCom();
        }

        /// <summary>
        /// Lets the user pick image files from the PC, then opens the add popup for them if at
        /// least one is an image.
        /// </summary>
        private void OpenFileFromMyCom()
        {
            string strLastAddFile = string.Empty;
            OpenFileWindow openFileWindow = new OpenFileWindow();
            // The starting folder is the last opened folder if it still exists, then the download
            // photo folder, then the user's Personal (Documents) folder.
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_lastOpenPathRegistryKey)))
            {
                FileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_lastOpenPathRegistryKey);
            }
            else if (Directory.Exists(RegistryManager.GetDownloadPhotoFolderPath()))
            {
                FileWindow.InitialDirectory = RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            openFileWindow.MultiSelect = true;
            string DefExt = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref DefExt, EMediaType.Image, EMediaType.MotionImage);

            // Drops the last character of the extension string built by SetFileDialogDefExt before
            // it is used as the filter. An empty string would make Substring throw.
            openFileWindow.Filter = DefExt.Substring(0, DefExt.Length - 1);
            openFileWindow.FolderSelectable = false;
            openFileWindow.ThumbnailViewMode = true;


            MessageBoxFrame popup = new MessageBoxFrame(openFileWindow, Res.CMN_Add_File);

            // Shown modally, so ReturnMessageBoxResult and FileNames are ready when this call
            // returns.
            WidgetEventAgent.PopupSubFrame(this, popup, IsModal: true);

            if (popup.ReturnMessageBoxResult != MessageBoxResult.OK || ((FileWindow)openFileWindow).FileNames == null || ((FileWindow)openFileWindow).FileNames.Length == 0)
                return;

            // Despite its name, validImageCnt counts the files that are not image types. Its
            // comparison with FileNames.Length below therefore means that at least one chosen file
            // is an image.
            int validImageCnt = 0;
            foreach (string fileName in ((FileWindow)openFileWindow).FileNames)
            {
                EMediaType fileType = FileFormat.Instance.RetrieveFileMediaType(fileName);
                if (!FileFormat.Instance.IsSubMediaType(fileType, EMediaType.Image))
                {
                    validImageCnt = validImageCnt + 1;
                }
                else if (strLastAddFile == string.Empty)
                {
                    strLastAddFile = fileName;
                }
            }
            if (((FileWindow)openFileWindow).FileNames.Length > validImageCnt)
            {
                // The last opened folder is only saved when at least one image was chosen.
                RegistryManager.SetLastOpenedFolder(_lastOpenPathRegistryKey, ((FileWindow)openFileWindow).FileNames);

                    // The whole selection, non-images included, is passed on with album ID -1, and
                    // each file is handled by AddMediaFileToAlbum.
                    AddFileWindow addWin = new AddFileWindow(((FileWindow)openFileWindow).FileNames, false, EMediaType.Image, -1);
                    addWin.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;
                    MessageBoxFrame popupAdd = new MessageBoxFrame(addWin, Res.CMN_Add_File);
                    addWin.SubFrameInstance = popupAdd;
                    _addWnd = addWin;
                    // Closed handlers run in the order they are subscribed. OnClosedAddDialog only
                    // queues its refresh, so the SelectItem call below runs before that queued
                    // work.
                    popupAdd.Closed += OnClosedAddDialog;

                    popupAdd.Closed += (s, args) =>
                    {
                        SelectItem(strLastAddFile);
                    };

                    WidgetEventAgent.PopupSubFrame(this, popupAdd, IsModal: true);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.None);
            }
        }

        /// <summary>
        /// Same flow as OpenFileFromMyCom, but the file window is restricted to the drive or drives
        /// of the device whose menu item was clicked.
        /// </summary>
        private void OpenFileFromDevice(object sender, RoutedEventArgs e)
        {
            string strLastAddFile = string.Empty;
            System.Windows.Controls.MenuItem selectedMenu = sender as System.Windows.Controls.MenuItem;
            // Only items that sit directly in a Menu or ContextMenu are handled, because their
            // index in the parent maps to DeviceMenuList.
            if ((!(selectedMenu.Parent is System.Windows.Controls.Menu)) && (!(selectedMenu.Parent is System.Windows.Controls.ContextMenu)))
            {
                return;
            }
            DeviceMenu deviceMenu = null;
            if (selectedMenu.Parent is Menu)
            {
                deviceMenu = (DeviceMenu)DeviceMenuList[((selectedMenu.Parent as Menu).Items.IndexOf(selectedMenu) - 1)];    // 1 is just offset#
            }
            else if (selectedMenu.Parent is ContextMenu)
            {
                deviceMenu = (DeviceMenu)DeviceMenuList[((selectedMenu.Parent as ContextMenu).Items.IndexOf(selectedMenu) - 1)];    // 1 is just offset#
            }
            if (deviceMenu == null)
                return;
            OpenFileWindow openFileWindow = new OpenDeviceFileWindow();

            if (deviceMenu.DeviceType == ConnectedDeviceType.PhoneInternalStorage)
            {
                // A phone storage device with both drive letters offers both of them in the
                // filter, as letter-and-label pairs separated by '|'. With E and F this gives
                // "E:|Internal Drive|F:|External Drive", and the window starts at E:\.
                if (deviceMenu.InternalDrive != "" && deviceMenu.ExternalDrive != "")
                {
                    ((OpenDeviceFileWindow)openFileWindow).DriveFilter = deviceMenu.InternalDrive + ":|Internal Drive" + "|" + deviceMenu.ExternalDrive + ":|External Drive";
                    FileWindow.InitialDirectory = deviceMenu.InternalDrive + ":\\";
                }
                else
                {
                    ((OpenDeviceFileWindow)openFileWindow).DriveFilter = deviceMenu.InternalDrive + ":" + "|" + deviceMenu.DeviceName;

                    // With a single drive, the filter pairs the internal drive with the device
                    // name and the window starts at that drive's root.
                    FileWindow.InitialDirectory = deviceMenu.InternalDrive + ":\\";
                }
            }
            else
            {
                ((OpenDeviceFileWindow)openFileWindow).DriveFilter = deviceMenu.Drive + ":" + "|" + deviceMenu.DeviceName;

                // Non-phone devices use their one Drive letter in the same way.
                FileWindow.InitialDirectory = deviceMenu.Drive + ":\\";
            }

            string DefExt = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref DefExt, EMediaType.Image, EMediaType.MotionImage);

            openFileWindow.MultiSelect = true;
            openFileWindow.FolderSelectable = false;
            openFileWindow.Filter = DefExt.Substring(0, DefExt.Length - 1);

            MessageBoxFrame popup = new MessageBoxFrame(openFileWindow, Res.CMN_Add_File + " - " + deviceMenu.DeviceName);

            // Shown modally. Unlike the PC path, this path sets no thumbnail view and saves no
            // last opened folder.
            WidgetEventAgent.PopupSubFrame(this, popup, IsModal: true);

            if (popup.ReturnMessageBoxResult != MessageBoxResult.OK || ((FileWindow)openFileWindow).FileNames == null || ((FileWindow)openFileWindow).FileNames.Length == 0)
                return;

            int validImageCnt = 0;
            foreach (string fileName in ((FileWindow)openFileWindow).FileNames)
            {
                EMediaType fileType = FileFormat.Instance.RetrieveFileMediaType(fileName);
                if (!FileFormat.Instance.IsSubMediaType(fileType, EMediaType.Image))
                {
                    validImageCnt = validImageCnt + 1;
                }
                else
                {
                    // Unlike OpenFileFromMyCom, this keeps the last image in the selection, not
                    // the first, for SelectItem after the popup closes.
                    strLastAddFile = fileName;
                }
            }

            // The test is the same as in OpenFileFromMyCom: at least one chosen file must be an
            // image.
            if (((FileWindow)openFileWindow).FileNames.Length > validImageCnt)
            {
                AddFileWindow addWin = new AddFileWindow(((FileWindow)openFileWindow).FileNames, false, EMediaType.Image, -1);
                addWin.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;
                MessageBoxFrame popupAdd = new MessageBoxFrame(addWin, Res.CMN_Add_File);
                addWin.SubFrameInstance = popupAdd;
                _addWnd = addWin;
                // As in OpenFileFromMyCom, the queued refresh from OnClosedAddDialog runs after
                // the SelectItem handler below.
                popupAdd.Closed += OnClosedAddDialog;

                popupAdd.Closed += (s, args) =>
                {
                    SelectItem(strLastAddFile);

                };

                WidgetEventAgent.PopupSubFrame(this, popupAdd, IsModal: true);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.None);
            }
        }
    }
}
