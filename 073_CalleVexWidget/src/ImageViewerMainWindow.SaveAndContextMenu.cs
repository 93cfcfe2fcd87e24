/*
 * Saves the picture in the main view to a file the user picks, and adds finished uploads to the
 * album. It also maps a file to a device by its drive letter, expands path lists into file lists,
 * and drives the viewer's right-click menu. Saving renders the main view's Source into a 96 DPI
 * bitmap and encodes it by the dialog's filter index; when the target is the opened file, the
 * viewer's own streams are closed first. Upload completion goes from FileJob_JobEnd to
 * AddUploadCompleteItem, which takes matching entries out of _uploadItems. Each time the context
 * menu opens, its items are enabled and checked by fixed index, using RegistryManager settings,
 * and the MenuItem_Click handlers forward to the toolbar handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.Widget.ImageViewer;

namespace CalleVex.Widget
{
    /// <summary>
    /// ImageViewerMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        #region === [Field, Property] ===


        #region Field & Property

        /// <summary>
        /// Typed as RegistryManager's image view type; ContextMenu_Opened declares a local of the
        /// same name and reads the setting from the registry rather than from this property.
        /// </summary>
        private CalleVex.Common.Util.RegistryManager.ImageViewerViewType ScaleOption { get; set; }

        #endregion

        #endregion

        #region === [Method] ===

        #region SaveMainviewToImageFile : 메인화면에 있는 원본이미지를 파일로 저장
        /// <summary>
        /// 메인화면에 있는 원본이미지를 파일로 저장
        /// </summary>
        /// <paramref name="bIsLoadSavedImage"></paramref>
        /// <returns></returns>
        private bool SaveMainviewToImageFile(bool bIsLoadSavedImage, bool bIsPrintSaveMsg)
        {
            // Without a Source there is nothing to render, so the user is warned and false is
            // returned before any dialog is shown.
            if (ui_imgMainView.Source == null)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Info, Res.IVW_PleaseSelectImage, Res.CMN_Warning);
                return false;
            }

            // 저장 기본 경로 설정.
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(this._lastOpenPathRegistryKey)))
            {
                // The save dialog's start folder tries three places in order: the last folder
                // recorded under this widget's registry key, then the download photo folder, then
                // the user's Personal folder. Each registry value is read again here rather than
                // kept from the Exists check.
                FileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(this._lastOpenPathRegistryKey);
            }
            //IVW_Event_OpenLastFolder에서 폴더정보가 전달되지 않은 경우.
            else if (Directory.Exists(RegistryManager.GetDownloadPhotoFolderPath()))
            {
                FileWindow.InitialDirectory = RegistryManager.GetDownloadPhotoFolderPath();
            }
            //둘다 안될 경우 내정보경로
            else
            {
                FileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            SaveFileWindow saveFileWindow = new SaveFileWindow();
            // The order of this filter defines the FilterIndex values the code below relies on, as
            // the switch treats them: 0 JPEG, 1 BMP, 2 GIF, 3 PNG, 4 TIFF.
            saveFileWindow.Filter = "JPEG Image(*.jpg)|*.jpg|BMP Image(*.bmp)|*.bmp|GIF Image(*.gif)|*.gif|PNG Image(*.png)|*.png|Tag Image Format(*.TIFF)|*.TIFF";

            // _strOpenedFilePath may hold a plain path or a file URI; RelativeOrAbsolute accepts
            // both, and LocalPath turns a file URI back into a local path. Reading LocalPath on a
            // relative Uri throws, and the catch then falls back to the default photo name.
            Uri uriOpenedFilePath = new Uri(_strOpenedFilePath, UriKind.RelativeOrAbsolute);
            try
            {
                FileInfo fileInfo = new FileInfo(uriOpenedFilePath.LocalPath);

                if (fileInfo == null)
                {
                    saveFileWindow.InitialFileName = Res.CMN_Photo;
                }
                else
                {
                    // The suggested name is the text before the first dot plus "_copy", e.g.
                    // "trip.day1.jpg" gives "trip_copy". A name with no dot makes IndexOf return
                    // -1, Remove throws, and the catch uses the default photo name instead.
                    saveFileWindow.InitialFileName = fileInfo.Name.Remove(fileInfo.Name.IndexOf(".")) + "_copy";
                }
            }
            catch
            {
                saveFileWindow.InitialFileName = Res.CMN_Photo;
            }
            MessageBoxFrame popupContent = new MessageBoxFrame(saveFileWindow, CalleVex.Common.Resources.Res.CMN_SaveAs_File);
            // FileName is read right after this call, so the dialog is expected to have finished
            // by the time it returns; a null or empty FileName is treated as a cancelled save.
            WidgetEventAgent.PopupSubFrame(this, popupContent, true);

            if (saveFileWindow.FileName == null || saveFileWindow.FileName == string.Empty)
            {
                return false;
            }

            // Index 4 (TIFF) skips the media type check. Every other choice must resolve, by its
            // file name, to a sub type of IMAGE_PHOTO, or an error is shown and nothing is
            // written.
            if (saveFileWindow.FilterIndex != 4) //TIFF 변경제외.
            {
                if (!FileFormat.Instance.IsSubMediaType(FileFormat.Instance.RetrieveFileMediaType(saveFileWindow.FileName), EMediaType.IMAGE_PHOTO))
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
                    return false;
                }
            }

            // A fixed 96 DPI makes one bitmap pixel equal one device-independent unit; the
            // bitmap's pixel size is the control's ActualWidth and ActualHeight, truncated to int.
            double dpiX = 96;
            double dpiY = 96;

            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)ui_imgMainView.ActualWidth, (int)ui_imgMainView.ActualHeight,
                                                                                        dpiX, dpiY, System.Windows.Media.PixelFormats.Pbgra32);

            DrawingVisual dv = new DrawingVisual();
            DrawingContext dc = dv.RenderOpen();

            // Source is drawn at the origin into a rectangle of the control's Width and Height,
            // and that drawing is rendered into the bitmap. The saved file therefore holds the
            // view at control size, not the source image's own pixel size.
            dc.DrawImage(ui_imgMainView.Source, new Rect(new Point(0, 0), new Size(ui_imgMainView.Width, ui_imgMainView.Height)));
            dc.Close();
            bitmap.Render(dv);

            // The name check uses case-sensitive comparison, so only an exact match closes the
            // viewer's streams; those streams must be released before FileMode.Create can
            // overwrite the file the viewer holds open.
            if (string.Compare(saveFileWindow.FileName, _strOpenedFilePath, false) == 0)   // 저장하는 파일 이름과 View가 가지고 있는 파일 이름이 같은 경우 저장전 FileStream을 Dispose
            {
                if (_fsOpenedFile != null)
                {
                    _fsOpenedFile.Close();
                    _fsOpenedFile.Dispose();
                    _fsOpenedFile = null;
                }
                if (_fsOpenedFileSmall != null)
                {
                    _fsOpenedFileSmall.Close();
                    _fsOpenedFileSmall.Dispose();
                    _fsOpenedFileSmall = null;
                }

                System.GC.Collect();
            }

            FileStream stream = null;

            //파일 저장시 exception 터지는 현상 방지
            try
            {
                // Each case creates or truncates the target with FileMode.Create, wraps the
                // rendered bitmap in a single frame and encodes it. An index outside 0 to 4 leaves
                // stream null, so the method ends by returning false.
                switch (saveFileWindow.FilterIndex)
                {
                    case 0:
                        stream = new FileStream(saveFileWindow.FileName, FileMode.Create);
                        JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                        jpgEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        jpgEncoder.Save(stream);
                        break;
                    case 1:
                        stream = new FileStream(saveFileWindow.FileName, FileMode.Create);
                        BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                        bmpEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        bmpEncoder.Save(stream);
                        break;
                    case 2:
                        stream = new FileStream(saveFileWindow.FileName, FileMode.Create);
                        GifBitmapEncoder gifEncoder = new GifBitmapEncoder();
                        gifEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        gifEncoder.Save(stream);
                        break;
                    case 3:
                        stream = new FileStream(saveFileWindow.FileName, FileMode.Create);
                        PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                        pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        pngEncoder.Save(stream);
                        break;
                    case 4:
                        stream = new FileStream(saveFileWindow.FileName, FileMode.Create);
                        TiffBitmapEncoder tiffEncoder = new TiffBitmapEncoder();
                        tiffEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        tiffEncoder.Save(stream);
                        break;
                }
            }
            catch
            {
                // Any failure while opening or encoding is reported as a file access failure; a
                // stream that was already opened is disposed so the file handle is released.
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                    System.GC.Collect();
                }

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CMN_Error);
                return false;

            }

            // A non-null stream here means one case ran and its encoder finished. Undo history is
            // cleared after the save, and the saved path is recorded as the last opened location
            // for this widget's key.
            if (stream != null)
            {
                undoImage.UndoListClear();
                RegistryManager.SetLastOpenedFolder(this._lastOpenPathRegistryKey, new[] { saveFileWindow.FileName });

                stream.Close();
                stream.Dispose();
                stream = null;
                System.GC.Collect();

                // The save notice is queued on the Dispatcher at Normal priority, so it appears
                // after the current handler finishes, and only when bIsPrintSaveMsg is true.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                                    new Action(
                                                                        delegate()
                                                                        {
                                                                            if (bIsPrintSaveMsg)
                                                                                showThumbnailprocessing(Res.CMN_Save);
                                                                        }));

                return true;
            }

            return false;
        }
        #endregion

        #region FileJob_JobEnd : 파일업로드 완료시 콜백 함수
        /// <summary>
        /// 파일업로드 완료시 콜백 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            //작업 상태가 완료(Completed)일 때 처리. PCU-4387, PCU-4334
            if (e.JobInfo.State == JobState.Completed)
            {
                // Only jobs in the Completed state are handled. NoError and ExceptionRaised both
                // go on to add the item, and any other error leaves _uploadItems untouched.
                if (e.JobInfo.Error == JobError.NoError || e.JobInfo.Error == JobError.ExceptionRaised)
                {
                    // The count check skips the lookup when no uploads are pending for this
                    // viewer.
                    if (_uploadItems.Count > 0)
                    {
                        AddUploadCompleteItem(sender as IFileJob_);
                    }
                }
            }
        }
        #endregion

        #region AddUploadCompleteItem(업로드 완료 아이템 추가)
        /// <summary>
        /// 파일업로드가 완료된 경우 해당 이미지를 앨범에 추가시킴.
        /// </summary>
        /// <param name="fileJob"></param>
        private void AddUploadCompleteItem(IFileJob_ fileJob)
        {
            string filePath = string.Empty;
            foreach (var item in _uploadItems)
            {
                // Entries are matched to the finished job by reference equality of FileJob.
                if (item.FileJob == fileJob)
                {
                    filePath = item.FullPath;
                    // The entry is removed while the list is being enumerated, but the method
                    // always returns or breaks right afterwards, so the enumeration never advances
                    // past the removal.
                    _uploadItems.Remove(item);

                    EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);

                    // A non-photo upload is dropped from the pending list without being added.
                    // This early return also skips the empty-list check below, so
                    // OnClosedAddDialog is not reached on this path.
                    if (!FileFormat.Instance.IsSubMediaType(mediaType, EMediaType.IMAGE_PHOTO))
                    {
                        return;
                    }
                    AddMediaFileToAlbum(filePath, false, EMediaType.IMAGE_PHOTO, -1);

                    if (_uploadItems.Count == 0)
                    {
                        // When the last pending upload has been handled, the add dialog's close
                        // handler is called with null sender and args.
                        OnClosedAddDialog(null, null);
                    }

                    break;
                }
            }
        }
        #endregion

        #region GetDeviceFromFile : ROOT 파일명 기준으로 Device를 찾아줌
        /// <summary>
        /// ROOT 파일명 기준으로 Device를 찾아줌
        /// 파일이 디바이스에 속해 있는지 확인하고, 속해져 있다면 해당 디바이스를 반환합니다.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private IDevice GetDeviceFromFile(string filePath)
        {
            // The device service is resolved on every call; a null service, an empty device list
            // or no match all lead to the null return at the end.
            IDeviceManagement _service = ServiceManager.Resolve<IDeviceManagement>();
            if (_service != null)
            {
                if (_service.DeviceList.Count > 0)
                {
                    foreach (IDevice device in _service.DeviceList)
                    {
                        if (device.DeviceConnectionList.Count > 0)
                        {
                            // Only the first connection of each device is used to build the
                            // registry subkey under DeviceDB.
                            string subKey = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);
                            string strEntireDriver = RegistryManager.GetData(subKey, "ENTIREDRIVE");
                            // ENTIREDRIVE is read as a string of single characters, and a device
                            // matches when any of them equals the file path's first character. For
                            // example, "EF" matches "F:\pics\a.jpg". The comparison is
                            // case-sensitive, and the first matching device in DeviceList order is
                            // returned.
                            for (int j = 0; j < strEntireDriver.Length; j++)
                            {
                                if (strEntireDriver.Substring(j, 1).Equals(filePath.Substring(0, 1)))
                                {
                                    return device;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region GetAllFileInDirectory : 디렉토리 리스트에서 파일만 가져온다.
        /// <summary>
        /// 디렉토리 리스트에서 파일만 가져온다.
        /// 하위 폴더까지 검색한 뒤, 전체 파일 목록을 배열로 반환힙니다.
        /// </summary>
        /// <param name="strArrPaths"></param>
        /// <returns></returns>
        private string[] GetAllFileInDirectory(string[] strArrPaths)
        {
            string[] strArrResult;

            try
            {
                // Two passes are made: the first counts files to size the result array, the second
                // fills it. Every directory is therefore searched recursively twice, and paths
                // that are neither a file nor a directory are left out. Example: ["a.jpg", "dir"]
                // with three files under dir gives a count of 4, then a.jpg followed by dir's
                // three files.
                int ifileCount = 0;
                foreach (string strPath in strArrPaths)
                {
                    if (File.Exists(strPath))
                    {
                        ifileCount++;
                    }
                    else if (Directory.Exists(strPath))     // 디렉토리 하위의 모든 파일을 추가 한다.
                    {
                        String[] strInDirectorys = Directory.GetFiles(strPath, "*", SearchOption.AllDirectories);
                        ifileCount = ifileCount + strInDirectorys.Length;
                    }
                }

                string[] strArrAllpath = new string[ifileCount];
                ifileCount = 0;
                foreach (string strPath in strArrPaths)
                {
                    if (File.Exists(strPath))
                    {
                        strArrAllpath[ifileCount] = strPath;
                        ifileCount++;
                    }
                    else if (Directory.Exists(strPath))
                    {
                        String[] strInDirectorys = Directory.GetFiles(strPath, "*", SearchOption.AllDirectories);
                        // Each directory's files are copied in at the running offset, so the
                        // result keeps the order of strArrPaths.
                        Array.Copy(strInDirectorys, 0, strArrAllpath, ifileCount, strInDirectorys.Length);
                        ifileCount = ifileCount + strInDirectorys.Length;
                    }
                }
                strArrResult = strArrAllpath;
            }
            catch (Exception ex)
            {
                // Any exception gives an empty array. Only UnauthorizedAccessException shows a
                // message; other failures return empty without telling the user.
                if (ex is UnauthorizedAccessException)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error,
                                                    Res.CMN_MSG_IncludeUnauthFolder, Res.CMN_Error);
                }

                string[] strArr = new string[0];
                strArrResult = strArr;
            }

            return strArrResult;
        }

        #endregion

        #region showThumbnailprocessing : 처리 결과 문구 표시
        private void showThumbnailprocessing(string text)
        {
            // Each call adds a new FadeTextBlock, aligned to the top of the image grid, showing
            // the given text.
            FadeTextBlock fadeText = new FadeTextBlock();
            fadeText.Text = text;
            fadeText.VerticalAlignment = VerticalAlignment.Top;
            this.ui_grdImageView.Children.Add(fadeText);
        } 
        #endregion

        #region Context Menu : Context Menu
        /// <summary>
        /// Every index below is a fixed position in ui_grdImageView.ContextMenu.Items, so
        /// reordering the menu in markup changes which entry each line affects. Each cast to
        /// MenuItem or CheckBox throws if that position holds another kind of element.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[0]).IsEnabled = true;
            ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[2]).IsEnabled = true;

            // Item 2 is enabled first and then disabled if the opened path cannot be turned into a
            // FileInfo; this is the same Uri and FileInfo parse that MenuItem_Click_OpenOrigFolder
            // uses.
            try
            {
                Uri uriOpenedFilePath = new Uri(_strOpenedFilePath, UriKind.RelativeOrAbsolute);
                FileInfo fileInfo = new FileInfo(uriOpenedFilePath.LocalPath);
            }
            catch
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[2]).IsEnabled = false;
            }

            // Items 4, 8, 9 and 10 need at least one thumbnail in the list.
            if (this.ui_lsvImageThumbnail.Items.Count == 0)
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[4]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[8]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[9]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[10]).IsEnabled = false;
            }
            else
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[4]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[8]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[9]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[10]).IsEnabled = true;
            }

            // Item 6 needs at least one selected thumbnail.
            if (this.ui_lsvImageThumbnail.SelectedItems.Count == 0)
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[6]).IsEnabled = false;
            }
            else
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[6]).IsEnabled = true;
            }

            // Items 11 to 16, 18, 21 and 23 need an image in the main view.
            if (this.ui_imgMainView.Source == null)
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[11]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[12]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[13]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[14]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[15]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[16]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[18]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[23]).IsEnabled = false;
            }
            else
            {
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[11]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[12]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[13]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[14]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[15]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[16]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[18]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).IsEnabled = true;
                ((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[23]).IsEnabled = true;
            }

            // The three sub-checkboxes under item 20 act like radio buttons for Original, Full and
            // FixWidth; any other stored view type leaves all three unchecked.
            RegistryManager.ImageViewerViewType ScaleOption = RegistryManager.GetImageViewType(this._lastOpenPathRegistryKey);
            if (ScaleOption == RegistryManager.ImageViewerViewType.Original)
            {
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[0]).IsChecked = true;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[1]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[2]).IsChecked = false;
            }
            else if (ScaleOption == RegistryManager.ImageViewerViewType.Full)
            {
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[0]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[1]).IsChecked = true;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[2]).IsChecked = false;
            }
            else if (ScaleOption == RegistryManager.ImageViewerViewType.FixWidth)
            {
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[0]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[1]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[2]).IsChecked = true;
            }
            else
            {
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[0]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[1]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[20]).Items[2]).IsChecked = false;
            }

            string ImagePath = string.Empty;
            RegistryManager.SettingImageFillType imageFillType = default(RegistryManager.SettingImageFillType);
            bool bres = false;
            bres = RegistryManager.GetSelectedBackImagePath(out ImagePath, out imageFillType);
            // The background-image checks under item 21 reflect the stored setting only when the
            // stored image path equals the opened file path, compared case-insensitively through
            // ToUpper; otherwise all four are cleared.
            if (bres == false || string.IsNullOrEmpty(ImagePath) || !(string.Equals(ImagePath.ToUpper(), this._strOpenedFilePath.ToUpper())))
            {
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[0]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[1]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[2]).IsChecked = false;
                ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[3]).IsChecked = false;
            }
            else
            {
                // Center, Fill, Adjust and Stretch map to sub-items 0 to 3; a fill type outside
                // these four leaves the checkboxes as they were from the last opening.
                if (imageFillType == RegistryManager.SettingImageFillType.Center)
                {
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[0]).IsChecked = true;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[1]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[2]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[3]).IsChecked = false;
                }
                else if (imageFillType == RegistryManager.SettingImageFillType.Fill)
                {
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[0]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[1]).IsChecked = true;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[2]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[3]).IsChecked = false;
                }
                else if (imageFillType == RegistryManager.SettingImageFillType.Adjust)
                {
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[0]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[1]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[2]).IsChecked = true;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[3]).IsChecked = false;
                }
                else if (imageFillType == RegistryManager.SettingImageFillType.Stretch)
                {
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[0]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[1]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[2]).IsChecked = false;
                    ((CheckBox)((MenuItem)((ContextMenu)this.ui_grdImageView.ContextMenu).Items[21]).Items[3]).IsChecked = true;
                }
            }

            // Setting Width to NaN returns it to Auto, so the menu sizes itself to its content.
            this.ui_grdImageView.ContextMenu.Width = double.NaN;
        }

        private void MenuItem_Click_OpenOrigFolder(object sender, RoutedEventArgs e)
        {
            // The action needs an image in the main view. The file's folder is opened by sending
            // IMC_Event_MoveToFolder to the MyComputer destination, and a missing file shows an
            // error instead.
            if (this.ui_imgMainView.Source == null)
            {
                return;
            }

            // Unlike ContextMenu_Opened, this parse is not wrapped in try, so a path that cannot
            // become a FileInfo throws out of the click handler.
            Uri uriOpenedFilePath = new Uri(_strOpenedFilePath, UriKind.RelativeOrAbsolute);
            FileInfo fileInfo = new FileInfo(uriOpenedFilePath.LocalPath);

            if (!fileInfo.Exists)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotFineFile, Res.CMN_Error);
                return;
            }

            MyComputerEventArgs args = new MyComputerEventArgs();
            args.EventName = WidgetEventName.IMC_Event_MoveToFolder;
            args.Destination = WidgetEventDestination.MyComputer;
            args.InitPath = fileInfo.DirectoryName;
            WidgetEventAgent.CallEvent(this, args);
        }

        private void MenuItem_Click_SelectAll(object sender, RoutedEventArgs e)
        {
            if (this.ui_lsvImageThumbnail.Items.Count == 0)
            {
                return;
            }
            // The selection handler is detached around SelectAll, so
            // ui_lsvImageThumbnail_SelectionChanged does not run for the bulk selection, and is
            // attached again afterwards.
            this.ui_lsvImageThumbnail.SelectionChanged -= new SelectionChangedEventHandler(ui_lsvImageThumbnail_SelectionChanged);
            this.ui_lsvImageThumbnail.SelectAll();
            this.ui_lsvImageThumbnail.SelectionChanged += new SelectionChangedEventHandler(ui_lsvImageThumbnail_SelectionChanged);
        }

        private void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            // Each menu handler from here on forwards to the matching toolbar handler with the
            // menu's sender and null event args, so those handlers must not read their
            // RoutedEventArgs.
            this.ui_btnSubfromAlbum_Click(sender, null);
        }

        private void MenuItem_Click_PrevItem(object sender, RoutedEventArgs e)
        {
            this.ui_btnImageThumbnailPrev_Click(sender, null);
        }

        private void MenuItem_Click_NextItem(object sender, RoutedEventArgs e)
        {
            this.ui_btnImageThumbnailNext_Click(sender, null);
        }

        private void MenuItem_Click_PlaySlideShow(object sender, RoutedEventArgs e)
        {
            // The slide show starts through the same Show_Click path as its toolbar button.
            this.Show_Click(sender, null);
        }

        private void MenuItem_Click_RotateCW(object sender, RoutedEventArgs e)
        {
            // CW maps to RotationRight_Click and CCW to RotationLeft_Click.
            this.RotationRight_Click(sender, null);
        }

        private void MenuItem_Click_RotateCCW(object sender, RoutedEventArgs e)
        {
            this.RotationLeft_Click(sender, null);
        }

        private void MenuItem_Click_ZoomIN(object sender, RoutedEventArgs e)
        {
            this.BtnZoomIn_Click(sender, null);
        }

        private void MenuItem_Click_ZoomOut(object sender, RoutedEventArgs e)
        {
            this.BtnZoomOut_Click(sender, null);
        }

        private void MenuItem_Click_AutoLevel(object sender, RoutedEventArgs e)
        {
            // Auto level reuses Level_Click unchanged.
            this.Level_Click(sender, null);
        }


        private void MenuItem_Click_Revert(object sender, RoutedEventArgs e)
        {
            // Revert reuses Revert_Click; the handler is called with the menu item as sender
            // instead of its own button.
            this.Revert_Click(sender, null);
        }

        private void MenuItem_Click_Print(object sender, RoutedEventArgs e)
        {
            // Printing uses the same handler as the print button.
            this.ui_btnPrintImage_Click(sender, null);
        }
        #endregion

        #endregion
    }
}
