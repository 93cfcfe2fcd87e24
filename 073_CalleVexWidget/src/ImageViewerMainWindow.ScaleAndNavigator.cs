/*
 * Sizes and centres the main image for three scale modes and stores the chosen mode in the
 * registry, and handles the context-menu commands for view mode, background image, properties,
 * version, help and opening files. It also lets the user drag the floating navigator panel and pan
 * the main image by dragging inside the navigator's thumbnail. ScaleImage resets the shared pan
 * offset _imageMovingPoint whenever it recentres the image. The navigator image handlers then
 * build on that offset: mouse-down sets a base offset and margin, mouse-move applies a scaled drag
 * delta in movingPoint, and mouse-up folds that delta back into _imageMovingPoint.
 */
#region Using Directives
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Threading;
using System.Reflection;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Common;
using CalleVex.Common.Resources;


using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
#endregion Using Directives

namespace CalleVex.Widget
{
    public partial class ImageViewerMainWindow : UserControl
    {
        #region Private Methods
        /// <summary>
        /// Image 보정 Method
        /// </summary>
        /// <param name="scaleType">Scale Type</param>
        private void ScaleImage(RegistryManager.ImageViewerViewType scaleType)
        {
            // The chosen mode is written to the registry before the Source check, so it is stored
            // even when no bitmap is shown. Every branch that resizes sets explicit Width and
            // Height with Stretch.Fill, so the aspect ratio comes from the computed sizes, not
            // from WPF stretching.
            switch (scaleType)
            {
                // Shrink resizes only when the image is currently laid out larger than the view
                // grid in either direction; an image that already fits keeps its size and
                // position.
                case RegistryManager.ImageViewerViewType.Shrink:
                    RegistryManager.SetImageViewType(_lastOpenPathRegistryKey, RegistryManager.ImageViewerViewType.Shrink);

                    if ( ui_imgMainView.Source is BitmapSource)
                    {
                        // This compares ActualHeight/ActualWidth, the size from the last layout
                        // pass, not the Width/Height values assigned below.
                        if ((ui_imgMainView.ActualHeight > ui_grdImageView.ActualHeight || ui_imgMainView.ActualWidth > ui_grdImageView.ActualWidth))
                        {
                            // A landscape image is first scaled to the grid width, and a portrait
                            // or square image to the grid height. The two clamps below then catch
                            // the case where the other side still overflows.
                            if (((BitmapSource)ui_imgMainView.Source).PixelWidth > ((BitmapSource)ui_imgMainView.Source).PixelHeight)
                            {
                                ui_imgMainView.Stretch = Stretch.Fill;
                                // PixelHeight is an int, but ActualWidth is a double, so the ratio
                                // is computed in floating point and keeps its fraction.
                                ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight * (ui_grdImageView.ActualWidth / ((BitmapSource)ui_imgMainView.Source).PixelWidth);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                            }
                            else
                            {
                                ui_imgMainView.Stretch = Stretch.Fill;
                                ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth * (ui_grdImageView.ActualHeight / ((BitmapSource)ui_imgMainView.Source).PixelHeight);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                            }

                            // This second pass keeps the image inside the grid when the first
                            // scaling overshoots. For a 4000x3000 image in an 800x500 grid, the
                            // first scaling gives 800x600; the height clamp below then gives
                            // 666.67x500.
                            if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                            {
                                ui_imgMainView.Height = ui_imgMainView.Height * (ui_grdImageView.ActualWidth / ui_imgMainView.Width);
                                ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                            }
                            if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                            {
                                ui_imgMainView.Width = ui_imgMainView.Width * (ui_grdImageView.ActualHeight / ui_imgMainView.Height);
                                ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                            }
                            // Recentring discards any pan offset from the navigator, so later
                            // drags start from the centre.
                            _imageMovingPoint = new Point(0, 0);
                            // Equal margins on opposite sides centre the image. In the 666.67x500
                            // example, the left and right margins are 66.67 and the top and bottom
                            // margins are 0.
                            ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                                (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                                (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                                (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                        }
                    }                    
                    break;
                // Fit runs the same scaling as Shrink but without the overflow check, so a small
                // image is enlarged to touch the grid edges as well.
                case RegistryManager.ImageViewerViewType.Fit:
                    RegistryManager.SetImageViewType(_lastOpenPathRegistryKey, RegistryManager.ImageViewerViewType.Fit);
                    if (ui_imgMainView.Source is BitmapSource)
                    {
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

                        if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                        {
                            ui_imgMainView.Height = ui_imgMainView.Height * (ui_grdImageView.ActualWidth / ui_imgMainView.Width);
                            ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                        }
                        if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                        {
                            ui_imgMainView.Width = ui_imgMainView.Width * (ui_grdImageView.ActualHeight / ui_imgMainView.Height);
                            ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                        }
                        _imageMovingPoint = new Point(0, 0);
                        ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                            (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                            (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                            (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                    }
                    break;
                // Actual shows the bitmap at one unit per pixel. When the image is larger than the
                // grid, the centring margins go negative: a 1600-wide image in an 800-wide grid
                // gets left and right margins of -400, so only the middle part is visible.
                case RegistryManager.ImageViewerViewType.Actual:
                    RegistryManager.SetImageViewType(_lastOpenPathRegistryKey, RegistryManager.ImageViewerViewType.Actual);
                    if (ui_imgMainView.Source is BitmapSource)
                    {
                        ui_imgMainView.Stretch = Stretch.Fill;
                        ui_imgMainView.Height = ((BitmapSource)ui_imgMainView.Source).PixelHeight;
                        ui_imgMainView.Width = ((BitmapSource)ui_imgMainView.Source).PixelWidth;
                        _imageMovingPoint = new Point(0, 0);
                        ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                            (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                            (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                            (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion Private Methods

        #region Evnet Handler
        #region ContextMenu Event Handler
        /// <summary>
        /// ContextMenu(View Photo)의 CheckBox_Click Event
        /// 창 사이즈에 대한 체크를 한다.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void CheckBox_Click_MenuViewPhoto(object sender, RoutedEventArgs e)
        {
            // The checkboxes in the submenu at context-menu position 20 act like radio buttons.
            // All are cleared, then only the clicked one is checked; items that are not CheckBox
            // are skipped.
            foreach (var item in (((MenuItem)ui_grdImageView.ContextMenu.Items[20]).Items))
            {
                CheckBox cbx = item as CheckBox;
                if (cbx != null)
                {
                    ((CheckBox)item).IsChecked = false;
                    if (e.Source == cbx)
                    {
                        ((CheckBox)item).IsChecked = true;
                    }
                }
            }
            // The clicked checkbox's position in the submenu is cast straight to the view-type
            // enum. The submenu order must therefore match the enum's numeric values, and a
            // non-checkbox item placed before them would shift the mapping.
            RegistryManager.ImageViewerViewType ivType = (RegistryManager.ImageViewerViewType)((MenuItem)ui_grdImageView.ContextMenu.Items[20]).Items.IndexOf(e.Source);
            
            // ScaleOption is set before ScaleImage runs, so it already holds the new mode during
            // scaling.
            ScaleOption = ivType;

            this.ScaleImage(ivType);
        }

        /// <summary>
        /// ContextMenu(Back Image)의 CheckBox_Click Event
        /// Back Image를 선택할 경우, 현재 Image File을 Back Image로 설정할지 결정
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void CheckBox_Click_MenuBackImage(object sender, RoutedEventArgs e)
        {
            // Same exclusive-check pattern as the view menu, here for the submenu at context-menu
            // position 21.
            foreach (var item in (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items))
            {
                CheckBox cbx = item as CheckBox;
                if (cbx != null)
                {
                    ((CheckBox)item).IsChecked = false;
                    if (e.Source == cbx)
                    {
                        ((CheckBox)item).IsChecked = true;
                    }
                }
            }

            string tmpPath = string.Empty;
            int tmpCount = 0;

            // Background images are stored as a count plus one path per index, from 0 to count-1.
            // The loop below searches them for the opened file.
            tmpCount = RegistryManager.GetAppearanceBackImageCount();

            // The use-back-image flag is switched on before the search, so it is set whether the
            // path is found or appended.
            RegistryManager.SetAppearanceUseBackImage(0, true);

            bool bFoundSameImage = false;

            // The stored path list is searched so the same file is not added twice.
            for (int i = 0; i < tmpCount; i++)
            {
                tmpPath = RegistryManager.GetAppearanceBackImagePath(i);
                // Paths are compared after ToUpper, so entries that differ only in letter case are
                // treated as the same file.
                if (string.Equals(tmpPath.ToUpper(), _strOpenedFilePath.ToUpper()))
                {
                    bFoundSameImage = true;
                    // An existing entry is reused by selecting its index instead of adding a copy.
                    RegistryManager.SetAppearanceSelectedBackgroundImageIndex(0, i);
                    // The clicked item's submenu position picks the fill type: 0 gives Tile, 1
                    // Center, 2 Strench and 3 Fill. Any other position leaves the stored fill type
                    // unchanged.
                    if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 0)
                        RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Tile);
                    else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 1)
                        RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Center);
                    else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 2)
                        RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Strench);
                    else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 3)
                        RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Fill);
                    // The change notification is raised once, after the index and fill type are
                    // both written.
                    RegistryManager.CallRegistryChanged();
                    // Stops at the first match, so later duplicates in the list are never
                    // considered.
                    break;
                }
            }

            // No match: the file is appended at index tmpCount, the first free slot. For example,
            // with 3 stored images it becomes index 3 and the count becomes 4.
            if (!bFoundSameImage)
            {
                // The count is raised before the new path is written at the old count's index.
                RegistryManager.SetAppearanceBackImageCount(tmpCount + 1);
                RegistryManager.SetAppearanceBackImagePath(tmpCount, _strOpenedFilePath);
                RegistryManager.SetAppearanceSelectedBackgroundImageIndex(0, tmpCount);
                // Same position-to-fill-type mapping as in the match branch above.
                if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 0)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Tile);
                else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 1)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Center);
                else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 2)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Strench);
                else if (((MenuItem)ui_grdImageView.ContextMenu.Items[21]).Items.IndexOf(e.Source) == 3)
                    RegistryManager.SetAppearanceSelectedBackgroundImageFilltype(0, RegistryManager.SettingImageFillType.Fill);
                RegistryManager.CallRegistryChanged();

            }
        }

        /// <summary>
        /// ContextMenu(Property)의 MenuItem_Click Event
        /// Image Property Option을 설정
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void MenuItem_Click_Property(object sender, RoutedEventArgs e)
        {
            // Without a displayed image there is nothing to describe, so the dialog is skipped.
            if (ui_imgMainView.Source == null)
                return;
            PhotoInfo photoInfo = new PhotoInfo(_strOpenedFilePath);
            // GetPhotoInfo fills the PhotoInfo passed by ref and returns whether it could be read;
            // on false only an error message is shown.
            if (_FileManager.GetPhotoInfo(ref photoInfo))
            {
                PhotoInfoWindow photoInfoWindow = new PhotoInfoWindow();
                // The thumbnail list's selected item must be a CustomDataRow. Its catalogue fields
                // (ID, creator, location, description, date added) are copied over the file-level
                // info before the dialog is shown.
                photoInfo.DBLinkID = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).NID;
                photoInfo.Creator = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).Creator;
                photoInfo.Location = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).Location;
                photoInfo.Description = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).Description;
                photoInfo.DateAdded = ((CustomDataRow)ui_lsvImageThumbnail.SelectedItem).DateAdded;
                photoInfoWindow.PhotoInfoData = photoInfo;
                SubFrame subFrame = new MessageBoxFrame(photoInfoWindow, Res.CMN_Properties);
                subFrame.Closed += (call_sender, call_e) =>
                {
                    if (call_e.DialogResult != true)
                        return;
                };
                // The dialog gets a reference to its hosting frame before the frame is shown.
                photoInfoWindow.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            }
            else
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_Property_ReadFail, MessageBoxOption.OKOnly);
            }
        }

        /// <summary>
        /// menuItem_Videw의 OnPopupCaptionContextMenu Event
        /// View Menu를 설정하는 Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void OnPopupCaptionContextMenu(object sender, RoutedEventArgs e)
        {
            // Opens the title-bar menu directly and marks the event handled so the routed event
            // goes no further.
            _titleContextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// TitleContextMenu(Version)의 menuItem_TitieVersion_Click Event
        /// 버전 정보를 설정하는 Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void menuItem_TitieVersion_Click(object sender, RoutedEventArgs e)
        {
            // The version shown is the one of the assembly that defines this control's runtime
            // type.
            System.Version vVesion = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version;

            // The icon pack URI, the stored current version, the title resource and the assembly
            // version are passed to the shared version popup.
            WidgetEventAgent.VersionInfoPopup(this, @"pack://application:,,,/CalleVex.Widget.ImageViewer;component/images/widget_icon_PhotoViewer.png",
                RegistryManager.CurrentVersion, Res.IVW_MainTitle, vVesion.ToString());
        }

        /// <summary>
        /// TitleContextMenu(Help)의 menuItem_TitieHelp_Click Event
        /// 도움말을 설정하는 Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void menuItem_TitieHelp_Click(object sender, RoutedEventArgs e)
        {
            PopupEasyGuideArgs args = new PopupEasyGuideArgs();
            // The help request identifies this widget by its assembly's simple name. The request
            // is routed to the player home destination as a PopupEasyGuide event.
            args.WidgetNamespace = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Name;
            args.EventName = WidgetEventName.PopupEasyGuide;
            args.Destination = WidgetEventDestination.PlayerHome;
            WidgetEventAgent.CallEvent(this, args);
        }

        /// <summary>
        /// TitleContextMenu(Open)의 menuItem_TitieOpen_Click Event
        /// 파일을 Open하는 Event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void menuItem_TitieOpen_Click(object sender, RoutedEventArgs e)
        {
            // The starting folder falls back in order: the last folder opened under this widget's
            // registry key, then the download photo folder, then the user's Personal folder. Each
            // candidate is used only if it exists on disk.
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder(_lastOpenPathRegistryKey)))
            {
                // InitialDirectory is set on the OpenFileWindow type, not on an instance, and is
                // set before the window is created.
                OpenFileWindow.InitialDirectory = RegistryManager.GetLastOpenedFolder(_lastOpenPathRegistryKey);
            }
            else if (Directory.Exists(RegistryManager.GetDownloadPhotoFolderPath()))
            {
                OpenFileWindow.InitialDirectory = RegistryManager.GetDownloadPhotoFolderPath();
            }
            else
            {
                OpenFileWindow.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            OpenFileWindow openFileWindow = new OpenFileWindow();
            openFileWindow.MultiSelect = true;
            string filter = string.Empty;
            FileFormat.Instance.SetFileDialogDefExt(ref filter, EMediaType.Picture, EMediaType.AllMedia);
            // The filter built by FileFormat is used without its final character.
            openFileWindow.Filter = filter.Substring(0, filter.Length - 1);
            openFileWindow.FolderSelectable = false;
            
            openFileWindow.ThumbnailViewMode = true;

            MessageBoxFrame subFrame = new MessageBoxFrame(openFileWindow, Res.CMN_Add_File);

            // The dialog result and FileNames are read right after this call returns.
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            if ((subFrame.ReturnMessageBoxResult == MessageBoxResult.OK) && (openFileWindow.FileNames != null) && (openFileWindow.FileNames.Length > 0))
            {
                // Each selected file's media type is checked. Files that are not a Picture subtype
                // are counted, and the first supported name is remembered.
                int notSupportFileCount = 0;
                string strLastAddFile = string.Empty;
                foreach (string fileName in openFileWindow.FileNames)
                {
                    EMediaType eTempType;
                    eTempType = FileFormat.Instance.RetrieveFileMediaType(fileName);
                    if (!FileFormat.Instance.IsSubMediaType(eTempType, EMediaType.Picture))
                    {
                        notSupportFileCount++;
                    }
                    else
                    {
                        if (strLastAddFile == string.Empty)
                            strLastAddFile = fileName;
                    }
                }

                // The add dialog opens when at least one selected file is a picture. The
                // last-opened folder is saved from the selection, and the full selection is handed
                // to AddFileWindow.
                if (openFileWindow.FileNames.Length > notSupportFileCount)
                {
                    RegistryManager.SetLastOpenedFolder(_lastOpenPathRegistryKey, openFileWindow.FileNames);
                    AddFileWindow addFileWnd = new AddFileWindow(openFileWindow.FileNames, false, EMediaType.Picture, -1);
                    // The add dialog calls back into this control's AddMediaFileToAlbum to add
                    // each file.
                    addFileWnd.AddMediaFileToAlbumMethod = this.AddMediaFileToAlbum;
                    MessageBoxFrame addFileFrame = new MessageBoxFrame(addFileWnd, Res.CMN_Add_File);
                    addFileWnd.SubFrameInstance = addFileFrame;
                    // The open add dialog is kept in _addWnd, and OnClosedAddDialog is subscribed
                    // to the frame's Closed event.
                    _addWnd = addFileWnd;
                    addFileFrame.Closed += OnClosedAddDialog;
                    addFileFrame.Closed += (callsender, calle) =>
                    {
                        if (calle.DialogResult == true)
                            return;
                    };
                    WidgetEventAgent.PopupSubFrame(this, addFileFrame, true);
                }

                else
                {
                    // Shown only when every selected file failed the picture-type check.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.IVW_Message_NotSupportFormat, Res.CMN_Error, MessageBoxOption.OKOnly);
                    return;
                }
            }
        }
        #endregion ContextMenu Event Handler

        /// <summary>
        /// Navigator Close Button
        /// Navigator를 닫으며, Image를 알맞은 사이즈로 재설정한다.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">RoutedEvent args</param>
        private void ui_btnNavigatorClose_Click(object sender, RoutedEventArgs e)
        {
            // The registry setting decides whether closing the navigator also refits the image. In
            // both branches the navigator is hidden and _bIsShowNavi is cleared.
            if (RegistryManager.IsImageFitCloseNavi(this._lastOpenPathRegistryKey))
            {
                _bIsShowNavi = false;
                ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
                // Only shrinks, keeping the aspect ratio: each oversized side is clamped to the
                // grid and the other side scaled by the same factor. An image already inside the
                // grid keeps its size.
                if (ui_imgMainView.Width > ui_grdImageView.ActualWidth)
                {
                    ui_imgMainView.Height = ui_imgMainView.Height * (ui_grdImageView.ActualWidth / ui_imgMainView.Width);
                    ui_imgMainView.Width = ui_grdImageView.ActualWidth;
                }
                if (ui_imgMainView.Height > ui_grdImageView.ActualHeight)
                {
                    ui_imgMainView.Width = ui_imgMainView.Width * (ui_grdImageView.ActualHeight / ui_imgMainView.Height);
                    ui_imgMainView.Height = ui_grdImageView.ActualHeight;
                }
                ui_imgMainView.Margin = new Thickness(0, 0, 0, 0);
                // Recentres the resized image with equal margins on opposite sides.
                ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                    (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2,
                    (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2,
                    (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2);
            }
            else
            {
                // Without the refit setting, the image keeps its current size, margin and pan.
                _bIsShowNavi = false;
                ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion Evnet Handler

        #region MouseDagr Event Handler
        /// <summary>
        /// Navigator를 MouseDrag로 이동시키는 Event Handler
        /// MouseLeftButtonDown Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void ui_spnMainImgNavi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Presses on the thumbnail image are left to the image-panning handlers, so the panel
            // moves only when grabbed outside the thumbnail.
            if (ui_imgCurrViewNavigator.IsMouseOver)
                return;
            // The start point is taken relative to the panel itself. Because the panel moves with
            // the pointer, this offset stays valid for the whole drag.
            ptNaviMvStart = e.MouseDevice.GetPosition(ui_spnMainImgNavi);
            // Capturing keeps move events flowing to the panel even when the pointer leaves it;
            // the mouse-up handler releases it.
            e.MouseDevice.Capture(ui_spnMainImgNavi);
        }

        /// <summary>
        /// Navigator를 MouseDrag로 이동시키는 Event Handler
        /// MouseLeftButtonUp Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void ui_spnMainImgNavi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends the drag, because the move handler runs only while the panel
            // holds capture.
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Navigator를 MouseDrag로 이동시키는 Event Handler
        /// MouseMove Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseEventArgs</param>
        private void ui_spnMainImgNavi_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless the panel holds the capture taken on mouse-down.
            if (e.MouseDevice.Captured != ui_spnMainImgNavi) return;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                Point ptMouseCurrentPos = e.MouseDevice.GetPosition(ui_spnMainImgNavi);
                Thickness thicknessMain = ui_spnMainImgNavi.Margin;
                // New left offset = current left margin + pointer movement since the press.
                // Offsets within 15 units of an edge snap to that edge.
                double OffsetX = thicknessMain.Left + (ptMouseCurrentPos.X - ptNaviMvStart.X);
                if (OffsetX < 15)
                {
                    OffsetX = 0;
                }
                else if (OffsetX > ui_grdMainView.ActualWidth - ui_spnMainImgNavi.ActualWidth - 15)
                {
                    OffsetX = ui_grdMainView.ActualWidth - ui_spnMainImgNavi.ActualWidth;
                }
                double OffsetY = thicknessMain.Top + (ptMouseCurrentPos.Y - ptNaviMvStart.Y);
                if (OffsetY < 15)
                {
                    OffsetY = 0;
                }
                else if (OffsetY > ui_grdMainView.ActualHeight - ui_spnMainImgNavi.ActualHeight - 15)
                {
                    OffsetY = ui_grdMainView.ActualHeight - ui_spnMainImgNavi.ActualHeight;
                }
                // The position is set through the left and top margins only; right and bottom are
                // fixed at 0.
                ui_spnMainImgNavi.Margin = new Thickness(OffsetX, OffsetY, 0, 0);
            }));
        }

        /// <summary>
        /// Navigator 상의 Image를 MouseDrag로 이동시키는 Event Handler
        /// MouseLeftButtonDown Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void ui_imgCurrViewNavigator_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press point inside the thumbnail is also the base for later drags in the move
            // handler.
            ptNaviImgMvStart = e.MouseDevice.GetPosition(ui_imgCurrViewNavigator);

            // Converts the click's distance from the thumbnail centre into main-image units. With
            // a 100-wide thumbnail, a 1000-wide main image and a click at x=75, the offset is
            // (75-50)*10 = 250.
            _imageMovingPoint.X = (ptNaviImgMvStart.X - ui_imgCurrViewNavigator.ActualWidth / 2) * ui_imgMainView.ActualWidth / ui_imgCurrViewNavigator.ActualWidth;
            _imageMovingPoint.Y = (ptNaviImgMvStart.Y - ui_imgCurrViewNavigator.ActualHeight / 2) * ui_imgMainView.ActualHeight / ui_imgCurrViewNavigator.ActualHeight;
            
            // Shifting the image by the offset brings the clicked part to the view centre.
            // Subtracting on left/top and adding on right/bottom keeps the total margin, and so
            // the layout size, unchanged.
            ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth) / 2 - _imageMovingPoint.X,
            (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight) / 2 - _imageMovingPoint.Y,
            (ui_grdImageView.ActualWidth - ui_imgMainView.ActualWidth) / 2 + _imageMovingPoint.X,
            (ui_grdImageView.ActualHeight - ui_imgMainView.ActualHeight) / 2 + _imageMovingPoint.Y);
            // This margin is the fixed base for the drag; move events offset from it rather than
            // from the current margin.
            _imageSourceMargin = ui_imgMainView.Margin;
            e.MouseDevice.Capture(ui_imgCurrViewNavigator);   
        }

        /// <summary>
        /// Navigator 상의 Image를 MouseDrag로 이동시키는 Event Handler
        /// MouseLeftButtonUp Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void ui_imgCurrViewNavigator_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The drag delta is folded into the pan offset and cleared. The next drag then starts
            // from the new position, and a later mouse-up adds nothing twice.
            _imageMovingPoint.X += movingPoint.X;
            _imageMovingPoint.Y += movingPoint.Y;
            movingPoint.X = 0;
            movingPoint.Y = 0;
            e.MouseDevice.Capture(null);
        }

        /// <summary>
        /// Navigator 상의 Image를 MouseDrag로 이동시키는 Event Handler
        /// MouseMove Event
        /// </summary>
        /// <param name="sender">MainWindow Object</param>
        /// <param name="e">MouseEventArgs</param>
        private void ui_imgCurrViewNavigator_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless the thumbnail holds the capture taken on mouse-down.
            if (e.MouseDevice.Captured != ui_imgCurrViewNavigator) return;
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                Point ptMouseCurrentPos = e.MouseDevice.GetPosition(ui_imgCurrViewNavigator);

                // The pointer movement is scaled by the main-image-to-thumbnail size ratio. With a
                // 10:1 ratio, moving 5 units in the thumbnail moves the image 50 units.
                movingPoint.X = (ptMouseCurrentPos.X - ptNaviImgMvStart.X) * ui_imgMainView.ActualWidth / ui_imgCurrViewNavigator.ActualWidth;
                movingPoint.Y = (ptMouseCurrentPos.Y - ptNaviImgMvStart.Y) * ui_imgMainView.ActualHeight / ui_imgCurrViewNavigator.ActualHeight;
                // The delta is applied to the margin saved on mouse-down, not to the current
                // margin, so each move event sets an absolute position and the drag does not
                // accumulate.
                ui_imgMainView.Margin = new Thickness(_imageSourceMargin.Left - movingPoint.X,
                    _imageSourceMargin.Top - movingPoint.Y,
                    _imageSourceMargin.Right + movingPoint.X,
                    _imageSourceMargin.Bottom + movingPoint.Y);
            }));
        }
        #endregion MouseDagr Event Handler
    }
}
