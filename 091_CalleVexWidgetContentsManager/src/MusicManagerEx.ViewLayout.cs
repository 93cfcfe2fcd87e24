/*
 * Switches the music manager between its Album, Artist, Genre and Track views and keeps the
 * layout, search box, selection and column sizes in step with the chosen view. A view radio
 * button, or the stored view type read at first load, picks a cover-view type. ToggleCoverView
 * then sizes the two grid rows as cover wrap view only, track list only, or a 170 px horizontal
 * cover strip above the list, and finally calls ControlSearchArea so the search combo matches that
 * layout. The refresh methods rebind the data and reapply the row filter. The splitter and size
 * handlers keep the three columns within their limits. The column-header menu attaches or detaches
 * track list columns, and the header check box runs a background check whose completion handler
 * restores the selection.
 */
using System;
using LibraryView = CalleVex.Widget.ContentsManager.MusicCoverViewType;
using LibraryMediaType = CalleVex.Media.EMediaType;
using CalleVex.Common.Util;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Microsoft.Win32;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.ContentsManager.Properties;

using AMG.Lasso;


namespace CalleVex.Widget.ContentsManager
{
	/// <summary>
	/// MusicManagerEx.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MusicManagerEx : UserControl
	{
		#region Radio Button Event

		/// <summary>
		/// Handles every view radio button; the button's Tag holds a LibraryView name, which is
		/// compared as a string. Nothing runs until AllMusic has been loaded.
		/// </summary>
		private void ViewRadioButton_Checked(object sender, RoutedEventArgs e)
		{
			RadioButton RBcurrent = e.OriginalSource as RadioButton;

			if (AllMusic == null)
				return;

			// With the All media type shown and a specific album-bar entry selected rather than
			// the "all" entry, the entry is deselected and the playlist ID reset to -1, so the new
			// view starts from the whole library.
			if (ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem != null
				&& ui_ucLibraryArea.CurrentLibraryInfo.CurrentMediaType == LibraryMediaType.All
				&& ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected == false)
			{
				this.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID = -1;
				ui_ucLibraryArea.ui_lbxAlbumListBar.SelectedItem = null;
				RefreshView();
			}

			// The album-bar reset above still happens for a button with no Tag, but nothing after
			// this line does.
			if (RBcurrent.Tag == null)
				return;

			// Layout switching runs only for the button being checked; the filter and refresh
			// after this block run for any tagged button.
			if (RBcurrent.IsChecked.Value == true)
			{
				if (RBcurrent.Tag.ToString() == LibraryView.Album.ToString() ||
				   RBcurrent.Tag.ToString() == LibraryView.Artist.ToString() ||
				   RBcurrent.Tag.ToString() == LibraryView.Genre.ToString()
				   )
				{
					IsTrackView = false;
					_trackViewSelectedIndexBackup = ui_lsvMusicList.SelectedIndex;

					// If the previous view was Track and music info changed in the meantime, the
					// cover data is rebuilt before binding; clearing the flag first makes this
					// happen only once per change.
					if (_previewSelectedViewType == SelectedCoverViewType.Track && _isChangedByMusicInfo)
					{
						_isChangedByMusicInfo = false;
						InitializeCoverViewData(true);
					}

					ToggleCoverView(ToggleCoverViewType.OnlyAlbum);

					BindCoverViewData(false);

					ChangeToWrapCoverView();
					ScrollToTopCoverTrackView();
				}
				else if (RBcurrent.Tag.ToString() == LibraryView.Track.ToString()
					)
				{
					IsTrackView = true;
					
					// Track view has no cover list to go back to, so the previous button is
					// disabled; ui_btnPrevious_Click also ignores Track.
					SetTempPlayList();

					ui_btnPrevious.IsEnabled = false;
					ToggleCoverView(ToggleCoverViewType.OnlyTrack);

					ui_lsvMusicList.SelectedIndex = _trackViewSelectedIndexBackup;
					ui_lsvMusicList.Items.Refresh();
					Focus_ui_lsvMusicList();
				}

				// The search is cleared on every switch; the tooltip changes only for Album,
				// Artist or Genre.
				ClearSearchCondition(false);

				SetPreviousButtonTooltip(RBcurrent.Tag.ToString());
			}

			SetRowFilterMusicListBySelectedCoverView();
			RefreshMusicListCollectionView();
			_previewSelectedViewType = CurrentSelectedCoverViewType;

			// Mirrors the list selection in the header check box: 12 items with 12 selected checks
			// it, 11 selected unchecks it, and an empty list (0 == 0) checks it.
			if (RBcurrent.Tag.ToString() == LibraryView.Track.ToString())
			{
				if (ui_lsvMusicList.Items.Count == ui_lsvMusicList.SelectedItems.Count)
				{
					HeaderCheckBoxSelection(true);
				}
				else
				{
					HeaderCheckBoxSelection(false);
				}
			}
		}

		/// <summary>
		/// Finds the ScrollViewer inside whichever list is visible and scrolls it to the top; the
		/// All layout is left as it is.
		/// </summary>
		public void ScrollToTopCoverTrackView()
		{
			if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyAlbum)
			{
				ScrollViewer scroll = VisualTreeSearch.GetDescendantByType(ui_lbxCoverWrapView, typeof(ScrollViewer)) as ScrollViewer;
				scroll.ScrollToTop();
			}
			else if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyTrack)
			{
				ScrollViewer scroll = VisualTreeSearch.GetDescendantByType(ui_lsvMusicList, typeof(ScrollViewer)) as ScrollViewer;
				scroll.ScrollToTop();
			}
		}

		/// <summary>
		/// Any value other than Album, Artist or Genre leaves the previous button's tooltip
		/// unchanged.
		/// </summary>
		private void SetPreviousButtonTooltip(string selectedView)
		{
			if (selectedView == LibraryView.Album.ToString())
			{
				ToolTipService.SetToolTip(ui_btnPrevious, Res.CTM_GoToAlbumList);
			}
			else if (selectedView == LibraryView.Artist.ToString())
			{
				ToolTipService.SetToolTip(ui_btnPrevious, Res.CTM_GoToArtistList);
			}
			else if (selectedView == LibraryView.Genre.ToString())
			{
				ToolTipService.SetToolTip(ui_btnPrevious, Res.CTM_GoToGenreList);
			}
		}

		#endregion

		#region Refresh & 레이아웃 Function

		/// <summary>
		/// The wrap view is refreshed only while it is the visible layout.
		/// </summary>
		public void RefreshCoverViewOnly()
		{
			if(CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyAlbum)
				ui_lbxCoverWrapView.Items.Refresh();
		}

		/// <summary>
		/// Sets the play toggle on each cover tile to show whether that cover belongs to the item
		/// now playing. DeferRefresh postpones the view refresh until the using block ends.
		/// </summary>
		public void RefreshThumbNailPlayIcon()
		{
			if (CurrentCoverViewLayoutType != ToggleCoverViewType.OnlyAlbum)
				return;

			using (ui_lbxCoverWrapView.Items.DeferRefresh())
			{
				string coverName = "";
				// Names the column of the current play item to compare with each tile's CoverName;
				// in Artist view, for example, CurrentPlayItem["Artist"] is read. Track and any
				// other view return without touching any button.
				string medaInfoNameToGet = "Album";

				switch (CurrentSelectedCoverViewType)
				{
					case SelectedCoverViewType.Album:
						medaInfoNameToGet = "Album";
						break;
					case SelectedCoverViewType.Artist:
						medaInfoNameToGet = "Artist";
						break;
					case SelectedCoverViewType.Genre:
						medaInfoNameToGet = "Genre";
						break;
					default:
						return;
				}

				// When nothing is playing, every tile's play button is unchecked.
				if (MainWnd._PlayerArea.CurrentPlayItem == null)
				{
					foreach (CoverViewItem cover in ui_lbxCoverWrapView.ItemsSource)
					{
						// ContainerFromItem returns null for items with no generated container,
						// such as virtualized tiles off screen, so those tiles are skipped.
						ListBoxItem listBoxItem =
							(ListBoxItem)ui_lbxCoverWrapView.ItemContainerGenerator.ContainerFromItem(cover);

						if (listBoxItem != null)
						{
							System.Windows.Controls.Primitives.ToggleButton playBtn =
								VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(System.Windows.Controls.Primitives.ToggleButton)) as System.Windows.Controls.Primitives.ToggleButton;

							if (playBtn != null)
							{
								playBtn.IsChecked = false;
							}
						}

					}
					return;
				}


				coverName = MainWnd._PlayerArea.CurrentPlayItem[medaInfoNameToGet].ToString();

				foreach (CoverViewItem cover in ui_lbxCoverWrapView.ItemsSource)
				{
					ListBoxItem listBoxItem =
						(ListBoxItem)ui_lbxCoverWrapView.ItemContainerGenerator.ContainerFromItem(cover);
					if (listBoxItem != null)
					{
						System.Windows.Controls.Primitives.ToggleButton playBtn =
							VisualTreeSearch.GetDescendantByType(listBoxItem, typeof(System.Windows.Controls.Primitives.ToggleButton))
								as System.Windows.Controls.Primitives.ToggleButton;

						if (playBtn != null)
						{
							// Only tiles whose CoverName equals the playing item's value are
							// checked; if "Blue" is playing in Album view, only the "Blue" tile
							// turns on.
							if (cover.CoverName.CompareTo(coverName) == 0)
							{
								playBtn.IsChecked = true;
							}
							else
							{
								playBtn.IsChecked = false;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Optionally re-reads the music table, then lays out the view for whichever radio button
		/// is checked. RequeryTable is passed on to BindCoverViewData. The method ends by applying
		/// the filter, refreshing the list and showing the empty-library guide if needed.
		/// </summary>
		public void RefreshCoverViewLayout(bool RequeryTable)
		{
			if (RequeryTable)
				BindMusicData();

			if (ui_rdbAlbum.IsChecked == true ||
			   ui_rdbArtist.IsChecked == true ||
			   ui_rdbGenre.IsChecked == true)
			{
				ToggleCoverView(ToggleCoverViewType.OnlyAlbum);
				BindCoverViewData(RequeryTable);
				ChangeToWrapCoverView();
			}
			else if (ui_rdbTrack.IsChecked.Value == true)
			{
				ToggleCoverView(ToggleCoverViewType.OnlyTrack);
			}

			SetRowFilterMusicListBySelectedCoverView();
			RefreshMusicListCollectionView();
			ShowInfoGuideWhenNoMusicExist();
		}

		/// <summary>
		/// Only re-reads the table when asked; it changes no layout.
		/// </summary>
		public void RefreshCoverViewLayoutToggleLayoutCurrentType(bool RequeryTable)
		{
			if (RequeryTable)
				BindMusicData();
		}

		/// <summary>
		/// Row 0 holds the cover view and row 1 the track list. OnlyAlbum gives all the height to
		/// row 0 and shows the thumbnail slider, OnlyTrack does the reverse, and any other value
		/// gives row 0 a fixed 170 px with the rest going to row 1.
		/// </summary>
		public void ToggleCoverView(ToggleCoverViewType toggleType)
		{
			if (toggleType == ToggleCoverViewType.OnlyAlbum)
			{
				ui_grdRegistered.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
				ui_grdRegistered.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Pixel);
				ui_sldThumbnail.Visibility = Visibility.Visible;
			}
			else if (toggleType == ToggleCoverViewType.OnlyTrack)
			{
				ui_grdRegistered.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Pixel);
				ui_grdRegistered.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
				ui_sldThumbnail.Visibility = Visibility.Collapsed;
			}
			else
			{
				double tileDataViewHeight = 170d;
				ui_grdRegistered.RowDefinitions[0].Height = new GridLength(tileDataViewHeight);
				ui_grdRegistered.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
				ui_sldThumbnail.Visibility = Visibility.Collapsed;
			}
			// Forces a measure pass so that later code, such as the ScrollViewer lookup, sees the
			// new row sizes.
			ui_grdRegistered.UpdateLayout();

			ControlSearchArea();
		}

		/// <summary>
		/// In the wrap layout of a grouped view, the search combo is locked to a fixed index per
		/// view (Album 3, Artist 2, Genre 4). Otherwise it is set to index 0 and enabled. In the
		/// All layout it is not touched.
		/// </summary>
		private void ControlSearchArea()
		{
			if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyAlbum)
			{
				if (CurrentSelectedCoverViewType == SelectedCoverViewType.Album)
				{
					ui_cbbSearch.SelectedIndex = 3;
					ui_cbbSearch.IsEnabled = false;
				}
				else if (CurrentSelectedCoverViewType == SelectedCoverViewType.Artist)
				{
					ui_cbbSearch.SelectedIndex = 2;
					ui_cbbSearch.IsEnabled = false;
				}
				else if (CurrentSelectedCoverViewType == SelectedCoverViewType.Genre)
				{
					ui_cbbSearch.SelectedIndex = 4;
					ui_cbbSearch.IsEnabled = false;
				}
				else
				{
					ui_cbbSearch.SelectedIndex = 0;
					ui_cbbSearch.IsEnabled = true;
				}
			}
			else if (CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyTrack)
			{
				ui_cbbSearch.SelectedIndex = 0;
				ui_cbbSearch.IsEnabled = true;
			}
		}

		#endregion

		#region Event & function by Control

		/// <summary>
		/// Loaded can fire again when the control is re-added to the tree, so the body runs only
		/// once. It restores the stored view type, defaulting to the wrap layout unless the stored
		/// type is Track, and subscribes to SizeChanged once.
		/// </summary>
		private void thisUC_Loaded(object sender, RoutedEventArgs e)
		{
			if (_isInitialized == true)
				return;

			_isInitialized = true;

			SelectedCoverViewType currentCoverViewType = GetCoverViewTypeFromRegistry();
			ToggleCoverViewType toggleType = ToggleCoverViewType.OnlyAlbum;

			if (currentCoverViewType == SelectedCoverViewType.Album)
				ui_rdbAlbum.IsChecked = true;
			else if (currentCoverViewType == SelectedCoverViewType.Artist)
				ui_rdbArtist.IsChecked = true;
			else if (currentCoverViewType == SelectedCoverViewType.Genre)
				ui_rdbGenre.IsChecked = true;
			else if (currentCoverViewType == SelectedCoverViewType.Track)
			{
				ui_rdbTrack.IsChecked = true;
				toggleType = ToggleCoverViewType.OnlyTrack;
			}

			ToggleCoverView(toggleType);
			ChangeToWrapCoverView();

			this.SizeChanged += new SizeChangedEventHandler(MusicManagerEx_SizeChanged);
		}

		/// <summary>
		/// When the splitter is dragged right while the center column is already at its minimum,
		/// the left column takes whatever space is left over, so the center is not squeezed. For
		/// example, total 1000, right 300 and center 200 give a left width of 500. Marking the
		/// event handled stops the default resize.
		/// </summary>
		private void GridSplitter_DragDelta_Left(object sender, DragDeltaEventArgs e)
		{
			if (0 < e.HorizontalChange && ui_cldCenter.ActualWidth <= ui_cldCenter.MinWidth)
			{
				ui_cldLeft.Width = new GridLength(
					(this.ActualWidth - ui_cldRight.ActualWidth - ui_cldCenter.ActualWidth));
				e.Handled = true;
			}
		}
		/// <summary>
		/// A positive HorizontalChange moves the splitter right and shrinks the right column. The
		/// drag is ignored if the right column would reach 0 or below.
		/// </summary>
		private void GridSplitter_DragDelta_Right(object sender, DragDeltaEventArgs e)
		{
			if ((ui_cldRight.ActualWidth - e.HorizontalChange) <= 0)
				return;

			// The right column follows the drag only while the center column would stay above its
			// minimum width.
			if (ui_cldCenter.ActualWidth + e.HorizontalChange > ui_cldCenter.MinWidth)
			{
				ui_cldRight.Width = ui_cldRight.ActualWidth - e.HorizontalChange;
			}

			// When dragging left would push the center column to its minimum, the right column is
			// clamped to total − left − center minimum; for example, 1000 − 300 − 200 gives 500.
			if (0 > e.HorizontalChange && ui_cldCenter.ActualWidth + e.HorizontalChange <= ui_cldCenter.MinWidth)
			{
				ui_cldRight.Width = this.ActualWidth - ui_cldLeft.ActualWidth - ui_cldCenter.MinWidth;
			}
		}
		/// <summary>
		/// xChange is positive when the control shrinks; for example, 1200 to 1100 gives 100. The
		/// handler acts only while the center column is at its minimum, taking the change from the
		/// right column down to its minimum and then from the left.
		/// </summary>
		private void MusicManagerEx_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			double xChange = e.PreviousSize.Width - e.NewSize.Width;

			if (ui_cldCenter.ActualWidth <= ui_cldCenter.MinWidth)
			{
				if (ui_cldRight.ActualWidth <= ui_cldRight.MinWidth)
				{
					try
					{
						// The GridLength constructor throws on a negative value, so if the left
						// column cannot absorb the change, it falls back to its MinWidth.
						ui_cldLeft.Width = new GridLength(ui_cldLeft.ActualWidth - xChange);
					}
					catch
					{
						ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth);
					}
				}
				else
				{
					double changeValue = ui_cldRight.ActualWidth - xChange;

					// When the right column would fall to its minimum or below, it is pinned there
					// and the left width is recomputed. The left width is then capped so the three
					// columns fit in ActualWidth, and reset to MinWidth if it exceeds MaxWidth.
					if (changeValue <= ui_cldRight.MinWidth)
					{
						ui_cldRight.Width = ui_cldRight.MinWidth;

						if (changeValue > 0)
						{
							ui_cldLeft.Width = new GridLength(ui_cldLeft.ActualWidth -
															  (changeValue - ui_cldRight.MinWidth));
						}
						else
						{
							ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth);

						}

						double nonViewWidth = ui_cldCenter.ActualWidth + ui_cldRight.Width;
						if (ui_cldLeft.Width.Value >= this.ActualWidth - nonViewWidth)
						{
							ui_cldLeft.Width = new GridLength(this.ActualWidth - nonViewWidth);
						}

						if (ui_cldLeft.Width.Value > ui_cldLeft.MaxWidth)
						{
							ui_cldLeft.Width = new GridLength(ui_cldLeft.MinWidth);
						}
					}
					else
					{
						// In the example above, right 400 gives changeValue 300, which becomes the
						// new right width unless it exceeds MaxWidth, in which case the right
						// column resets to MinWidth.
						if (changeValue > ui_cldRight.MaxWidth)
						{
							ui_cldRight.Width = ui_cldRight.MinWidth;
							return;
						}
						else
						{
							ui_cldRight.Width = changeValue;
						}
					}
				}
			}
		}

		#endregion

		#region Music Manager Length Set Event

		/// <summary>
		/// The menu item is chosen by comparing its header text with the localized resource
		/// strings; any other header does nothing.
		/// </summary>
		private void MusicManagerEx_Click(object sender, RoutedEventArgs e)
		{
			if ((sender as MenuItem).Header.ToString().CompareTo(Res.CTM_ResetColumn) == 0)
			{

				this._trackListContextManager.ResetColumns();
			}
			else if ((sender as MenuItem).Header.ToString().CompareTo(Res.CTM_AutoSizeColumn) == 0)
			{
				this._trackListContextManager.AutoSizeColumnsWidth();
			}
		}

		/// <summary>
		/// Attaches the column named by the checked menu header, lays the list out so the new cells
		/// exist, and re-registers the child events on the list before hooking the header
		/// right-click handlers.
		/// </summary>
		private void ui_cmnuColumnHeaderContexMenu_Checked(object sender, RoutedEventArgs e)
		{
			MenuItem currentMenuItem = sender as MenuItem;

			this._trackListContextManager.AttachColumn(currentMenuItem.Header.ToString());
			this.ui_lsvMusicList.UpdateLayout();
			this.UnRegisterChildEvent(ui_lsvMusicList);
			this.RegisterChildEvent(ui_lsvMusicList);

			this.ui_lsvMusicListColumnPreviewMouseRightButtonDown();
		}

		/// <summary>
		/// Hooks right-click on every column header. A header that is not already a
		/// GridViewColumnHeader is wrapped in one, with the old header becoming its content, so the
		/// handler has an element to attach to.
		/// </summary>
		private void ui_lsvMusicListColumnPreviewMouseRightButtonDown()
		{
			if (this.ui_grdView != null)
			{
				foreach (GridViewColumn column in this.ui_grdView.Columns)
				{
					if (column.Header.GetType().ToString().Contains("GridViewColumnHeader"))
						(column.Header as GridViewColumnHeader).PreviewMouseRightButtonDown +=
							new MouseButtonEventHandler(MusicManagerEx_PreviewMouseRightButtonDown);
					else
					{
						GridViewColumnHeader colheader = new GridViewColumnHeader();
						colheader.Content = column.Header;
						column.Header = colheader;

						(column.Header as GridViewColumnHeader).PreviewMouseRightButtonDown +=
							new MouseButtonEventHandler(MusicManagerEx_PreviewMouseRightButtonDown);
					}
				}
			}
		}

		/// <summary>
		/// Removing a newly created delegate works because delegates with the same target and
		/// method compare equal. Headers are wrapped here exactly as in the attach version.
		/// </summary>
		private void ui_lsvMusicListColumnUnPreviewMouseRightButtonDown()
		{
			if (this.ui_grdView != null)
			{
				foreach (GridViewColumn column in this.ui_grdView.Columns)
				{
					if (column.Header.GetType().ToString().Contains("GridViewColumnHeader"))
						(column.Header as GridViewColumnHeader).PreviewMouseRightButtonDown -=
							new MouseButtonEventHandler(MusicManagerEx_PreviewMouseRightButtonDown);
					else
					{
						GridViewColumnHeader colheader = new GridViewColumnHeader();
						colheader.Content = column.Header;
						column.Header = colheader;

						(column.Header as GridViewColumnHeader).PreviewMouseRightButtonDown -=
							new MouseButtonEventHandler(MusicManagerEx_PreviewMouseRightButtonDown);
					}
				}
			}
		}

		private void ui_cmnuColumnHeaderContexMenu_Unchecked(object sender, RoutedEventArgs e)
		{
			MenuItem currentMenuItem = sender as MenuItem;

			this._trackListContextManager.DetachColumn(currentMenuItem);
			this.ui_lsvMusicList.UpdateLayout();
			this.UnRegisterChildEvent(ui_lsvMusicList);
			this.RegisterChildEvent(ui_lsvMusicList);

			this.ui_lsvMusicListColumnUnPreviewMouseRightButtonDown();
		}

		#endregion

		#region Main Music List - CoverViewWrapped

		/// <summary>
		/// While the left button is held over the cover tiles, checks that every file in the
		/// selected covers still exists on disk. Missing files are deleted from the library, the
		/// view is refreshed, and one message is shown.
		/// </summary>
		private void CoverWrapViewItem_MouseMove(object sender, MouseEventArgs e)
		{

			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (ui_lbxCoverWrapView.SelectedItems.Count <= 0)
					return;
				else
				{
					List<string> deleteFileList = new List<string>();

					foreach (CoverViewItem cItem in ui_lbxCoverWrapView.SelectedItems)
					{
						// A selected cover with no rows stops the scan of all remaining selected
						// covers, not just that one.
						if (cItem.ContainedRows == null || cItem.ContainedRows.Length == 0)
							break;

						foreach (DataRow row in cItem.ContainedRows)
						{
							if (!System.IO.File.Exists(row["FilePath"].ToString()))
								deleteFileList.Add(row["FilePath"].ToString());
						}
					}

					if (deleteFileList.Count > 0)
					{
						foreach (string file in deleteFileList)
						{
							DeleteMusicFile(file, true, false, null);
						}

						RefreshView();

						WidgetEventAgent.MessageBoxPopup(this,
									TypedMessagePanel.MessageType.Information,
									Res.CTM_MSG_FileNotExistInSelectedFiles,
									Res.CMN_Confirm, MessageBoxOption.OKButton);

						deleteFileList.Clear();
					}
				}
			}
		}

		#endregion

		#region Horizon CoverView Select

		private void ui_lbxCoverWrapView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Double clicks are swallowed while the worker flag is set.
			if (_isWrokingThreading)
			{
				e.Handled = true;
				return;
			}

			CoverViewItem tempCVItemToSelect = (CoverViewItem)ui_lbxCoverHorizontalView.SelectedItem;

			OpenViewTypePage();

			if (ui_lbxCoverHorizontalView.SelectedIndex == -1 && tempCVItemToSelect != null) // Open할 때 SelectedIndex 잃어버리므로 다시 붙인다.
			{
				var records = ui_lbxCoverHorizontalView.ItemsSource as ObservableCollection<CoverViewItem>;
				// Finds the saved item again by CoverName. SingleOrDefault returns null when
				// nothing matches and throws if two covers share the name.
				var single = records.SingleOrDefault(cvItem => cvItem.CoverName == tempCVItemToSelect.CoverName);

				ui_lbxCoverHorizontalView.SelectedItem = single;
			}

			GoToIndexOfHorizontalViewListBox(ui_lbxCoverHorizontalView.SelectedIndex);
		}

		/// <summary>
		/// Opens the horizontal strip for grouped views: search is disabled, the layout switches to
		/// All, and the horizontal cover view is shown. ui_btnPrevious_Click undoes these steps.
		/// </summary>
		public void OpenViewTypePage()
		{
			if (CurrentSelectedCoverViewType == SelectedCoverViewType.Track)
			{
				return;
			}
			else
			{
				EnableSearchCondition(false);

				if (CurrentCoverViewLayoutType != ToggleCoverViewType.All)
				{
					ToggleCoverView(ToggleCoverViewType.All);
				}

				ChangeToHorizonCoverView();
			}
		}

		/// <summary>
		/// Returns false once the All layout is already open.
		/// </summary>
		public bool CanOpenViewTypePage()
		{
			if (CurrentCoverViewLayoutType == ToggleCoverViewType.All)
				return false;

			return true;
		}

		public bool IsCanOpenMenu()
		{
			// Allows the menu only when no more than one cover is selected.
			if (ui_lbxCoverWrapView.SelectedItems.Count > 1)
				return false;

			return true;
		}

		public Visibility VisibleOpenViewMenu()
		{
			if (CurrentCoverViewLayoutType == ToggleCoverViewType.All)
				return Visibility.Collapsed;

			return Visibility.Visible;
		}

		#endregion

		#region Music List - HeaderCheckBoxColumn

		/// <summary>
		/// Stops the check box from toggling during a scan or delete; Click repeats the guard for
		/// other ways of triggering it.
		/// </summary>
		private void ui_chbColumnHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.MainWnd.IsWorkingScan || this.MainWnd.IsWorkingDelete)
				e.Handled = true;
		}

		private void ui_chbColumnHeader_Click(object sender, RoutedEventArgs e)
		{
			if (this.MainWnd.IsWorkingScan || this.MainWnd.IsWorkingDelete)
				return;

			CheckBox chb = sender as CheckBox;
			// Copies the list items into a snapshot that is handed to the worker.
			ArrayList checkItemList = new ArrayList(ui_lsvMusicList.Items);

			// Only an empty list makes this return false; the selection below is still applied.
			if (StartThreadPlayCheck(checkItemList, chb.IsChecked.Value) == false)
				e.Handled = true;

			if (chb.IsChecked == true)
				this.ui_lsvMusicList.SelectAll();
			else
				this.ui_lsvMusicList.UnselectAll();
		}

		/// <summary>
		/// Track List의 전체 체크, 전체 체크해제 시 SelectedItem, SelectedIndex 변경
		/// </summary>
		public bool StartThreadPlayCheck(ArrayList list, bool isCheck)
		{
			// An empty list returns false before the overlay is shown or the flag is set.
			// _isCalledByAllCheck stays true until the completion handler clears it.
			if (list.Count == 0)
				return false;

			_isCalledByAllCheck = true;


			BackgroundWorker bgWorker = new BackgroundWorker();

			ui_checkWaitingAni.WaitMessage = Res.CTM_UpdatingChecking;
			ui_grdChecking.Visibility = Visibility.Visible;

			// CheckParam carries whether a user playlist is selected, the target check state and
			// the item snapshot.
			CheckParam checkParam = new CheckParam(IsUserPlayListSelected(), isCheck);
			checkParam.Items = list;

			bgWorker.DoWork += new DoWorkEventHandler(bgCheckWorker_DoWork);
			bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgCheckWorker_RunWorkerCompleted);

			bgWorker.RunWorkerAsync(checkParam);
			return true;
		}

		private void bgCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Dispatcher.Invoke runs the update synchronously on the UI thread.
			_isCalledByAllCheck = false;

			this.Dispatcher.Invoke(
				System.Windows.Threading.DispatcherPriority.Normal,
				new Action(() =>
				{
					ui_grdChecking.Visibility = Visibility.Collapsed;

					// For a user playlist, the FilePaths of the selected rows are saved before the
					// playlist table is re-queried, and the rows are then reselected by path.
					// Other views only refresh the collection view.
					if (IsUserPlayListSelected())
					{
						ArrayList selectedItems = new ArrayList();
						foreach (DataRowView rowView in ui_lsvMusicList.SelectedItems)
						{
							selectedItems.Add(rowView["FilePath"].ToString());
						}

						MainWnd.ui_ucLibraryArea.ReQueryUserPlayListTable(MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList);
						SelectItemsInMusicList(selectedItems);
					}
					else
					{
						RefreshMusicListCollectionView();
					}
				})
			 );
		}

		#region 작업 중 Abort 소요 시간이 오래 걸리므로 delete 시키지 않는다.
		private void bgCheckWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			
		}
		#endregion

		#endregion

		#region AlbumInfo

		/// <summary>
		/// Goes back from the horizontal strip to the wrap layout and re-enables search. Track view
		/// has nowhere to go back to.
		/// </summary>
		private void ui_btnPrevious_Click(object sender, RoutedEventArgs e)
		{
			// 뒤로가기
			if (CurrentSelectedCoverViewType == SelectedCoverViewType.Track)
			{
				return;
			}
			else
			{
				if (CurrentCoverViewLayoutType != ToggleCoverViewType.OnlyAlbum)
				{
					ToggleCoverView(ToggleCoverViewType.OnlyAlbum);
				}

				ChangeToWrapCoverView();

				EnableSearchCondition(true);
			}
		}

		#endregion

		#region Get Metadata

		/// <summary>
		/// Returns null for a null playlist. The list's own RowFilter is cleared first. The
		/// returned table's DefaultView shows only rows where IsManaged is true.
		/// </summary>
		public DataTable GetPlayListMusics(PlayListProperty selectedPlayList)
		{
			if (selectedPlayList == null)
				return null;

			int currentID = selectedPlayList.DBLinkID;
			string currentTitle = selectedPlayList.Title;

			DataView ds = ui_lsvMusicList.ItemsSource as DataView;

			ds.RowFilter = null;

			DataTable curDataTable = null;
			curDataTable = DBManager.Instance.GetPlayListItemsTable(currentID, DBManager._tableEnum.Merge, currentTitle);

			curDataTable.DefaultView.RowFilter = "IsManaged = true";

			return curDataTable;
		}

		/// <summary>
		/// Uses the playlist currently selected in the library area.
		/// </summary>
		DataTable GetMusics()
		{
			if (LibraryMusicData == null)
				return null;

			DataTable curDataTable = null;
			PlayListProperty curPL = ui_ucLibraryArea.CurrentSelectedPlayList;

			curDataTable = GetMusics(curPL);

			return curDataTable;
		}

		public DataTable GetMusics(PlayListProperty curPL)
		{
			if (LibraryMusicData == null)
				return null;

			DataTable curDataTable = null;

			// All, History and the Favorite smart playlist return the whole AllMusic table. Other
			// playlists are loaded from the library area's currently selected playlist rather than
			// from curPL.
			if (LibraryMusicData.IsAllSelected || curPL.PlayListType == (int)PlayListProperty.EPlayListType.History ||
				curPL.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList_Favorite)
				curDataTable = this.AllMusic;
			else
			{
				curDataTable = GetPlayListMusics(ui_ucLibraryArea.CurrentSelectedPlayList);
			}

			return curDataTable;
		}

		#endregion

		#region Two-Pass 이퀄라이저 condition

		/// <summary>
		/// Maps indexes 0 to 11 to equalizer resource strings; for example, 5 gives
		/// CTM_EqualizerBalad. Any other index gives Normal.
		/// </summary>
		private string GetEqualizerStringFromIndex(int nIndex)
		{
			string EqualizerString = Res.CTM_EqualizerNormal;

			switch (nIndex)
			{
				case 0:
					EqualizerString = Res.CTM_EqualizerNormal;
					break;
				case 1:
					EqualizerString = Res.CTM_EqualizerStudio;
					break;
				case 2:
					EqualizerString = Res.CTM_EqualizerRock;
					break;
				case 3:
					EqualizerString = Res.CTM_EqualizeClassical;
					break;
				case 4:
					EqualizerString = Res.CTM_EqualizeJazz;
					break;
				case 5:
					EqualizerString = Res.CTM_EqualizerBalad;
					break;
				case 6:
					EqualizerString = Res.CTM_EqualizerClub;
					break;
				case 7:
					EqualizerString = Res.CTM_EqualizerRNB;
					break;
				case 8:
					EqualizerString = Res.CTM_EqualizerDance;
					break;
				case 9:
					EqualizerString = Res.CTM_EqualizerCafe;
					break;
				case 10:
					EqualizerString = Res.CTM_EqualizerConcert;
					break;
				case 11:
					EqualizerString = Res.CTM_EqualizerChurch;
					break;
				default:
					EqualizerString = Res.CTM_EqualizerNormal;
					break;
			}

			return EqualizerString;
		}

		#endregion
	}
}
