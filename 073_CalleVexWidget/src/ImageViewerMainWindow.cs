/*
 * Handles items dropped onto the image viewer, and loads or clears the image it shows. A drop can
 * be a shell file list, "PhotoManager" rows or a "ListFormat" selection. Each becomes a path
 * array, goes through GetAllFileInDirectory and is checked for photo types. If any photo remains,
 * an add-file dialog opens, and when it closes a deferred callback shows the first photo found (or
 * blanks the view) and marks the paths in the file list. LoadImageToMainView and BlankMainView
 * share the opened-file streams, the file watcher, the undo list and the main and navigator image
 * controls. Both release the previous streams and watcher and offer to save pending edits before
 * changing what is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

using CalleVex.Media;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Media.MetaData;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Widget.ImageViewer;
using System.Windows.Threading;

using CalleVex.Common.Resources;

namespace CalleVex.Widget
{
    /// <summary>
    /// The Main WIndow with controls that make up the widget.
    /// The part of the widget that does not include the context menu and the window title.
    /// </summary>
    public partial class ImageViewerMainWindow : UserControl
    {
        /// <summary>
        /// Tries the shell file-drop format, then "PhotoManager", then "ListFormat", and each
        /// matching branch returns. A drop from "MusicPlayer", "VideoPlayer" or "VideoViewArea"
        /// only shows the not-supported message. Any exception, including a bad cast of the dragged
        /// data, is swallowed by the catch, which still marks the drop handled as a copy.
        /// </summary>
        private void ui_grdMainView_Drop(object sender, DragEventArgs e)
        {
            try
            {

                if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                {
                    string[] strDrop = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop, true);

                    if (strDrop != null)
                    {
                        SubFrameCloseEventHandler del = null;

                        // Everything below uses the returned array, so the photo count, the dialog
                        // and SetCheckToFileList all work on the expanded list rather than on the
                        // raw drop.
                        strDrop = GetAllFileInDirectory(strDrop); // Set directory
                        int notSuported = 0;
                        string strLastAddFile = string.Empty;
                        // notSuported counts paths whose media type is not under Photo, and
                        // strLastAddFile keeps the first photo path met, not the last. Example:
                        // [a.txt, b.jpg, c.png] gives notSuported = 1 and strLastAddFile = b.jpg,
                        // and 3 > 1 opens the dialog.
                        foreach (string strTmp in strDrop)
                        {
                            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(strTmp);
                            if (!FileFormat.Instance.IsSubMediaType(mediaType, EMediaType.Photo))
                            {
                                notSuported++;
                            }
                            else if (strLastAddFile == string.Empty)
                            {
                                strLastAddFile = strTmp;
                            }
                        }
                        // The dialog opens only when at least one photo is present. An
                        // all-unsupported list, or an empty one (0 > 0 is false), shows the
                        // not-supported message instead.
                        if (strDrop.Length > notSuported)
                        {
                            // _addWnd holds the dialog so the close handler below can tell whether
                            // it is still set when the frame closes.
                            _addWnd = new AddFileWindow(strDrop, false, EMediaType.Photo, -1);
                            _addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;
                            SubFrame subFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
                            _addWnd.SubFrameInstance = subFrame;
                            // Handlers on Closed run in subscription order, so OnClosedAddDialog
                            // runs before the anonymous handler below.
                            subFrame.Closed += OnClosedAddDialog;


                            // The closure captures strLastAddFile and strDrop. At ContextIdle
                            // priority the view update runs after the close and any pending
                            // higher-priority dispatcher work. _addWnd is cleared whether or not
                            // the update was queued.
                            subFrame.Closed += del = new SubFrameCloseEventHandler(delegate(object _sender, SubFrameCloseEventArgs _e)
                            {
                                if (_addWnd != null)
                                {
                                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (System.Action)delegate()
                                    {
                                        if (strLastAddFile == string.Empty)
                                        {
                                            BlankMainView();
                                        }
                                        else
                                        {
                                            LoadImageToMainView(strLastAddFile);
                                        }

                                        SetCheckToFileList(strDrop);
                                    });
                                }

                                _addWnd = null;
                            });

                            WidgetEventAgent.PopupSubFrame(this,
                                subFrame,
                                true);
                        }
                        else
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Error);

                        // Effects and Handled are set after either the dialog or the error
                        // message, but only when GetData returned a non-null array.
                        e.Effects = System.Windows.DragDropEffects.Copy;
                        e.Handled = true;
                    }

                    return;
                }


                // The payload must be a DraggedData whose Data is an IList of DataRow. Each row's
                // "FilePath" column becomes a path, and a non-DataRow item throws into the outer
                // catch.
                if (e.Data.GetDataPresent("PhotoManager"))
                {
                    SubFrameCloseEventHandler del = null;
                    IList arrData = ((DraggedData)e.Data.GetData("PhotoManager", true)).Data as IList;
                    // A payload that is not an IList ends the drop as handled, with no message.
                    if (arrData == null)
                    {
                        e.Handled = true;
                        return;
                    }

                    string[] dataStrPath = new string[arrData.Count];
                    int idx = 0;
                    foreach (object obj in arrData)
                    {
                        dataStrPath[idx] = ((DataRow)obj)["FilePath"].ToString();
                        idx++;
                    }
                    dataStrPath = GetAllFileInDirectory(dataStrPath); // Set directory
                    int notSuported = 0;
                    string strLastAddFile = string.Empty;
                    foreach (string strTmp in dataStrPath)
                    {
                        EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(strTmp);
                        if (!FileFormat.Instance.IsSubMediaType(mediaType, EMediaType.Photo))
                        {
                            notSuported++;
                        }
                        else if (strLastAddFile == string.Empty)
                        {
                            strLastAddFile = strTmp;
                        }
                    }
                    // Same rule as the file-drop branch: the dialog opens only if a photo remains
                    // after expansion, otherwise the not-supported message shows.
                    if (dataStrPath.Length > notSuported)
                    {
                        _addWnd = new AddFileWindow(dataStrPath, false, EMediaType.Photo, -1);
                        _addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;
                        SubFrame subFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
                        _addWnd.SubFrameInstance = subFrame;
                        subFrame.Closed += OnClosedAddDialog;

                        subFrame.Closed += del = new SubFrameCloseEventHandler(delegate(object _sender, SubFrameCloseEventArgs _e)
                        {
                            if (_addWnd != null)
                            {
                                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (System.Action)delegate()
                                {
                                    if (strLastAddFile == string.Empty)
                                    {
                                        BlankMainView();
                                    }
                                    else
                                    {
                                        LoadImageToMainView(strLastAddFile);
                                    }

                                    SetCheckToFileList(dataStrPath);
                                });
                            }

                            _addWnd = null;
                        });

                        WidgetEventAgent.PopupSubFrame(this,
                            subFrame,
                            true);
                    }
                    else
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Error);

                    e.Effects = System.Windows.DragDropEffects.Copy;
                    e.Handled = true;

                    return;
                }

                // Drops whose sender is this view's own ui_grdImageView are skipped, so dragging
                // inside the image area adds nothing.
                if (e.Data.GetDataPresent("ListFormat")
                    && (e.Data.GetData("ListFormat", true) as DraggedData).SenderElement as Grid != this.ui_grdImageView)
                {
                    SubFrameCloseEventHandler del = null;


                    // Normalizes Data into an ObservableCollection<object>. An existing collection
                    // is used as is, and a List<IFileSystemObject_> is copied item by item. Any
                    // other type that is not a single IFileSystemObject_ ends the drop as handled.
                    ObservableCollection<object> arrData = (e.Data.GetData("ListFormat", true) as DraggedData).Data as ObservableCollection<object>;
                    if (arrData == null && !((e.Data.GetData("ListFormat", true) as DraggedData).Data is IFileSystemObject_))
                    {
                        if ((e.Data.GetData("ListFormat", true) as DraggedData).Data is List<IFileSystemObject_>)
                        {
                            List<IFileSystemObject_> list = (e.Data.GetData("ListFormat", true) as DraggedData).Data as List<IFileSystemObject_>;
                            arrData = new ObservableCollection<object>();
                            foreach (IFileSystemObject_ fileobj in list)
                            {
                                arrData.Add(fileobj);
                            }
                        }
                        else
                        {
                            e.Handled = true;
                            return;
                        }
                    }

                    // A single IFileSystemObject_ is wrapped in a one-item collection so the rest
                    // of the branch deals only with collections.
                    if ((e.Data.GetData("ListFormat", true) as DraggedData).Data is IFileSystemObject_)
                    {
                        arrData = new ObservableCollection<object>();
                        arrData.Add((e.Data.GetData("ListFormat", true) as DraggedData).Data as IFileSystemObject_);
                    }

                    // The first item is passed as a DeviceFile_, which is null when it is another
                    // type. A null result ends the drop quietly. An empty collection makes
                    // arrData[0] throw, which the outer catch absorbs.
                    string[] dataStrPath = CheckDeviceFiles(arrData, arrData[0] as DeviceFile_);
                    if (dataStrPath == null)
                    {
                        e.Handled = true;
                        return;
                    }

                    dataStrPath = GetAllFileInDirectory(dataStrPath); // Set directory
                    int notSuported = 0;
                    string strLastAddFile = string.Empty;
                    foreach (string strTmp in dataStrPath)
                    {
                        EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(strTmp);
                        if (!FileFormat.Instance.IsSubMediaType(mediaType, EMediaType.Photo))
                        {
                            notSuported++;
                        }
                        else if (strLastAddFile == string.Empty)
                        {
                            strLastAddFile = strTmp;
                        }
                    }
                    if (dataStrPath.Length > notSuported)
                    {
                        _addWnd = new AddFileWindow(dataStrPath, false, EMediaType.Photo, -1);
                        _addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;
                        SubFrame subFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
                        _addWnd.SubFrameInstance = subFrame;
                        subFrame.Closed += OnClosedAddDialog;

                        subFrame.Closed += del = new SubFrameCloseEventHandler(delegate(object _sender, SubFrameCloseEventArgs _e)
                        {
                            if (_addWnd != null)
                            {
                                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (System.Action)delegate()
                                {
                                    if (strLastAddFile == string.Empty)
                                    {
                                        BlankMainView();
                                    }
                                    else
                                    {
                                        LoadImageToMainView(strLastAddFile);
                                    }

                                    SetCheckToFileList(dataStrPath);
                                });
                            }

                            _addWnd = null;
                        });

                        WidgetEventAgent.PopupSubFrame(this,
                            subFrame,
                            true);
                    }
                    else if (dataStrPath.Length > 0)
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Error);

                    e.Effects = System.Windows.DragDropEffects.Copy;
                    e.Handled = true;

                    return;
                }

                // These sources get only the message; Effects and Handled are left unchanged.
                if (e.Data.GetDataPresent("MusicPlayer")
                    || e.Data.GetDataPresent("VideoPlayer")
                    || e.Data.GetDataPresent("VideoViewArea"))
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Error);
            }
            catch
            {
                // Any failure while reading or processing the drop still reports a handled copy,
                // so no error reaches the drag source.
                e.Effects = System.Windows.DragDropEffects.Copy;
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Clears the main view and returns true, or false if any step throws. The watcher is
        /// disposed first so no file event fires during the reset. Then the streams are closed,
        /// pending edits are offered for saving, and the image, navigator, path text, thumbnail
        /// selection and border visibility are reset.
        /// </summary>
        [STAThread]
        private bool BlankMainView()
        {
            if (_loadedFileWatcher != null)
            {
                _loadedFileWatcher.Dispose();
                _loadedFileWatcher = null;
            }

            try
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

                GC.Collect();

                // The undo list is cleared before asking, so the edit history is dropped whether
                // the user answers Yes or No; Yes saves the current view through
                // SaveMainviewToImageFile.
                if (undoImage.CanUndo())
                {
                    undoImage.UndoListClear();

                    if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETQustion, Res.CTM_ConfirmApplyChange, Res.CMN_Question, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                    {
                        SaveMainviewToImageFile(false, true);
                    }
                }

                // Width and Height are set to 0, not NaN, so the empty image takes no layout space
                // until LoadImageToMainView sets NaN again.
                ui_imgMainView.Source = null;
                ui_imgMainView.DataContext = null;
                ui_imgMainView.Width = 0;
                ui_imgMainView.Height = 0;
                ui_imgMainView.Margin = new Thickness(0);

                ui_imgCurrViewNavigator.Source = null;
                ui_imgCurrViewNavigator.Width = 0;
                ui_imgCurrViewNavigator.Height = 0;
                ui_imgCurrViewNavigator.Margin = new Thickness(0);
                _imageMovingPoint = new System.Windows.Point(0, 0);

                // A bare "|" subtitle matches the "|  name" form that LoadImageToMainView sets.
                this._parent.MainSubFrame.SubTitle = "|";
                this._strOpenedFilePath = string.Empty;
                this.ui_tbOpenedFilePath.Text = this._strOpenedFilePath;

                this.ui_lsvImageThumbnail.SelectedIndex = -1;

                ImagePlayer_default.Visibility = Visibility.Visible;

                // The two borders are looked up by name in the parent sub-frame once and cached;
                // only the separator is null-checked before both are used.
                if (_ui_bdrSeparator == null)
                {
                    _ui_bdrSeparator = this._parent.MainSubFrame.FindName("ui_bdrSeparator") as Border;
                    _ui_bdrWidget = this._parent.MainSubFrame.FindName("ui_bdrWidget") as Border;
                }
                if (_ui_bdrSeparator != null)
                {
                    _ui_bdrSeparator.Visibility = Visibility.Hidden;
                    _ui_bdrWidget.Visibility = Visibility.Hidden;
                }
                GC.Collect();
                return true;
            }
            catch
            {
                GC.Collect();
                return false;
            }
        }

        /// <summary>
        /// Shows photoPath in the main view and navigator and returns true. It returns false if the
        /// file is missing or any step throws, and a throw also shows an error message. Old streams
        /// and the watcher are released, and pending edits offered for saving, before the new file
        /// is checked.
        /// </summary>
        [STAThread]
        private bool LoadImageToMainView(string photoPath)
        {
            if (_loadedFileWatcher != null)
            {
                _loadedFileWatcher.Dispose();
                _loadedFileWatcher = null;
            }

            GC.Collect();
            try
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

                GC.Collect();

                if (undoImage.CanUndo())
                {
                    undoImage.UndoListClear();

                    if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETQustion, Res.CTM_ConfirmApplyChange, Res.CMN_Question, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                    {
                        SaveMainviewToImageFile(false, true);
                    }
                }

                // A missing file returns false with no message, after the undo prompt, and the
                // previous image stays on screen.
                FileInfo fileInfo = new FileInfo(photoPath);
                if (!fileInfo.Exists)
                    return false;

                // Detached so the programmatic thumbnail selection and sizing below do not raise
                // these handlers. They are reattached at the end of both the success and the
                // failure path.
                this.ui_lsvImageThumbnail.SelectionChanged -= ui_lsvImageThumbnail_SelectionChanged;
                this.ui_imgMainView.LayoutUpdated -= ui_imgMainView_LayoutUpdated;
                // The thumbnail list is synced only when nothing is selected. Items are matched by
                // exact FilePath string, and every item must be a CustomDataRow or the foreach
                // cast throws.
                if (this.ui_lsvImageThumbnail.SelectedIndex == -1)
                {
                    foreach (CustomDataRow obj in this.ui_lsvImageThumbnail.Items)
                    {
                        if (obj.FilePath == photoPath)
                        {
                            this.ui_lsvImageThumbnail.ScrollIntoView(obj);
                            this.ui_lsvImageThumbnail.SelectedItem = obj;
                            break;
                        }
                    }
                }

                // WBMP files are decoded through WBMPBitmap; every other format is decoded by WPF
                // from a file stream.
                bool isWBMP = WBMPBitmap.IsWBMP(photoPath);
                if (isWBMP)
                {
                    ImageSource source;
                    source = WBMPBitmap.Load(photoPath).Convert();
                    ui_imgMainView.Source = source;
                    ui_imgMainView.DataContext = source;
                }
                else
                {
                    // FileShare.ReadWrite lets other processes keep the file open. OnLoad caching
                    // decodes everything during EndInit, which is why the stream can be closed
                    // right after, and Freeze makes the bitmap immutable.
                    _fsOpenedFile = new FileStream(photoPath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite);
                    BitmapImage source = new BitmapImage();
                    // Throwing here sends a decode failure to the catch as an ArgumentException,
                    // which gets the file-access message rather than the not-supported one.
                    source.DecodeFailed += delegate(object e, ExceptionEventArgs arg)
                    {
                        throw new ArgumentException("Unsupported File");
                    };
                    source.BeginInit();
                    source.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    source.CacheOption = BitmapCacheOption.OnLoad;
                    source.StreamSource = _fsOpenedFile;
                    source.EndInit();
                    if (source.CanFreeze)
                        source.Freeze();
                    _fsOpenedFile.Close();
                    _fsOpenedFile.Dispose();
                    ui_imgMainView.Source = source;
                    ui_imgMainView.DataContext = source;
                }

                // NaN returns both sizes to auto before the view-type rule below sets them.
                ui_imgMainView.Width = Double.NaN;
                ui_imgMainView.Height = Double.NaN;
                // Original shows the image at its pixel size. BestFit scales the longer side to
                // the grid and then clamps both sides. Any other type keeps the pixel size when
                // the image is smaller than the grid in both directions, and otherwise fits like
                // BestFit.
                if (RegistryManager.GetImageViewType(this._lastOpenPathRegistryKey) == RegistryManager.ImageViewerViewType.View_Original)
                {
                    ui_imgMainView.Stretch = Stretch.Fill;
                    ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth;
                    ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight;
                }
                else if (RegistryManager.GetImageViewType(this._lastOpenPathRegistryKey) == RegistryManager.ImageViewerViewType.View_BestFit)
                {
                    // Example in an 800x600 grid: a 1000x900 image is wider than tall, so Height =
                    // 900 * (800 / 1000) = 720 and Width = 800. The clamp below then gives Width =
                    // 800 * (600 / 720) ≈ 666.7 and Height = 600.
                    if (((BitmapSource)ui_imgMainView.Source).PixelWidth > ((BitmapSource)ui_imgMainView.Source).PixelHeight)
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight * (ui_grdImageView.ActualWidth / ((BitmapSource)ui_imgMainView.Source).PixelWidth);
                        ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                    }
                    else
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth * (ui_grdImageView.ActualHeight / ((BitmapSource)ui_imgMainView.Source).PixelHeight);
                        ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                    }

                    // The clamps keep the aspect ratio while bringing an over-size side back
                    // inside the grid. Only one of them can apply after the first scaling step.
                    if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                    {
                        ui_imgMainView.Height *= ui_grdImageView.ActualWidth / ui_imgMainView.Width;
                        ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                    }
                    if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                    {
                        ui_imgMainView.Width *= ui_grdImageView.ActualHeight / ui_imgMainView.Height;
                        ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                    }

                }
                else
                {
                    // Example: a 300x200 image in an 800x600 grid is smaller in both directions,
                    // so it keeps 300x200.
                    if (((BitmapSource)ui_imgMainView.Source).PixelHeight < ui_grdImageView.ActualHeight && ((BitmapSource)ui_imgMainView.Source).PixelWidth < ui_grdImageView.ActualWidth)
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth;
                        ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight;
                    }
                    else if (((BitmapSource)ui_imgMainView.Source).PixelWidth > ((BitmapSource)ui_imgMainView.Source).PixelHeight)
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight * (ui_grdImageView.ActualWidth / ((BitmapSource)ui_imgMainView.Source).PixelWidth);
                        ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                    }
                    else
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth * (ui_grdImageView.ActualHeight / ((BitmapSource)ui_imgMainView.Source).PixelHeight);
                        ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                    }

                    if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                    {
                        ui_imgMainView.Height *= ui_grdImageView.ActualWidth / ui_imgMainView.Width;
                        ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                    }
                    if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                    {
                        ui_imgMainView.Width *= ui_grdImageView.ActualHeight / ui_imgMainView.Height;
                        ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                    }
                }

                // Equal margins on opposite sides center the image. For the 666.7x600 example the
                // left and right margins are (800 - 666.7) / 2 ≈ 66.7 and the top and bottom are
                // 0. In Original mode a larger image gets negative margins.
                ui_imgMainView.Margin = new Thickness(0);
                ui_imgMainView.Margin = new Thickness(
                    (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                    (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                    (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                    (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);

                // The navigator gets a small copy. For ordinary files DecodePixelWidth = 100
                // decodes at 100 pixels wide with the height following the aspect ratio. The WBMP
                // file is read from disk a second time for this.
                if (isWBMP)
                {
                    BitmapSource bitmapConvert;
                    bitmapConvert = WBMPBitmap.Load(photoPath).Convert();
                    BitmapImage convert = bitmapConvert.Convert(100, BitmapCreateOptions.IgnoreColorProfile, BitmapCacheOption.OnLoad);
                    ui_imgCurrViewNavigator.Source = convert;
                }
                else
                {
                    _fsOpenedFileSmall = new FileStream(photoPath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite);
                    BitmapImage convert = new BitmapImage();
                    convert.BeginInit();
                    convert.DecodePixelWidth = 100;
                    convert.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    convert.CacheOption = BitmapCacheOption.OnLoad;
                    convert.StreamSource = _fsOpenedFileSmall;
                    convert.EndInit();
                    if (convert.CanFreeze)
                        convert.Freeze();
                    _fsOpenedFileSmall.Close();
                    _fsOpenedFileSmall.Dispose();
                    ui_imgCurrViewNavigator.Source = convert;
                }

                // Resets the pan offset, so a new image starts unshifted.
                _imageMovingPoint = new System.Windows.Point(0, 0);

                this._parent.MainSubFrame.SubTitle = "|  " + fileInfo.Name;
                this._strOpenedFilePath = photoPath;
                this.ui_tbOpenedFilePath.Text = this._strOpenedFilePath;

                this._bIsShowNavi = true;

                ImagePlayer_default.Visibility = Visibility.Collapsed;
                // Hide grid start
                this.ui_grdStartGuide.Visibility = Visibility.Hidden;

                // Watch opened file
                if (this._loadedFileWatcher != null)
                {
                    this._loadedFileWatcher.EnableRaisingEvents = false;
                    this._loadedFileWatcher.Dispose();
                    this._loadedFileWatcher = null;
                }

                // The watcher watches only this file's name in its directory. Changed and Deleted
                // share a handler, and Renamed blanks the view. Raising is enabled last, after the
                // handlers and layout are set up, so no event arrives mid-load.
                this._loadedFileWatcher = new FileSystemWatcher(new FileInfo(photoPath).DirectoryName, new FileInfo(photoPath).Name);
                this._loadedFileWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                this._loadedFileWatcher.Changed += _loadedFileWatcher_Changed;
                this._loadedFileWatcher.Deleted += _loadedFileWatcher_Changed;
                this._loadedFileWatcher.Renamed += _loadedFileWatcher_Renamed;
                this.ui_imgMainView.LayoutUpdated += this.ui_imgMainView_LayoutUpdated;
                this.ui_lsvImageThumbnail.SelectionChanged += this.ui_lsvImageThumbnail_SelectionChanged;
                // Forces a layout pass now, with the LayoutUpdated handler attached again, so the
                // new size and margins take effect at once.
                this.ui_imgMainView.UpdateLayout();
                this._loadedFileWatcher.EnableRaisingEvents = true;
                return true;
            }
            catch (Exception e)
            {
                // Closes whichever stream is still set. A NotSupportedException, which WPF raises
                // for formats it cannot decode, shows the not-supported message, and any other
                // error shows the file-access message.
                if (this._fsOpenedFile != null)
                {
                    this._fsOpenedFile.Close();
                    this._fsOpenedFile.Dispose();
                    this._fsOpenedFile = null;
                }

                if (this._fsOpenedFileSmall != null)
                {
                    this._fsOpenedFileSmall.Close();
                    this._fsOpenedFileSmall.Dispose();
                    this._fsOpenedFileSmall = null;
                }

                if (e is System.NotSupportedException)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.Error);
                }
                else
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.DotNETError, Res.CMN_FileAuthorizeFail, Res.CMN_Error, MessageBoxOption.Error);
                }

                // The handlers are reattached even after a failure, so thumbnail selection and
                // layout updates keep working. The controls may still hold values set before the
                // throw.
                this.ui_imgMainView.LayoutUpdated += this.ui_imgMainView_LayoutUpdated;
                this.ui_lsvImageThumbnail.SelectionChanged += this.ui_lsvImageThumbnail_SelectionChanged;
                GC.Collect();
                return false;
            }
        }

        /// <summary>
        /// FileSystemWatcher raises events off the UI thread, so the reset is queued to the
        /// dispatcher. BlankMainView then disposes this same watcher.
        /// </summary>
        private void _loadedFileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate()
            {
                BlankMainView();
            });
        }
    }
}
