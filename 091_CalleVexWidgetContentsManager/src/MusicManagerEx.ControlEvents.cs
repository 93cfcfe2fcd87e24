/*
 * Handles the music manager control's UI events: the selection summary in the main window,
 * cover-view drag state and context menus, the thumbnail size slider, export to devices, per-cover
 * play toggles, drops into playlists, tag edits and track-list column resizing. Many handlers
 * check the shared `_isWrokingThreading` flag first and mark the event handled, so input is
 * swallowed while it is set. The mouse handlers only record `DragDropStatus`. Slider updates are
 * gated by `IsSliderValuChangedInUI`, so only changes the user starts resize tiles and reach the
 * registry. Column resize hooks are attached on `Loaded` and detached on `Unloaded` by walking the
 * track list's visual tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using MenuItem = System.Windows.Controls.MenuItem;

namespace CalleVex.Widget.ContentsManager
{
  public partial class MusicManagerEx : UserControl, IComponentConnector, IStyleConnector
  {
    #region DG Custom Methods
    /// <summary>
    /// Builds the selection summary for `MainWnd.ui_txtSelectedItemsStatus` from the active view
    /// and logs any exception instead of throwing. Example: three selected tracks of 1000, 2000 and
    /// 500 bytes give the count 3, the localized items label and `ConvertSizeToString(3500)`.
    /// </summary>
    public void ShowSelectedItemsStatus()
    {
      try
      {
        // Only the cover-view branch uses this counter; the track branch takes
        // `SelectedItems.Count` directly.
        int selectedItemCount = 0;
        ulong totalSize = 0;
        string resultString = "";

        // Returns without touching the text when the main window or its status block is not there.
        if (MainWnd == null || MainWnd.ui_txtSelectedItemsStatus == null)
          return;

        // Both the `OnlyTrack` and `All` layouts summarize track rows; only `OnlyCoverView`
        // summarizes covers.
        if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyTrack || CurrentCoverViewLayoutType == ToggleCoverViewType.All)
        {
          if (ui_lsvMusicList == null || ui_lsvMusicList.SelectedItems == null)
            return;

          // An empty selection clears the text rather than showing a zero count and size.
          if (ui_lsvMusicList.SelectedItems.Count == 0)
          {
            MainWnd.ui_txtSelectedItemsStatus.Text = "";
            return;
          }

          resultString = ui_lsvMusicList.SelectedItems.Count + " " + Res.CTM_Items + ", ";

          foreach (DataRowView row in ui_lsvMusicList.SelectedItems)
          {
            // Rows from a table without a `FileSize` column add nothing to the size, but they
            // still count in the item total above.
            if (!row.Row.Table.Columns.Contains("FileSize"))
              continue;

            ulong fileSize;
            fileSize = 0;
            // `TryParse` leaves `fileSize` at 0 on unparseable text, so such rows add 0 bytes.
            ulong.TryParse(row["FileSize"].ToString(), out fileSize);
            totalSize += fileSize;
          }
        }
        else if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyCoverView)
        {
          if (ui_lbxCoverWrapView == null || ui_lbxCoverWrapView.SelectedItems == null)
            return;

          if (ui_lbxCoverWrapView.SelectedItems.Count == 0)
          {
            MainWnd.ui_txtSelectedItemsStatus.Text = "";
            return;
          }

          // In cover view the first number is the count of selected covers, followed by the cover
          // type label.
          resultString = ui_lbxCoverWrapView.SelectedItems.Count + " ";

          // If the cover type is none of the three cases, no label is added and the text continues
          // straight on to the track count.
          switch (CurrentSelectedCoverViewType)
          {
            case SelectedCoverViewType.Ablum:
              resultString += Res.CTM_Album + ", ";
              break;
            case SelectedCoverViewType.Artist:
              resultString += Res.CTM_Artist + ", ";
              break;
            case SelectedCoverViewType.Genre:
              resultString += Res.CTM_Genre + ", ";
              break;
          }

          // Example: two selected albums holding 5 and 7 rows give the count 2, the album label,
          // then the 12 items and their combined size.
          foreach (CoverViewItem item in ui_lbxCoverWrapView.SelectedItems)
          {
            selectedItemCount += item.ContainedRows.Length;

            foreach (DataRow row in item.ContainedRows)
            {
              if (!row.Table.Columns.Contains("FileSize"))
                continue;

              ulong fileSize;
              fileSize = 0;
              ulong.TryParse(row["FileSize"].ToString(), out fileSize);
              totalSize += fileSize;
            }
          }
          resultString += (selectedItemCount) + " " + Res.CTM_Items + ", ";
        }

        // For a layout type outside the branches above, `resultString` is still empty and
        // `totalSize` is 0, so only the size text for 0 is shown.
        resultString += MainWnd.ConvertSizeToString(totalSize);

        MainWnd.ui_txtSelectedItemsStatus.Text = resultString;
      }
      catch (Exception ex)
      {
        OBRARENLogger.Log(ex.ToString());
      }
    }

    /// <summary>
    /// Sets the first `CheckBox` found under the `ui_gvchCheckBox` header column; does nothing if
    /// no such descendant exists.
    /// </summary>
    private void HeaderCheckBoxSelection(bool isSection)
    {
      var objectInVisual = VisualTreeSearch.GetDescendantByType(this.ui_gvchCheckBox, typeof(CheckBox));
      if (objectInVisual is CheckBox)
      {
        (objectInVisual as CheckBox).IsChecked = isSection;
      }
    }
    #endregion

    #region Events
    // Draggging CoverView
    private void ui_lbxCoverWrapView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Handling the preview press while busy keeps it from reaching the list box, so the
      // selection does not change.
      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      // Each new press resets the drag state; the `MouseMove` handler raises it again only while
      // the button stays down.
      DragDropStatus = DragDropStausType.NoDragging;
    }

    private void ui_lbxCoverWrapView_MouseMove(object sender, MouseEventArgs e)
    {
      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      // Moves that start on a `Thumb`, such as the scrollbar thumb, are ignored so scrolling does
      // not count as a cover drag.
      if (e.OriginalSource is Thumb)
      {
        return;
      }
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        // Dragging is only flagged when a cover is selected and the left button is held; the state
        // check avoids reassigning the same value.
        if (ui_lbxCoverWrapView.SelectedItem != null && DragDropStatus != DragDropStausType.WrappedCoverViewIsDragging)
          DragDropStatus = DragDropStausType.WrappedCoverViewIsDragging;
      }
    }

    private void ui_lbxCoverWrapView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // While busy the release is swallowed too, but the drag state is left as it is.
      if (_isWrokingThreading)
      {
        e.Handled = true;
      }
    }

    // Draggging CoverView In Horizontal View Mode
    private void ui_lbxCoverHorizontalView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      DragDropStatus = DragDropStausType.NoDragging;
    }

    /// <summary>
    /// Unlike the wrap view, this handler has no `Thumb` check before flagging a horizontal drag.
    /// </summary>
    private void ui_lbxCoverHorizontalView_MouseMove(object sender, MouseEventArgs e)
    {
      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      if (e.LeftButton == MouseButtonState.Pressed)
      {
        if (ui_lbxCoverHorizontalView.SelectedItem != null && DragDropStatus != DragDropStausType.HorizontalCoverViewIsDragging)
          DragDropStatus = DragDropStausType.HorizontalCoverViewIsDragging;
      }
    }

    private void ui_lbxCoverHorizontalView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      // With no selection, or while busy, the right-button release is handled, so the cover
      // context menu does not open; otherwise the menu is passed to
      // `AddDynamicListViewContextMenuItem` before WPF shows it.
      if (_isWrokingThreading || ui_lbxCoverHorizontalView.SelectedItems.Count == 0)
      {
        e.Handled = true;
        return;
      }

      AddDynamicListViewContextMenuItem(ui_lbxCoverHorizontalView.ContextMenu, ContextMenuType.MusicAlbumImageType);
    }

    private void ui_lbxCoverWrapView_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (_isWrokingThreading || ui_lbxCoverWrapView.SelectedItems.Count == 0)
      {
        e.Handled = true;
        return;
      }

      var listBoxItem = this.ui_lbxCoverWrapView;
      // A right-click that lands inside a `ScrollBar` of the wrap view is swallowed so the cover
      // menu does not appear over the scrollbar.
      if (VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(System.Windows.Controls.Primitives.ScrollBar)) != null)
      {
        e.Handled = true;
        return;
      }
      AddDynamicListViewContextMenuItem(listBoxItem.ContextMenu, ContextMenuType.MusicAlbumImageType);
    }

    private void ui_sldThumbnail_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // Marks the next `ValueChanged` calls as user driven; the `ValueChanged` handler clears the
      // flag again.
      IsSliderValuChangedInUI = true;
    }

    private void ui_sldThumbnail_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      // Value changes made while the flag is false are ignored: no tile resize and no registry
      // write.
      if (IsSliderValuChangedInUI == false)
        return;

      var wrapPanel = VisualTreeSearch.GetDescendantByType(this.ui_lbxCoverWrapView, typeof(VirtualizingTilePanel)) as VirtualizingTilePanel;
      if (wrapPanel != null)
      {
        // Tile size follows the slider: a value of 100 gives tiles 115 wide and 175 high.
        wrapPanel.ItemWidth = ui_sldThumbnail.Value + 15;
        wrapPanel.ItemHeight = ui_sldThumbnail.Value + 75;
      }

      UpdateCoverViewScrollView();

      //Save CoverView Thumbnail Size Level
      RegistryManager.SetThumbnailSliderValue(EContentsType.Music, (long)ui_sldThumbnail.Value);


      // The flag stays set while the left button is held, so a slider drag keeps updating; the
      // Ctrl+wheel path clears it after one change because the button is up.
      if (Mouse.LeftButton != MouseButtonState.Pressed)
      {
        IsSliderValuChangedInUI = false;
      }
    }

    /// <summary>
    /// Re-applies the wrap view `ScrollViewer`'s current vertical offset; called right after the
    /// tile size changes.
    /// </summary>
    private void UpdateCoverViewScrollView()
    {
      var scrollViewItem = VisualTreeSearch.GetDescendantByType(this.ui_lbxCoverWrapView, typeof(ScrollViewer)) as ScrollViewer;

      if (scrollViewItem != null)
        scrollViewItem.ScrollToVerticalOffset(scrollViewItem.VerticalOffset);
    }

    private void ui_sldThumbnail_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Only the left Ctrl key is tested, so wheel input with right Ctrl alone is ignored.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) == false)
        return;

      // Each notch moves the slider by 10 within its bounds: 195 with a maximum of 200 becomes
      // 200. A zero `Delta` takes the else branch and decreases the value.
      int unit = 10;

      if (e.Delta > 0)
      {
        IsSliderValuChangedInUI = true;
        ui_sldThumbnail.Value = Math.Min(ui_sldThumbnail.Value + unit, ui_sldThumbnail.Maximum);
      }
      else
      {
        IsSliderValuChangedInUI = true;
        ui_sldThumbnail.Value = Math.Max(ui_sldThumbnail.Value - unit, ui_sldThumbnail.Minimum);
      }
    }


    private void ui_btnCDBurning_Click(object sender, RoutedEventArgs e)
    {
      // Passes `"InWrapView"` to `BurnMusicCD` only in the cover-only layout and an empty string
      // otherwise.
      BurnMusicCD((CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyCoverView) ? "InWrapView" : "");
    }

    private void ui_btnExportTo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Nothing is exported unless `CheckFileExist_SelectedFiles(true)` returns true.
      if (!CheckFileExist_SelectedFiles(true))
        return;
      var devices = DeviceDownloadHelper.GetDeviceList();
      List<DeviceItemMgr> target = devices as List<DeviceItemMgr>;
      // With no connected device the user gets an information message and nothing is sent.
      if (target.Count <= 0)
      {
        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.CMN_Connect_Device, Res.CMN_Warning, MessageBoxOption.OKOnly);
        return;
      }
      // One device skips the menu; in cover-only layout every row of `ui_lsvMusicList` is selected
      // before `SendMusic2Device` is called.
      if (target.Count == 1)
      {
        if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyCoverView)
          ui_lsvMusicList.SelectAll();
        this.SendMusic2Device(target[0].DeviceConnection);
        return;
      }
      // Two or more devices: a new menu with one item per device is built on each click. Disabled
      // devices appear greyed out, with no handler or `Tag`. Enabled items carry their
      // `IDeviceConnection` in `Tag` and go to `ui_cmnuImageContexMenu_Click`.
      ContextMenu treeMethod = new ContextMenu();
      foreach (DeviceItemMgr item in target)
      {
        MenuItem childMenu = new MenuItem();
        childMenu.Header = item.DisplayName;
        childMenu.IsEnabled = (!item.DeviceConnection.IsDisableAllFiles);
        if (childMenu.IsEnabled)
        {
          childMenu.Click += ui_cmnuImageContexMenu_Click;
          childMenu.Tag = item.DeviceConnection;
          childMenu.Name = "ui_sendDeviceMainMenu";
        }
        treeMethod.Items.Add(childMenu);
      }
      // The new menu replaces any earlier one on the button and opens at once on the left-click.
      this.ui_btnExportTo.ContextMenu = treeMethod;
      if (this.ui_btnExportTo.ContextMenu != null)
        this.ui_btnExportTo.ContextMenu.IsOpen = true;
    }
    private void ui_btnExportTo_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (!CheckFileExist_SelectedFiles(true))
        return;

      // Works from whatever menu `ui_btnExportTo` currently holds. An empty or missing menu is
      // suppressed; with two or more items the event stays unhandled, so the menu opens.
      if ((ui_btnExportTo.ContextMenu == null) || (ui_btnExportTo.ContextMenu.Items.Count == 0))
      {
        e.Handled = true;
        return;
      }
      if (ui_btnExportTo.ContextMenu.Items.Count == 1)
      {
        e.Handled = true;
        // A single item sends straight to the device stored in its `Tag` instead of showing the
        // menu.
        SendMusic2Device((IDeviceConnection)((MenuItem)ui_btnExportTo.ContextMenu.Items[0]).Tag);
      }
    }

    private void ui_btnThumbnailPlay_Click(object sender, RoutedEventArgs e)
    {
      // The button's `Tag` holds its `CoverViewItem`, which becomes the wrap view's selection
      // before playback starts.
      ToggleButton button = (ToggleButton)sender;
      this.ui_lbxCoverWrapView.SelectedItem = (CoverViewItem)button.Tag;

      var listBoxItem = (ListBoxItem)this.ui_lbxCoverWrapView.ItemContainerGenerator.ContainerFromItem(this.ui_lbxCoverWrapView.SelectedItem);
      var thumbnailToggleBtn = (ToggleButton)VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_btnThumbnailPlay"); ;

      // A `ToggleButton` flips `IsChecked` before raising `Click`, so true here means the user
      // just turned play on; false pauses the player.
      if (button.IsChecked == true)
      {
        RenewCoverWrapView();
        this.PlaybackMusics(PlayMusicTriggerType.InWrapView);
      }
      else
      {
        MainWnd._PlayerArea.PauseMusic();
      }
    }

    private void ui_btnThumbnailPlay_Checked(object sender, RoutedEventArgs e)
    {
      // Keeps at most one play button checked across covers. Checking a different button unchecks
      // the previous one and stores the new one in `currentPlayingButton`; re-checking the same
      // button changes nothing.
      ToggleButton prevButton = currentPlayingButton;
      ToggleButton checkedButton = (ToggleButton)sender;

      if (object.ReferenceEquals(prevButton, checkedButton) == false)
      {
        if (prevButton != null)
          prevButton.IsChecked = false;

        currentPlayingButton = checkedButton;
      }
    }

    private void ui_btnSearchGo_Click(object sender, RoutedEventArgs e)
    {

    }

    private void ui_btnSearchDelete_Click(object sender, RoutedEventArgs e)
    {
      // The combo box's `SelectedIndex` is cast directly to `SearchType`, so the item order must
      // match the enum.
      ClearSearchCondition(false);
      SearchList((SearchType)ui_cbbSearch.SelectedIndex);
    }

    /// <summary>
    /// Queries the whole table behind the list's `DataView` rather than its filtered rows. Only
    /// rows with `IsManaged = true` whose Album, Artist or Genre equals `coverName` are returned,
    /// depending on the checked radio button. Example: Genre checked and "Rock" gives `Genre =
    /// 'Rock' AND IsManaged = true`.
    /// </summary>
    public DataRow[] GetContainedMusicByCoverViewItem(string coverName)
    {
      var view = ui_lsvMusicList.ItemsSource as DataView;


      string filter = "";

      // `coverName` goes through `EscapeSinglequotationMark` before it is placed inside the
      // single-quoted literal of the `Select` expression.
      string encodedStr = ContentsManagerData.EscapeSinglequotationMark(coverName);

      if (ui_rdbAlbum.IsChecked == true)
        filter = string.Format("Album = '{0}' AND {1}", encodedStr, "IsManaged = true");
      else if (ui_rdbArtist.IsChecked == true)
        filter = string.Format("Artist = '{0}' AND {1}", encodedStr, "IsManaged = true");
      else if (ui_rdbGenre.IsChecked == true)
        filter = string.Format("Genre = '{0}' AND {1}", encodedStr, "IsManaged = true");

      // With no radio button checked the filter is empty, and `DataTable.Select("")` returns every
      // row.
      return view.Table.Select(filter);
    }

    /// <summary>
    /// Order matters here. The library area first selects all playlists or the given one, then
    /// search is cleared and the track-only layout is shown. Only after that are the playing file's
    /// row selected and scrolled to.
    /// </summary>
    public void GoToNowPlaying(SelectedCoverViewType viewType, PlayListProperty playListProp)
    {
      if (playListProp.PlayListType == (int)PlayListProperty.EPlayListType.LibraryList)
        MainWnd.ui_ucLibraryArea.SelectAllPlayList();
      else
        MainWnd.ui_ucLibraryArea.SelectPlayList(playListProp);

      ClearSearchCondition(true);

      ui_rdbTrack.IsChecked = true;
      ToggleCoverView(ToggleCoverViewType.OnlyTrack);
  
      // With nothing playing, the path is empty and the select-and-scroll step is skipped.
      var filePath = MainWnd._PlayerArea.CurrentPlayItem == null ? string.Empty : MainWnd._PlayerArea.CurrentPlayItem["FilePath"].ToString();

      // This reads the control's own `ui_ucLibraryArea`, not the `MainWnd` one used above.
      var selectedPlayList = ui_ucLibraryArea.CurrentSelectedPlayList;
      if (selectedPlayList != null && string.IsNullOrEmpty(filePath) == false)
      {
        var selectedItemList = new ArrayList();
        selectedItemList.Add(filePath);
        SelectItemsInMusicList(selectedItemList);

        var itemScrollView = VisualTreeSearch.GetDescendantByType(ui_lsvMusicList, typeof(ScrollViewer)) as ScrollViewer;
        if (itemScrollView != null && ui_lsvMusicList.SelectedIndex >= 0)
        {
          // The selected index is used as the vertical offset only when a row was actually
          // selected.
          itemScrollView.ScrollToVerticalOffset(ui_lsvMusicList.SelectedIndex);
        }
      }
    }

    #region ListView Custom Event
    private void ui_grdMusicList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Stretches the nearest `ContentPresenter` ancestor horizontally so the cell's content can
    /// fill the column width.
    /// </summary>
    private void Grid_Loaded(object sender, RoutedEventArgs e)
    {
      ContentPresenter presenter = VisualTreeSearch.FindByParentType(sender as DependencyObject, typeof(ContentPresenter)) as ContentPresenter;
      if (presenter != null)
      {
        presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
      }
    }

    private void bitRateTextBlock_Loaded(object sender, RoutedEventArgs e)
    {
      ContentPresenter presenter = VisualTreeSearch.FindByParentType(sender as DependencyObject, typeof(ContentPresenter)) as ContentPresenter;
      if (presenter != null)
      {
        presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
      }
    }

    /// <summary>
    /// Read-only rows get a warning (a DRM-specific one when the file is DRM) and no tag write.
    /// Their info is still re-read from the file and saved to the database.
    /// </summary>
    private void SetMusicInfoItem(DataRowView dataRow, string whichField, string newValue)
    {
      string filePath = dataRow["FilePath"].ToString();

      bool isEditable = true;

      if ((bool)dataRow["IsReadOnly"])
      {
        var drmManager = new DRMManager();

        if (drmManager.GetDRMType(filePath) == EDRMType.DRM)
        {
          WidgetEventAgent.MessageBoxPopup(this, Res.CTM_Warn_CantSetMusicInfoDRM);
        }
        else
        {
          WidgetEventAgent.MessageBoxPopup(this, Res.CTM_Warn_CantSetMusicInfo);
        }
        isEditable = false;


      }

      MusicInfo musicInfo = new MusicInfo(filePath);
      // Filling `musicInfo` from the file before editing means the fields not being changed keep
      // their file values when written back.
      _FileManager.GetMusicInfo(ref musicInfo);

      // Set MusicInfo
      if (isEditable)
      {
        // Field names must match exactly; any other name changes nothing, but the record is still
        // re-saved.
        if (whichField == "Title")
          musicInfo.Title = newValue;
        else if (whichField == "Album")
          musicInfo.Album = newValue;
        else if (whichField == "Artist")
          musicInfo.Artist = newValue;
        else if (whichField == "Composer")
          musicInfo.Composer = newValue;
        else if (whichField == "Genre")
          musicInfo.Genre = newValue;
      }

      // Write Metadata
      if (isEditable)
      {
        _FileManager.SetMusicInfo(musicInfo, false, false);
      }

      // Save to DB
      DBManager.Instance.AddMusic(musicInfo, true);

      // Refreshes the music table after the row is stored.
      DBManager.Instance.UpdateTable(DBManager._tableEnum.Music);
    }

    #endregion

    #region ListView Item Event
    /// <summary>
    /// A double-click does not start playback while busy, on a clickable element, or on text inside
    /// a `ComboBoxItem` (a cell editor's dropdown).
    /// </summary>
    private void ui_lsvMusicLisViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      OBRARENLogger.Log("ui_lsvMusicLisViewItem_MouseDoubleClick");

      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      if (IsClickableItems(e.OriginalSource))
      {
        e.Handled = true;
        return;
      }

      // check to cell editor
      if (e.OriginalSource is TextBlock)
      {
        var comboBoxItem = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ComboBoxItem)) as ComboBoxItem;
        if (comboBoxItem != null)
        {
          e.Handled = true;
          return;
        }
      }

        this.PlaybackMusics(PlayMusicTriggerType.InMusicListView);

    }

    private void ui_lsvMusicList_KeyUp(object sender, KeyEventArgs e)
    {
      if (_isWrokingThreading)
      {
        e.Handled = true;
        return;
      }

      // Only the Return key's release starts playback of the list's selection.
      if (e.Key == Key.Return)
      {
        this.PlaybackMusics(PlayMusicTriggerType.InMusicListView);
      }
    }

    private void ui_lbx_Drop(object sender, DragEventArgs e)
    {
      // No drop is taken while a delete or music update is running, or while an RSS list is
      // selected.
      if (MainWnd.IsWorkingDelete == true || MainWnd.IsMusicUpdateRunning == true
          || MainWnd.ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.RssList)
      {
        return;
      }

      // Payloads without the `"MusicManager"` format skip the self-drop checks and go straight to
      // the playlist drop.
      if (e.Data.GetDataPresent("MusicManager"))
      {

        // Check can drag and drop
        DraggedData dataPacket = (DraggedData)e.Data.GetData("MusicManager");
        // Dropping the track list or the wrap view onto itself is ignored; drops between different
        // controls fall through to the playlist.
        if (dataPacket.SenderElement is ListView && sender is ListView)
        {
          var senderCtrl = dataPacket.SenderElement as ListView;
          var receiverCtrl = sender as ListView;
          if (senderCtrl.Name == "ui_lsvMusicList" && receiverCtrl.Name == "ui_lsvMusicList")
            return;
        }
        else if (dataPacket.SenderElement is ListBox && sender is ListBox)
        {
          var senderCtrl = dataPacket.SenderElement as ListBox;
          var receiverCtrl = sender as ListBox;
          if (senderCtrl.Name == "ui_lbxCoverWrapView" && receiverCtrl.Name == "ui_lbxCoverWrapView")
            return;
        }
        else if (dataPacket.SenderElement is MultiDragListViewItem)
        {
          // For item-level senders, the owning list is found by walking up the visual tree before
          // the names are compared.
          var senderCtrl = VisualTreeSearch.FindByParentType(dataPacket.SenderElement as MultiDragListViewItem, typeof(MultiDragListView)) as MultiDragListView;
          var receiverCtrl = sender as MultiDragListView;
          if (senderCtrl != null && receiverCtrl != null && senderCtrl.Name == "ui_lsvMusicList" && receiverCtrl.Name == "ui_lsvMusicList")
            return;
        }
        else if (dataPacket.SenderElement is MultiDragListBoxItem)
        {
          var senderCtrl = VisualTreeSearch.FindByParentType(dataPacket.SenderElement as MultiDragListBoxItem, typeof(MultiDragListBox)) as MultiDragListBox;
          var receiverCtrl = sender as MultiDragListBox;
          if (senderCtrl != null && receiverCtrl != null && senderCtrl.Name == "ui_lbxCoverWrapView" && receiverCtrl.Name == "ui_lbxCoverWrapView")
            return;
        }
      }
      // Add to Playlist
      MainWnd.ui_ucLibraryArea.PlayListItem_DropEx(MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList, e);
    }
    #endregion

    #region Check Event
    private void ui_cellCheck_Checked(object sender, RoutedEventArgs e)
    {
      // While `_isCalledByAllCheck` is set, each cell's check change is marked handled, so bulk
      // header checks do not bubble up as individual row events.
      if (_isCalledByAllCheck)
      {
        e.Handled = true;
      }
    }

    private void ui_cellCheck_Unchecked(object sender, RoutedEventArgs e)
    {
      if (_isCalledByAllCheck)
      {
        e.Handled = true;
      }
    }
    #endregion

    // Checks whether a user-created playlist is selected
    private bool IsUserPlayListSelected()
    {
      // A missing library area or selection counts as not selected.
      if (ui_ucLibraryArea != null && ui_ucLibraryArea.CurrentSelectedPlayList != null &&
          ui_ucLibraryArea.CurrentSelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.UserPlayList)
      {
        return true;
      }
      return false;
    }

    private void ui_lsvMusicList_Loaded(object sender, RoutedEventArgs e)
    {
      // Column 
      InitListViewColumns();

      // Forcing layout builds the header visuals, so the `RegisterChildEvent` walk below can find
      // the column `Thumb`s.
      this.ui_lsvMusicList.UpdateLayout();
      (this.ui_lsvMusicList.View as GridView).Columns.CollectionChanged += Columns_CollectionChanged;
      RegisterChildEvent(this.ui_lsvMusicList);
    }

    private void ui_lsvMusicList_Unloaded(object sender, RoutedEventArgs e)
    {
      (this.ui_lsvMusicList.View as GridView).Columns.CollectionChanged -= Columns_CollectionChanged;
      UnRegisterChildEvent(this.ui_lsvMusicList);
      ui_lsvMusicListColumnUnPreviewMouseRightButtonDown();
    }

    /// <summary>
    /// Recursively visits the visual tree. Each `Thumb` inside a `GridViewColumn` gets mouse
    /// handlers and a `Width` change listener. A `Thumb` with no column hits `continue`, so its own
    /// children are not visited.
    /// </summary>
    private void RegisterChildEvent(DependencyObject sender)
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); i++)
      {
        var obj = VisualTreeHelper.GetChild(sender, i) as Visual;
        if (obj is Thumb)   //listView column resize event
        {
          GridViewColumn column = FindParentColumn(obj);
          if (column == null)
            continue;

          Thumb thumb = obj as Thumb;
          thumb.PreviewMouseMove += thumb_PreviewMouseMove;
          thumb.PreviewMouseLeftButtonDown += thumb_PreviewMouseLeftButtonDown;
          DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn)).AddValueChanged(column, new EventHandler(GridColumnWidthChanged));
        }

        RegisterChildEvent(obj);
      }
    }

    private void UnRegisterChildEvent(DependencyObject sender)
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); i++)
      {
        var obj = VisualTreeHelper.GetChild(sender, i) as Visual;
        if (obj is Thumb)   //listView column resize event
        {
          GridViewColumn column = FindParentColumn(obj);

          if (column == null)
            continue;

          Thumb thumb = obj as Thumb;
          thumb.PreviewMouseMove -= thumb_PreviewMouseMove;
          thumb.PreviewMouseLeftButtonDown -= thumb_PreviewMouseLeftButtonDown;
          // A new `EventHandler` for the same method and target compares equal to the one added,
          // so the width listener is removed correctly.
          DependencyPropertyDescriptor.FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn)).RemoveValueChanged(column, new EventHandler(GridColumnWidthChanged));
        }

        UnRegisterChildEvent(obj);
      }
    }

    //[Column Resize]
    public void thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }
    /// <summary>
    /// During a drag (the thumb holds mouse capture) on a custom column, the cursor turns to No at
    /// or past the column's min or max width. Otherwise the cursor first saved in `_columCusro` is
    /// restored. Example: min 50 and width 50 shows No.
    /// </summary>
    public void thumb_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      var currentThumb = sender as Thumb;
      var column = FindParentColumn(currentThumb);
      if (column == null)
        return;
      if (currentThumb.IsMouseCaptured)
      {

        if (CustomListViewColumn.IsCustomListViewColumn(column))
        {
          var minWidth = CustomListViewColumn.GetMinWidth(column);
          var maxWidth = CustomListViewColumn.GetMaxWidth(column);

          // Only the first captured move saves the cursor, so later No cursors are never taken as
          // the original.
          if (_columCusro == null)
          {
            _columCusro = currentThumb.Cursor;
          }

          if (minWidth != null && minWidth.HasValue)
          {
            if (minWidth >= column.Width)
            {
              currentThumb.Cursor = Cursors.No;

              return;
            }
          }

          if (maxWidth != null && maxWidth.HasValue)
          {
            if (maxWidth <= column.Width)
            {
              currentThumb.Cursor = Cursors.No;
              return;
            }
          }
          currentThumb.Cursor = _columCusro;

        }
      }
    }

    /// <summary>
    /// Fixed columns are ignored, custom columns are passed to `SetRangeColumnToBounds`, and any
    /// other column's width change does nothing.
    /// </summary>
    private void GridColumnWidthChanged(object sender, EventArgs e)
    {
      GridViewColumn column = sender as GridViewColumn;

      if (CustomListViewColumn.IsFixedColumn(column))
        return;

      if (CustomListViewColumn.IsCustomListViewColumn(column))
      {
        //Resize Specific Column
        SetRangeColumnToBounds(column);
      }
    }
    #endregion
  }
}
