/*
 * Runs the image viewer's thumbnail strip. The toolbar handlers copy the selected rows' FilePath
 * values into an array. They then pass it to the remove dialog or the send-to-device popup, or
 * raise a widget event for CD burning or editing. A selection change loads the chosen file into
 * the main view. If the file is gone, it deletes the photo's row through _dbManager, refreshes the
 * list and blanks the view. The mouse preview handlers pass state through bIsMouseDown, so a press
 * on a multi-selection keeps it and the matching release narrows it to one item. The Prev and Next
 * buttons wrap at both ends.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Printing.Interop;
using System.Windows.Threading;
using System.Text.RegularExpressions;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;

namespace CalleVex.Widget
{
    public partial class ImageViewerMainWindow : System.Windows.Controls.UserControl
    {
        void ui_btnSubfromAlbum_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lsvImageThumbnail.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_PleaseSelectImage,
                      Res.CMN_Warning, MessageBoxOption.OK);
                return;
            }
            // The question is skipped once the user has ticked the "no question later" box. The
            // popup writes that box through the out argument, and the next line saves it to the
            // registry. Any answer other than Yes cancels the removal.
            if ((_isNotShowDeletePopupChecked == null || !_isNotShowDeletePopupChecked.Value)
                  &&
                  WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question,
                      Res.CMN_Question,
                      Res.CTM_Delete_Selected_Files, string.Empty, MessageBoxOption.YesNo, null, out _isNotShowDeletePopupChecked, false, Res.CMN_NoQuestionLater) != MessageBoxResult.Yes)
            {
                return;
            }
            RegistryManager.SetNotAskLaterPopupValue("ImageViewer", _isNotShowDeletePopupChecked.Value);
            // The handler is detached while the dialog is built and shown, so a click cannot
            // re-enter it. It is reattached on the early return below and after PopupSubFrame.
            this.ui_btnSubfromAlbum.Click -= this.ui_btnSubfromAlbum_Click;
            string[] strPaths = null;
            // The index is taken before anything is removed. The Closed handler uses it as a
            // fallback to pick the neighbouring item when the old selection cannot be restored by
            // CID.
            int nBeforeSelIndex = this.ui_lsvImageThumbnail.SelectedIndex;
            if (this.ui_lsvImageThumbnail.SelectedItems.Count > 0)
            {
                strPaths = new string[this.ui_lsvImageThumbnail.SelectedItems.Count];
                int nCount = 0;
                foreach (CustomDataRow drTempRow in this.ui_lsvImageThumbnail.SelectedItems)
                {
                    strPaths[nCount] = drTempRow.FilePath;
                    nCount++;
                }
            }
            if (strPaths == null || strPaths.Length == 0)
            {
                this.ui_btnSubfromAlbum.Click += this.ui_btnSubfromAlbum_Click;
                return;
            }

            // The window does the removal through the DelMediaFileFromAlbum callback. _delWnd
            // keeps a reference to it for the rest of the class.
            DeleteFileWindow dtSelectRemoveFile = new DeleteFileWindow(strPaths, false,EMediaType.Photo);
            dtSelectRemoveFile.DeleteMediaFileMethod += DelMediaFileFromAlbum;
            SubFrame subFrame = new MessageBoxFrame(dtSelectRemoveFile, Res.CMN_RemoveFiles);
            dtSelectRemoveFile.SubFrameInstance = subFrame;
            _delWnd = dtSelectRemoveFile;
            // OnClosedAddDialog is subscribed first, so it runs before the lambda below that
            // restores the selection.
            subFrame.Closed += this.OnClosedAddDialog;
            subFrame.Closed += (_sender, _e) =>
            {
                // The CID of whatever is selected after the dialog closes. It stays 0 when nothing
                // is selected, and the CID branch further down then does not run.
                long CID = 0;
                if(this.ui_lsvImageThumbnail.SelectedIndex != -1)
                {
                    CID = this._dbManager.GetCID(((CustomDataRow)this.ui_lsvImageThumbnail.SelectedItem).FilePath);
                }

                // The album database is PhotoAlbum.db, under the system drive root joined with
                // SAVE_ALBUM_PATH; for a system directory of C:\Windows the root is C:\. If that
                // file is missing or zero-length while a PhotoAlbum.db_backup exists, the view is
                // blanked and the photo table reinitialised instead of refreshed.
                if ((!File.Exists(System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), GlobalDefine.SystemSetting.SAVE_ALBUM_PATH, @"PhotoAlbum.db")) ||
                    new FileInfo(System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), GlobalDefine.SystemSetting.SAVE_ALBUM_PATH, @"PhotoAlbum.db")).Length == 0) && (File.Exists(System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), GlobalDefine.SystemSetting.SAVE_ALBUM_PATH, @"PhotoAlbum.db_backup"))))
                {
                    this.BlankMainView();
                    this._dbManager.InitDatabase(DBManager._tableEnum.PHOTO_TABLE);
                    return;
                }

                this._dbManager.UpdateTable(DBManager._tableEnum.PHOTO_TABLE);
                this.UpdateTempList();
                
                // resCount is the number of PHOTO_DETAIL rows for the CID, and CIDcount becomes 1
                // when there are any. The index picked next is resCount, or resCount - 1 when the
                // list holds exactly resCount items. With 5 items, resCount 5 selects index 4, and
                // resCount 3 selects index 3.
                int CIDcount = 0;
                int resCount = _dbManager.GetCountByCID(DBManager._tableEnum.PHOTO_DETAIL, CID);
                if (resCount > 0)
                {
                    CIDcount = 1;
                }
                if (CID != 0 && this.ui_lsvImageThumbnail.Items.Count >= CIDcount)
                {
                    int resIndex = this.ui_lsvImageThumbnail.Items.Count == resCount ? resCount - 1 : resCount;
                    this.ui_lsvImageThumbnail.SelectedIndex = resIndex;
                    if (CIDcount > 0 && this.ui_lsvImageThumbnail.SelectedItem != null)
                    {
                        this.ui_lsvImageThumbnail.ScrollIntoView(this.ui_lsvImageThumbnail.SelectedItem);
                    }
                }
                else if (nBeforeSelIndex == -1)
                {
                    this.BlankMainView();
                }
                else
                {
                    // This selects the item before the old selection. If index 0 was selected
                    // before, this sets -1 and clears the selection.
                    if (this.ui_lsvImageThumbnail.Items.Count > 0)
                    {
                        this.ui_lsvImageThumbnail.SelectedIndex = nBeforeSelIndex - 1;
                    }
                    else
                    {
                        this.BlankMainView();
                    }
                }
            };
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            this.ui_btnSubfromAlbum.Click += this.ui_btnSubfromAlbum_Click;
        }
        /// <summary>
        /// A connected device is checked for before the selection. With no device, the user is told
        /// to connect one even if nothing is selected.
        /// </summary>
        void ui_btnExportImage_Click(object sender, RoutedEventArgs e)
        {
            List<CalleVex.UI.Common.DeviceItemMgr> devList = null;
            devList = DeviceDownloadHelper.GetDeviceList() as List<CalleVex.UI.Common.DeviceItemMgr>;
            if (devList == null || devList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CMN_Connect_Device,
                    Res.CMN_Confirm, MessageBoxOption.OK);
                return;
            }
            if (this.ui_lsvImageThumbnail.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_PleaseSelectImage,
                      Res.CMN_Warning, MessageBoxOption.OK);
                return;
            }

            // The handler is detached while the popup is shown and reattached after PopupSubFrame
            // returns, so a second click cannot open another popup meanwhile.
            this.ui_btnExportImage.Click -= this.ui_btnExportImage_Click;
            string[] sourcePaths = null;
            int nCount = 0;

            sourcePaths = new string[this.ui_lsvImageThumbnail.SelectedItems.Count];
            foreach (CustomDataRow drTempRow in this.ui_lsvImageThumbnail.SelectedItems)
            {
                sourcePaths[nCount] = drTempRow.FilePath;
                nCount++;
            }
            var devPop = new SendToDevicePopup(sourcePaths);

            SubFrame frame = new MessageBoxFrame(devPop, Res.MMW_SelectDevice);
            devPop.SubFrameInstance = frame;
            WidgetEventAgent.PopupSubFrame(this, frame, true);
            this.ui_btnExportImage.Click += this.ui_btnExportImage_Click;
        }
        void ui_btnCDBurnImage_Click(object sender, RoutedEventArgs e)
        {
            // Here the handler is detached before validation, so both the empty-selection return
            // and the normal path must reattach it.
            this.ui_btnCDBurnImage.Click -= this.ui_btnCDBurnImage_Click;
            if (this.ui_lsvImageThumbnail.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_PleaseSelectImage,
                      Res.CMN_Warning, MessageBoxOption.OK);
                this.ui_btnCDBurnImage.Click += this.ui_btnCDBurnImage_Click;
                return;
            }

            string[] sourcePaths = null;
            int nCount = 0;

            sourcePaths = new string[this.ui_lsvImageThumbnail.SelectedItems.Count];
            foreach (CustomDataRow drTempRow in this.ui_lsvImageThumbnail.SelectedItems)
            {
                sourcePaths[nCount] = drTempRow.FilePath;
                nCount++;
            }

            // The selected paths go out as a SelectedCDBurn event addressed to the CDBurner
            // destination. The burning itself happens wherever WidgetEventAgent routes it.
            var eventargs = new FileWidgetEventArgs { EventName = WidgetEventName.SelectedCDBurn, Destination = WidgetEventDestination.CDBurner, FilePaths = sourcePaths };
            WidgetEventAgent.CallEvent(this, eventargs);
            this.ui_btnCDBurnImage.Click += this.ui_btnCDBurnImage_Click;
        }
        void ui_btnEditImage_Click(object sender, RoutedEventArgs e)
        {
            this.ui_btnEditImage.Click -= this.ui_btnEditImage_Click;
            if (this.ui_lsvImageThumbnail.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.IVW_PleaseSelectImage,
                      Res.CMN_Warning, MessageBoxOption.OK);
                this.ui_btnEditImage.Click += this.ui_btnEditImage_Click;
                return;
            }

            string[] sourcePaths = null;
            int nCount = 0;

            sourcePaths = new string[this.ui_lsvImageThumbnail.SelectedItems.Count];
            foreach (CustomDataRow drTempRow in this.ui_lsvImageThumbnail.SelectedItems)
            {
                sourcePaths[nCount] = drTempRow.FilePath;
                nCount++;
            }

            // The flag turns true if any selected path no longer exists on disk. A single missing
            // file then blocks the whole edit with an error popup.
            var bisExist = false;
            foreach (var property in sourcePaths)
            {
                if (!File.Exists(property))
                {
                    bisExist = true;
                }

            }

            if (bisExist)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_ContainCantEditFile, Res.CMN_Error, MessageBoxOption.OK);
                this.ui_btnEditImage.Click += this.ui_btnEditImage_Click;
            }
            else
            {
                // Only when every file exists is an EditPages event with all paths sent to the
                // Editor destination.
                var eventargs = new FileWidgetEventArgs { EventName = WidgetEventName.EditPages, Destination = WidgetEventDestination.Editor, FilePaths = sourcePaths };
                WidgetEventAgent.CallEvent(this, eventargs);
                this.ui_btnEditImage.Click += this.ui_btnEditImage_Click;
            }
        }

        /// <summary>
        /// Forces a full garbage collection each time the virtualizing list cleans up a thumbnail
        /// container.
        /// </summary>
        private void ListBox_CleanUpVirtualizedItem(object sender, CleanUpVirtualizedItemEventArgs e)
        {
            GC.Collect();
        }
        private void ui_lsvImageThumbnail_GotFocus(object sender, RoutedEventArgs e)
        {
        }


        private void StackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the mouse position to the bound row under it. A press on empty space returns
            // without touching the list's own handling.
            var dataObj = GetBoundItemFromPoint(this.ui_lsvImageThumbnail, e.GetPosition(this.ui_lsvImageThumbnail));
            if (dataObj == null)
                return;

            //If all Selected contains dataObj then it should still be Selected when MouseLeftButtonUp Event invoke
            if (this.ui_lsvImageThumbnail.SelectedItems.Count > 1 && this.ui_lsvImageThumbnail.SelectedItems.Contains(dataObj) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                e.Handled = true;
                bIsMouseDown = true;
            }
                //If it is Selected, don't deselect
            else if (dataObj.IsSelected)
            {
                // A plain click on an already-selected item is also swallowed, so the item is not
                // toggled off. The up handler is told not to change anything.
                e.Handled = true;
                bIsMouseDown = false;
            }
            else
            {
                bIsMouseDown = false;
            }
        }

        private void StackPanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dataObj = GetBoundItemFromPoint(this.ui_lsvImageThumbnail, e.GetPosition(this.ui_lsvImageThumbnail));
            if (dataObj == null)
                return;
            // This completes the press handled above. With three items selected, a plain click on
            // one of them keeps all three on press and leaves only that one on release.
            if (this.ui_lsvImageThumbnail.SelectedItems.Count > 1 && this.ui_lsvImageThumbnail.SelectedItems.Contains(dataObj) && bIsMouseDown)
            {
                this.ui_lsvImageThumbnail.SelectedItems.Clear();
                this.ui_lsvImageThumbnail.SelectedItem = dataObj;
                bIsMouseDown = false;
            }

        }
        #region Selection Changed & Navigation Button Clicked
        private void ui_lsvImageThumbnail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region Update Selected info of listview when navigation button is clicked (this is natural behavior of listview when mouse hover direction button)
            // The counter is hidden while nothing is selected.
            if (this.ui_lsvImageThumbnail.SelectedIndex < 0)
            {
                this.ui_tbThumbnailNum.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ui_tbThumbnailNum.Visibility = Visibility.Visible;
            }

            if (this.ui_lsvImageThumbnail.SelectedIndex == -1)
                return;


            string photoPath = ((CustomDataRow)this.ui_lsvImageThumbnail.SelectedItem).FilePath;

            // If the file has been removed, the error popup is suppressed while the slideshow
            // timer runs. When the path has a database row (NID > 0), the row is deleted, both
            // tables are refreshed and the list is rebuilt with false. Otherwise the list is
            // rebuilt with true. Either way the view is blanked and the counter is left as it was.
            if (!File.Exists(photoPath))
            {
                if (!this.timerSShow.IsEnabled)
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotFineFile, Res.CMN_Error, MessageBoxOption.OK);
                int nid = (int)_dbManager.GetNID(photoPath, DBManager._tableEnum.PHOTO_TABLE);
                if (nid > 0)
                {
                    _dbManager.DeletePhoto(nid);
                    this._dbManager.UpdateTable(DBManager._tableEnum.PHOTO_TABLE);
                    this._dbManager.UpdateTable(DBManager._tableEnum.FOLDER_PHOTO_COUNT);
                    this.UpdateTempList(false);
                }
                else
                {
                    this.UpdateTempList(true);
                }
                this.BlankMainView();
                return;
            }

            // While Shift or LeftCtrl is held, the user is extending a selection, so the main
            // image is not switched. Invoke with Send priority runs the load synchronously on the
            // list's dispatcher.
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift) && !Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                this.ui_lsvImageThumbnail.Dispatcher.Invoke(DispatcherPriority.Send,
                    new Action(() =>
                    {
                        // Mouse capture is released only when the list or one of its items holds
                        // it, and this happens before the image is loaded.
                        if (Mouse.PrimaryDevice.Captured is ListBox || Mouse.PrimaryDevice.Captured is ListBoxItem)
                        {
                            Mouse.PrimaryDevice.Capture(null);
                        }
                        LoadImageToMainView(photoPath);
                    }));
            }
            #endregion
            // The counter shows a one-based position over the item count. For example, index 2 in
            // a list of 10 shows "3/10".
            this.ui_tbThumbnailNum.Text = string.Format("{0}/{1}", this.ui_lsvImageThumbnail.SelectedIndex < 0 ? "No Select" : Math.Max(this.ui_lsvImageThumbnail.SelectedIndex + 1, 0).ToString(), Math.Max(this.ui_lsvImageThumbnail.Items.Count, 0));
            if (this.ui_lsvImageThumbnail.SelectedItem != null && this.ui_lsvImageThumbnail.SelectedItems.Count == 1)
            {
                // ContainerFromItem returns null for an item whose container has been virtualized
                // away. Focus is then skipped rather than forcing the container to be generated.
                var item = (this.ui_lsvImageThumbnail.ItemContainerGenerator.ContainerFromItem(this.ui_lsvImageThumbnail.SelectedItem) as System.Windows.Controls.ListBoxItem);
                if (item != null)
                {
                    item.Focus();
                }
            }

        }
        private void ui_btnImageThumbnailPrev_Click(object sender, RoutedEventArgs e)
        {
            // With Shift or LeftCtrl held, the button scrolls the strip one line left through its
            // inner ScrollViewer and leaves the selection unchanged.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                object item = VisualTreeSearch.GetDescendantByType(this.ui_lsvImageThumbnail, typeof(ScrollViewer));
                if (item is ScrollViewer)
                    (item as ScrollViewer).LineLeft();
                return;
            }
            // Wraps backwards. With 5 items, index 0 or no selection (-1) moves to index 4;
            // otherwise the index drops by one.
            if (this.ui_lsvImageThumbnail.SelectedIndex <= 0 && this.ui_lsvImageThumbnail.Items.Count > 0)
                this.ui_lsvImageThumbnail.SelectedIndex = this.ui_lsvImageThumbnail.Items.Count - 1;
            else this.ui_lsvImageThumbnail.SelectedIndex = this.ui_lsvImageThumbnail.SelectedIndex - 1;

            // The item is scrolled into view because the new selection may lie outside the visible
            // part of the strip.
            this.ui_lsvImageThumbnail.ScrollIntoView(this.ui_lsvImageThumbnail.SelectedItem);

        }
        private void ui_btnImageThumbnailNext_Click(object sender, RoutedEventArgs e)
        {
            // As with Prev, Shift or LeftCtrl turns the button into a one-line scroll to the
            // right.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                object item = VisualTreeSearch.GetDescendantByType(this.ui_lsvImageThumbnail, typeof(ScrollViewer));
                if (item is ScrollViewer)
                    (item as ScrollViewer).LineRight();
                return;
            }
            // Wraps forwards. With 5 items, index 4 moves to 0 and no selection (-1) becomes 0 by
            // the increment.
            if (this.ui_lsvImageThumbnail.SelectedIndex >= this.ui_lsvImageThumbnail.Items.Count - 1 && this.ui_lsvImageThumbnail.Items.Count > 0)
                this.ui_lsvImageThumbnail.SelectedIndex = 0;
            else this.ui_lsvImageThumbnail.SelectedIndex = this.ui_lsvImageThumbnail.SelectedIndex + 1;

            this.ui_lsvImageThumbnail.ScrollIntoView(this.ui_lsvImageThumbnail.SelectedItem);

        }
        #endregion


        private void ui_grdImageThumbnail_MouseLeave(object sender, MouseEventArgs e)
        {
            // The thumbnail grid and the edit toolbar fade out together with the same arguments.
            // MouseEnter fades both back in, so the pair always appears and hides as one.
            DoFadeOutAnimation(sender, 0.3, 1);
            DoFadeOutAnimation(this.ui_spnEditTool, 0.3, 1);
        }
        private void ui_grdImageThumbnail_MouseEnter(object sender, MouseEventArgs e)
        {
            DoFadeInAnimation(sender, 0.3, 1);
            DoFadeInAnimation(this.ui_spnEditTool, 0.3, 1);

        }

        private void SetCheckToFileList(string[] strPaths)
        {
        }
        private void ui_lsvImageThumbnail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key except PageDown (Key.Next), PageUp (Key.Prior), Home and End is swallowed
            // before the ListBox sees it. Arrows and letter keys therefore cannot move the
            // selection; keyboard navigation is left to these four keys and the Prev and Next
            // buttons.
            if (e.Key != Key.Next && e.Key != Key.Prior && e.Key != Key.Home && e.Key != Key.End)
            {
                e.Handled = true;
                return;
            }

        }
    }
}
