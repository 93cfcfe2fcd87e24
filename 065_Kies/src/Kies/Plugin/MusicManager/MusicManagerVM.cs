using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.ContentsManagerLib;
using Kies.Plugin.MusicManager.Properties;
using Kies.Plugin.MusicManager.Views;
using Kies.UI.Dialogs;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;


namespace Kies.Plugin.MusicManager
{
	public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
	{
		private RelayCommand _ViewMusicInfoCommand;

		public ICommand ViewMusicInfoCommand
		{
			get
			{
				if (_ViewMusicInfoCommand == null)
				{
					_ViewMusicInfoCommand = new RelayCommand(ViewMusicInfoCommand_Execute, p => ViewMusicInfoCommand_CanExecuted());
				}
				return _ViewMusicInfoCommand;
			}
		}

		/// <summary>
		/// 버튼 활성화 조건을 체크하여 bool값으로 return합니다
		/// </summary>
		/// <returns></returns>
		public bool ViewMusicInfoCommand_CanExecuted()
		{
			if (SelectedItems != null && SelectedItems.Count > 0)
			{
				return true;
			}
			return false;
		}

		bool _isItemTableRowChanged = false;

		/// <summary>
		/// Execute the command.
		/// </summary>
		/// <param name="sender">Values passed from the command. It passes itself by default.</param>
		public void ViewMusicInfoCommand_Execute(object sender)
		{
			if (SelectedItems != null && SelectedItems.Count > 0)
			{
				// Only the first selected file is checked with the second argument set to true;
				// the other rows are checked with the one-argument overload. The result is not
				// used, so this command never changes any data.
				bool retVal = CheckFileExist(GetFilePath(SelectedItems[0] as DataRowView), true);
				foreach (DataRowView row in SelectedItems)
				{
					CheckFileExist(GetFilePath(row));
				}
			}
		}


		DataRow _previousChangedRow;

		#region ViewMusicInfoCommand Progress
		private void vm_MusicInfoUpdateAborted(int totalCount, int successCount, int failCount, int ignoreCount)
		{
			ShowLoadingAnimation = false;
		}

		private void vm_MusicInfoUpdateCompleted(int totalCount, int successCount, int failCount, int ignoreCount)
		{
			ShowLoadingAnimation = false;
		}
		#endregion

		#region RateStar Related
		private void SetRating(int count)
		{
			if (SelectedItems != null)
			{
				if (SelectedItems.Count > 0)
				{
					// The first selected file gets the check with the second argument set to true,
					// and its result decides whether any rating happens. Each remaining row is
					// then checked again with the one-argument overload.
					bool retVal = CheckFileExist(GetFilePath(SelectedItems[0] as DataRowView), true);
					foreach (DataRowView row in SelectedItems)
					{
						CheckFileExist(GetFilePath(row));
					}

					// It means the first file exists and there is no notication
					if (!retVal)
						return;
				}

				// This loop also runs when SelectedItems is empty and then does nothing. A row
				// whose file is missing is skipped, so a partial selection can still be rated.
				foreach (DataRowView row in SelectedItems)
				{
					if(CheckFileExist(GetFilePath(row)))
						SetRating(row, count);
				}
			}
			else if (SelectedItem != null)
			{
				bool retVal = CheckFileExist(GetFilePath(SelectedItem as DataRowView), true);
				if (!retVal)
					return;
				SetRating(SelectedItem as DataRowView, count);
			}
		}

		/// <summary>
		/// Writes the rating into the row and flushes the whole table once per row, so rating N
		/// songs calls UpdateTable N times.
		/// </summary>
		private void SetRating(DataRowView selectedItem, int rate)
		{
			DataRowView row = selectedItem;
			row.Row["Rating"] = rate;
			MyContentsDB.UpdateTable();
		}

		#endregion

		private bool _IsEmptyPlaceSelected = false;

		public bool IsEmptyPlaceSelected
		{
			get
			{
				return _IsEmptyPlaceSelected;
			}
			set
			{
				if (_IsEmptyPlaceSelected != value)
				{
					_IsEmptyPlaceSelected = value;

					OnPropertyChanged("IsEmptyPlaceSelected");
				}
			}
		}
		private DataRowView _CurrentPlayRow = null;



		public DataRowView CurrentPlayRow
		{
			get
			{
				return _CurrentPlayRow;
			}
			set
			{
				if (_CurrentPlayRow != value)
				{
					_CurrentPlayRow = value;

					OnPropertyChanged("CurrentPlayRow");
				}
			}
		}



		private RelayCommand _RateStarCommand;

		/// <summary>
		/// set the star rating to the selected items
		/// </summary>
		/// <param name="sender">the selected item in the rating menu in the context menu. Its value is from 1 to 5.</param>
		public ICommand RateStarCommand
		{
			get
			{
				if (_RateStarCommand == null)
				{
					_RateStarCommand = new RelayCommand(RateStarCommand_Execute, RateStarCommand_Execute_CanExecute);
				}
				return _RateStarCommand;
			}
		}

		public bool RateStarCommand_Execute_CanExecute(object sender)
		{
			if (SelectedItem == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The rating comes in as the command parameter string. A value that does not parse, or a
		/// null one, does nothing. A value such as "3" rates the selection 3; the range is not
		/// checked here.
		/// </summary>
		public void RateStarCommand_Execute(object sender)
		{
			int count = 0;
			bool success = Int32.TryParse(sender as string, out count);
			if (success)
			{
				SetRating(count);
			}
		}

		#region  Lyrics
		private RelayCommand _RegisterLyricsCommand;

		public ICommand RegisterLyricsCommand
		{
			get
			{
				if (_RegisterLyricsCommand == null)
				{
					_RegisterLyricsCommand = new RelayCommand(RegisterLyricsCommand_Execute, RegisterLyricsCommand_CanExecute);
				}
				return _RegisterLyricsCommand;
			}
		}

		/// <summary>
		/// Enabled when the lyrics service is available and at least one selected file has no
		/// lyrics in the lyrics store. With two songs of which one already has lyrics, this returns
		/// true.
		/// </summary>
		public bool RegisterLyricsCommand_CanExecute(object sender)
		{
			string filepath = "";

			if (SelectedItem == null)
				return false;

			if (!(Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable))
				return false;

			// A single selection is read from SelectedItem and not from SelectedItems[0]. If
			// SelectedItems is null while SelectedItem is set, this line throws.
			if (SelectedItems.Count == 1)
			{
				filepath = (SelectedItem as DataRowView).Row["FilePath"].ToString();

				if (!(Plugin.PluginHost.LyricsHelper.Lyrics.HasLyrics(filepath)))
					return true;
				else
					return false;
			}
			else if (SelectedItems.Count > 1)
			{
				foreach (DataRowView drv in SelectedItems)
				{
					filepath = drv["FilePath"].ToString();

					if (!(Plugin.PluginHost.LyricsHelper.Lyrics.HasLyrics(filepath)))
						return true;
				}
				return false;
			}

			else
				return false;
		}

		public void RegisterLyricsCommand_Execute(object sender)
		{
			if (SelectedItems != null)
			{
				// The first-file check aborts adding lyrics for the whole selection, but files
				// missing further down the list do not stop AddLyrics.
				if (SelectedItems.Count >= 1)
				{
					bool retVal = CheckFileExist(GetFilePath(SelectedItems[0] as DataRowView), true);
					foreach (DataRowView row in SelectedItems)
					{
						CheckFileExist(GetFilePath(row));
					}

					// It means the first file exists and there is no notication
					if (!retVal)
						return;
				}
				AddLyrics();
			}
		}

		private RelayCommand _ViewLyricsCommand;

		public ICommand ViewLyricsCommand
		{
			get
			{
				if (_ViewLyricsCommand == null)
				{
					_ViewLyricsCommand = new RelayCommand(ViewLyricsCommand_Execute, ViewLyricsCommand_CanExecute);
				}
				return _ViewLyricsCommand;
			}
		}

		/// <summary>
		/// Any exception from the metadata or lyrics lookup disables the command and does not
		/// propagate to the UI.
		/// </summary>
		public bool ViewLyricsCommand_CanExecute(object sender)
		{
			AudioMetadata metadata = null;

			try
			{
				if (SelectedItem == null)
					return false;

				// Viewing lyrics works only for a single song and only while the lyrics service is
				// available.
				if (((SelectedItems.Count > 1) || (!(Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable))))
				{
					return false;
				}

				string filepath = (SelectedItem as DataRowView).Row["FilePath"].ToString();

				// Lyrics held by the lyrics store take precedence; the lyrics embedded in the
				// file's audio metadata are read only as a fallback.
				if (Plugin.PluginHost.LyricsHelper.Lyrics.HasLyrics(filepath))
					return true;

				Plugin.PluginHost.MetadataManager.GetAudioMetadata(filepath, out metadata);

				if ((metadata != null) && (!(string.IsNullOrEmpty(metadata.Lyrics))))
				{
					return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
		}

		public void ViewLyricsCommand_Execute(object sender)
		{
			AudioMetadata metadata = null;

			if (SelectedItem != null)
			{
				DataRow row = (SelectedItem as DataRowView).Row;
				bool retVal = CheckFileExist(GetFilePath(row), true);

				// It means the first file exists and there is no notication
				if (!retVal)
					return;

				LyricsView view = new LyricsView();
				LyricsViewVM vm = new LyricsViewVM(Plugin, MyContentsDB, SelectedItem, true);

				string artist = row["Artist"].ToString();
				string albumName = row["Album"].ToString();
				string title = row["Title"].ToString();
				string path = row["FilePath"].ToString();

				Plugin.PluginHost.MetadataManager.GetAudioMetadata(path, out metadata);
				string lyrics = string.Empty;

				if (Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable)
				{
					// GetFullLyrics fills lyrics by ref. If the service is unavailable, lyrics
					// stays empty and the metadata fallback below is used.
					Plugin.PluginHost.LyricsHelper.Lyrics.GetFullLyrics(path, ref lyrics);
					vm.Lyrics = Plugin.PluginHost.LyricsHelper.Lyrics;
				}

				if (string.IsNullOrEmpty(lyrics))
				{
					// lyrics is null or empty here. It falls back to metadata only when lyrics is
					// exactly "" and the metadata lyrics are not "". A null lyrics string, or
					// empty metadata lyrics, shows the no-lyrics message instead.
					if ((lyrics == "") && (metadata.Lyrics != ""))
					{
						lyrics = metadata.Lyrics;
					}
					else
					{
						KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_NOLyrics, Res.MNU_Notice);
						return;
					}
				}

				vm.ViewTitle = string.Format("{0} - {1}", title, artist);
				vm.LyricText = lyrics;
				view.DataContext = vm;

				// Three fixed dialog rectangles: 612x725, 442x505 and 337x333; the view opens at the
				// middle one and shrinks no further than the smallest.
				DialogSize size = new DialogSize(new Rect(0, 0, 612, 725), new Rect(0, 0, 442, 505), new Rect(0, 0, 337, 333));
				view.Width = size.NormalRect.Width;
				view.Height = size.NormalRect.Height;
				view.MinWidth = size.MinRect.Width;
				view.MinHeight = size.MinRect.Height;
				KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_ViewLyrics, true, false, true, false);
				
				Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.ViewLyrics);
			}
		}

		private RelayCommand _DeleteLyricsCommand;

		public ICommand DeleteLyricsCommand
		{
			get
			{
				if (_DeleteLyricsCommand == null)
				{
					_DeleteLyricsCommand = new RelayCommand(DeleteLyricsCommand_Execute, DeleteLyricsCommand_CanExecute);
				}
				return _DeleteLyricsCommand;
			}
		}

		/// <summary>
		/// Unlike the view check, metadata lyrics are considered only for a single selection. With
		/// several songs selected, only lyrics in the lyrics store enable deletion.
		/// </summary>
		public bool DeleteLyricsCommand_CanExecute(object sender)
		{
			AudioMetadata metadata = null;
			string filepath = "";

			if (SelectedItem == null)
				return false;

			if (!(Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable))
				return false;

			if (SelectedItems.Count == 1)
			{
				filepath = (SelectedItem as DataRowView).Row["FilePath"].ToString();

				if (Plugin.PluginHost.LyricsHelper.Lyrics.HasLyrics(filepath))
					return true;

				Plugin.PluginHost.MetadataManager.GetAudioMetadata(filepath, out metadata);

				if ((metadata != null) && (!(string.IsNullOrEmpty(metadata.Lyrics))))
				{
					return true;
				}

				return false;
			}
			else if (SelectedItems.Count > 1)
			{
				foreach (DataRowView drv in SelectedItems)
				{
					filepath = drv["FilePath"].ToString();

					if (Plugin.PluginHost.LyricsHelper.Lyrics.HasLyrics(filepath))
						return true;
				}
				return false;
			}
			else
				return false;
		}

		public void DeleteLyricsCommand_Execute(object sender)
		{
			if (SelectedItems != null)
			{
				if (SelectedItems.Count > 0)
				{
					bool retVal = CheckFileExist(GetFilePath(SelectedItems[0] as DataRowView), true);
					foreach (DataRowView row in SelectedItems)
					{
						CheckFileExist(GetFilePath(row));
					}

					// It means the first file exists and there is no notication
					if (!retVal)
						return;
				}
				// The user confirms after the file check. Cancel is recorded as a declined delete
				// action before returning, and OK is recorded as completed after RemoveLyrics.
				MessageBoxResult result = KiesMessageBox.Show(Res.MSG_SelectLyricsDelete, Res.MNU_Delete, MessageBoxButton.OKCancel);

				if (result == MessageBoxResult.Cancel)
				{
					Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.DeleteLyrics, false);
					return;
				}

				RemoveLyrics();

				Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.DeleteLyrics, true);
			}
		}
		#endregion

		private RelayCommand _movePlayingItemCommand;

		public ICommand MovePlayingItemCommand
		{
			get
			{
				if (_movePlayingItemCommand == null)
				{
					_movePlayingItemCommand = new RelayCommand(MovePlayingItemCommand_Execute, MovePlayingItemCommand_CanExecute);
				}
				return _movePlayingItemCommand;
			}
		}
		public bool MovePlayingItemCommand_CanExecute(object sender)
		{
			// Jumping to the playing item is allowed only while playback has started and the
			// player belongs to this plugin.
			if (Player.CurrentPlayState == PlayStates.Play && Player.OwnerPlugin == Plugin)
			{
				return true;
			}
			return false;
		}

		public void MovePlayingItemCommand_Execute(object sender)
		{
			// Navigates to the playlist that was playing, or to the plugin root when playback did
			// not come from a playlist.
			if (PlayedPlaylist == null)
			{
				Plugin.PluginHost.PluginTree.GotoPlugin(Plugin);
			}
			else
			{
				Plugin.PluginHost.PluginTree.SelectPlaylist(Plugin, PlayedPlaylist.Name);
			}

			// Restores the view that was active when playback started. Setting MusicListView runs
			// its whole setter, which also saves the view type to the settings.
			MusicListView = PlayedListView;

			if (MusicListView != MusicListView.List)
			{
				// The enum name ("Album", "Artist" or "Genre") is used as the column name, so the
				// MusicGroupType values must match the column names of the item table.
				string GroupKind = Enum.GetName(typeof(MusicGroupType), MusicGroupType);
				IMusicDB db = MyContentsDB as IMusicDB;
				DataRow row = db.GetDataRow(Player.Source);
				// row is null if the playing source is not in the database, and this line would
				// then throw.
				string parameter = row.Field<string>(GroupKind);

				for (int i = 0; i < MusicGroupTable.Rows.Count; i++)
				{
					if (parameter == MusicGroupTable.DefaultView[i]["GroupName"].ToString())
					{
						MusicGroupSelectedItem = MusicGroupTable.DefaultView[i];
						break;
					}
				}

				// After the group is selected, a grouped view is switched to Detail so the group's
				// songs are listed.
				MusicListView = MusicListView.Detail;
			}

			// itemindex ends equal to the view count when the playing file is not found, and the
			// check below then leaves the selection unchanged.
			int itemindex = 0;
			foreach (DataRowView drv in ItemsTable.DefaultView)
			{
				string retVal = drv.ToString();

				if (drv.Row["FilePath"].ToString() == Player.Source)
					break;
				itemindex++;
			}

			if (ItemsTable.DefaultView.Count > itemindex)
			{
				SelectedIndex = itemindex;
				ScrollIntoView();
			}
		}

		public override bool IsNeedListViewRefresh
		{
			get
			{
				return base.IsNeedListViewRefresh;
			}
			set
			{
				// Refresh requests are dropped while a lyrics or info thread is running, so the
				// list is not rebuilt under it.
				if (!IsThreadAlive)
				{
					base.IsNeedListViewRefresh = value;
				}
			}
		}


		public IPluginPlaylist PlayedPlaylist { get; set; }
		public object PlayedGroupSelected { get; set; }
		public int PlayedSelectedIndex { get; set; }
		public MusicListView PlayedListView { get; set; }
		public bool PlayedIsThumbnailView { get; set; }

		private IDRMManager _drmManager = null;

		public IDRMManager DRMManager
		{
			get
			{
				// Fetched once and then cached for the lifetime of this view model.
				if (_drmManager == null)
				{
					_drmManager = Plugin.PluginHost.DRMManager.GetDRMManager();
				}
				return _drmManager;
			}
		}

		public Visibility VisibilityLyrics
		{
			get { return _VisibilityLyrics; }
			set
			{
				_VisibilityLyrics = value;
				OnPropertyChanged("VisibilityLyrics");
			}
		}

		private void CheckLyricsVisibility()
		{
			if (!(Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable))
				VisibilityLyrics = Visibility.Collapsed;
			else
				VisibilityLyrics = Visibility.Visible;
		}

		public override void ShowThumbnailViewCommand_Execute(object sender)
		{
			MusicListView = MusicListView.Thumbnail;
		}

		public override void ShowListViewCommand_Execute(object sender)
		{
			MusicListView = MusicListView.List;
		}

		public ICommand KindofViewCommand
		{
			get
			{
				if (_KindofViewCommand == null)
				{
					_KindofViewCommand = new RelayCommand(KindofViewCommand_Execute, canexecute => true);
				}
				return _KindofViewCommand;
			}
		}

		public void KindofViewCommand_Execute(object sender)
		{
			string kind = sender as string;
			if (kind != null)
			{
				// An unknown or unexpected kind string falls back to grouping by album. A
				// non-string parameter does nothing.
				if (kind.Equals("Album"))
					MusicGroupType = MusicGroupType.Album;
				else if (kind.Equals("Artist"))
					MusicGroupType = MusicGroupType.Artist;
				else if (kind.Equals("Genre"))
					MusicGroupType = MusicGroupType.Genre;
				else
					MusicGroupType = MusicGroupType.Album;

				// Toggling the flag replays the load animation, because any change of the bound
				// value triggers it.
				RunItemLoadAnimation();
			}
		}

		int _LastClickTickCount = 0;

		#region Show Duplicated Items
		bool bShowDuplicated = false;

		static bool bGotoPluginAtDupllicate = false;

		#endregion

		#region Show and Update the Table

		#region Update the Genre, Artist and Album information

		private IPlayerControl _player;

		private MusicPlaylistProvider _playListProvider;

		private MusicDefaultView _MusicDefaultView;

		private bool _searchTextChanged;

		/// <summary>
		/// The table of artist, album or genre information
		/// </summary>
		private DataTable _musicGroupTable = null;

		/// <summary>
		/// The seleced item among _musicGroupTable
		/// </summary>
		public Object _MusicGroupSelectedItem = null;

		/// <summary>
		/// The selected index of _musicGroupTable
		/// </summary>
		public int _MusicGroupSelectedIndex = -1;

		/// <summary>
		/// in multi select mode
		/// </summary>
		public IList _MusicGroupSelectedItems = null;

		private MusicGroupType _musicGroupType;

		/// <summary>
		/// whether the Music group view is visible
		/// </summary>
		private Visibility _ListViewVisibility = Visibility.Collapsed;

		/// <summary>
		/// whether the Music group view is visible
		/// </summary>
		private Visibility _MusicListViewVisibility = Visibility.Collapsed;

		/// <summary>
		///  the width of MusicInfoView(Genre, Artist, Title, Rating)
		/// </summary>
		private double _RichInfoViewWidth;

		/// <summary>
		/// Indicate if Genre is updating edit
		/// </summary>
		private bool _isGroupTableChanging;

		/// <summary>
		/// The content(Buttons) whether to be shown or not when there is multi-selection
		/// </summary>
		private Visibility _MultiSelectedVisible = Visibility.Collapsed;

		/// <summary>
		/// The commadn to load informaion of MusicInfoView on initial loading of MusicManagerView
		/// </summary>
		private RelayCommand _MusicManagerViewLoadedCommand;

		/// <summary>
		/// The command to be activated whrn the Tab0 -[see all, group by artist, group by album] is changed
		/// </summary>
		private RelayCommand _KindofViewCommand;

		/// <summary>
		/// The command to be activated when the song item in ThumbnailGridView is selected
		/// </summary>
		private RelayCommand _ThumbnailViewItemSelectionChangedCommand;

		/// <summary>
		/// The command to be activated when the rating value is changed
		/// </summary>
		private RelayCommand _RatingValueChangeCommand;
		#region Genre and Equalizer parts

		/// <summary>
		/// The data row of the current item which has the context menu whether to select the genre or equalizer value 
		/// When to open the context menu and to select the item depends on the this row data
		/// </summary>
		DataRowView GenreAndEqualizerTargetItem = null;

		/// <summary>
		/// The command to be activated when you click the genre value on the list
		/// </summary>
		private RelayCommand _genreToggleButtonClickedCommand;

		/// <summary>
		/// The command to be activated when you click the equalizer value on the list
		/// </summary>
		private RelayCommand _equalizerToggleButtonClickedCommand;

		/// <summary>
		/// The command to be activated when you select the genre in the context menu
		/// </summary>
		private RelayCommand _genreContextMenuItemSelectedCommand;

		/// <summary>
		/// The command to be activated when you select the equalizer in the context menu
		/// </summary>
		private RelayCommand _equalizerContextMenuItemSelectedCommand;

		/// <summary>
		/// The command to be activated when the selected value in the genre combo box of the music manager view is changed
		/// </summary>
		private RelayCommand _GenreSelectionCheangedCommand;

		private RelayCommand _GenreEditCheangedCommand;


		/// <summary>
		/// The command to be activated when the selected value in the equalizer combo box of the music manager view is changed
		/// </summary>
		private RelayCommand _EqualizerSelectionCheangedCommand;
		#endregion

		#region Etc

		public System.Windows.Input.ICommand _ComboBox_SelectionChanged;

		/// <summary>
		/// The command to be activated when the item on the ImageList is selected
		/// </summary>
		private RelayCommand _ThumbnailViewDoubleClickCommand;

		/// <summary>
		/// The command to be activated when the first button of View tab is clicked
		/// </summary>
		private RelayCommand _MusicGroupHomeCommand;

		/// <summary>
		/// The command to be activated when the second button of View tab is clicked
		/// </summary>
		private RelayCommand _MusicGroupPreviousCommand;

		/// <summary>
		/// The command to be activated when the third button of View tab is clicked
		/// </summary>
		private RelayCommand _MusicGroupNextCommand;

		/// <summary>
		/// The command to be activated when the fourth button of View tab is clicked
		/// </summary>
		private RelayCommand _MusicGroupPlayPauseCommand;

		/// <summary>
		/// The command to be activated when the back button of the search result view of is clicked
		/// </summary>
		private RelayCommand _BeforeSearchViewCommand;

		/// <summary>
		/// The command to be activated when the left button of the mouse is pressed
		/// </summary>
		private RelayCommand _GenreMouseLeftButtonDown;

		#endregion


		/// <summary>
		/// The command to open the music store when you click the Buy band to earn the profit
		/// </summary>
		private RelayCommand _buyMusicCommand;

		/// <summary>
		/// The command to show the duplicated items
		/// </summary>
		private RelayCommand _showDuplicatedItemsCommand;

		/// <summary>
		/// The command to show all items
		/// </summary>
		private RelayCommand _showAllItemsCommand;

		/// <summary>
		/// The command to be activated when a key ,such as space key, is pressed
		/// </summary>
		private RelayCommand _PreviewKeyDownCommand;

		/// <summary>
		/// The command to be activated when the left button of the mouse is pressed
		/// </summary>
		private RelayCommand _PreviewMouseDownCommand;
	
		#endregion


		#endregion
		/// <summary>
		/// the value of this property is set TRUE when the Add files is finished.
		/// </summary>
		private bool _isAddComplete = false;

		/// <summary>
		/// whether to use album play mode
		/// </summary>
		private bool _isAlbumPlayMode;

		private bool IsLoaded { get; set; }



		private bool useItemLoadAnimation = false;



		private bool _addFileFinished = false;


		public MusicListView MusicListView
		{
			get { return _MusicListView; }
			set
			{
				// The setter always runs, even when the value is the same. Every assignment hides
				// all views, shows the chosen one, records a usage action and saves the settings.
				_MusicListView = value;
				ListViewVisibility = Visibility.Collapsed;
				ThumbnailViewVisibility = Visibility.Collapsed;
				SearchNoResultViewVisibility = Visibility.Collapsed;
				DetailViewVisibility = Visibility.Collapsed;
				GroupTabVisibility = Visibility.Collapsed;

				switch (_MusicListView)
				{
					case MusicListView.List:
						ListViewVisibility = Visibility.Visible;
						OnSearchTextChanged();
						RefreshIsAllSelected();
						IsThumbnailViewSelected = false;
						SliderVisibility = Visibility.Visible;
						AnalyzeMoodMenuVisibility = Visibility.Visible;
						RefreshSelectedItemInItemsTable();
						Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.DetailView, true);
						SearchResultViewVisibility = Visibility.Collapsed;
						break;

					case MusicListView.Thumbnail:
						// The thumbnail view turns off duplicate filtering and applies the saved
						// thumbnail sort direction through GetSortType.
						ShowDuplicated = false;
						OnSearchTextChanged();
						ThumbnailViewVisibility = Visibility.Visible;
						GroupTabVisibility = Visibility.Visible;
						IsThumbnailViewSelected = true;
						AnalyzeMoodMenuVisibility = Visibility.Collapsed;
						SetProfitMusicGroupTable();
						GetSortType();
						SliderVisibility = Visibility.Visible;
						Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.ThumbnailView, true);
						break;

					case MusicListView.Detail:
						ListViewVisibility = Visibility.Visible;
						DetailViewVisibility = Visibility.Visible;
						GroupTabVisibility = Visibility.Visible;
						IsThumbnailViewSelected = false;
						OnThumbnailViewItemsSelectionChanged();
						SliderVisibility = Visibility.Collapsed;
						Plugin.PluginHost.CRMManager.AddAction(CRM_Category.PC_Music, PCMusicAction.RichinfoAlbum, true);
						break;
				}

				CheckMusicContextEnable();

				OnPropertyChanged("MusicListView");
				OnPropertyChanged("MusicGroupType");

				// The no-result panel is evaluated after the switch because the view change reruns
				// the search filter on ItemsTable.
				if (!string.IsNullOrEmpty(SearchText) && ItemsTable.DefaultView.Count == 0)
				{
					SearchNoResultViewVisibility = Visibility.Visible;
				}
				else
				{
					SearchNoResultViewVisibility = Visibility.Collapsed;
				}
				
				Settings.Default.MusicListViewType = (int)_MusicListView;

				try
				{
					// A failure while saving the settings is only traced, so switching the view
					// never fails because of it.
					Settings.Default.Save();
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message + ex.StackTrace);
				}
			}
		}

		bool _Sortupdate = false;
		public override bool Sortupdate
		{
			get
			{
				return _Sortupdate;
			}
			set
			{
				_Sortupdate = value;
				OnPropertyChanged("Sortupdate");
			}
		}

		void RefreshSelectedItemInItemsTable()
		{
			// Reselects the same file by path after the view is rebuilt, because row indexes can
			// differ between views.
			if (SelectedItems.Count > 0)
			{
				int itemRowIndex = 0;
				DataRowView drv = SelectedItem as DataRowView;
				if (drv == null)
					drv = SelectedItems[0] as DataRowView;

				string filePath = drv.Row.Field<String>("FilePath");
				foreach (DataRowView row in ItemsTable.DefaultView)
				{
					if (row["FilePath"].ToString() == filePath)
					{
						this.SelectedIndex = itemRowIndex;
						break;
					}

					itemRowIndex++;
				}
			}
		}

		#region Increse and Decrease of sorting

		public override void ThumbnailIncreaseSort_Executed()
		{
			//Increse false
			Settings.Default.MusicThumbnailSortKind = false;
			Settings.Default.Save();
			SortType = ListSortDirection.Ascending;
		}

		public override void ThumbnailDecreaseSort_Executed()
		{
			//Desc true
			Settings.Default.MusicThumbnailSortKind = true;
			Settings.Default.Save();
			SortType = ListSortDirection.Descending;
		}

		private void GetSortType()
		{
			// The saved direction applies only to the thumbnail view; other views keep their
			// current SortType.
			if (MusicListView == MusicListView.Thumbnail)
			{
				if (!Settings.Default.MusicThumbnailSortKind)
					SortType = ListSortDirection.Ascending;
				else
					SortType = ListSortDirection.Descending;
			}
		}

		#endregion

		#region Sliders

		#region Animation On(list)
		/// <summary>
		/// run the item load animation with used by the item change
		/// </summary>		

		private void RunItemLoadAnimation()
		{
			UseItemLoadAnimation = !UseItemLoadAnimation;
		}
		#endregion

		#endregion

		#region Context Menu

		/// <summary>
		/// Whether to show RatingContextMenu or not
		/// </summary>
		private bool _IsShowRatingContextMenu = false;

		/// <summary>
		/// Whether to show RatingContextMenu or not
		/// </summary>
		public bool IsShowRatingContextMenu
		{
			get
			{
				return _IsShowRatingContextMenu;
			}

			set
			{
				if (_IsShowRatingContextMenu != value)
				{
					_IsShowRatingContextMenu = value;
					OnPropertyChanged("IsShowRatingContextMenu");
				}
			}
		}

		/// <summary>
		/// Whether to show LyricsContextMenu or not
		/// </summary>
		private bool _IsShowLyricsContextMenu = false;

		/// <summary>
		/// Whether to show LyricsContextMenu or not
		/// </summary>
		public bool IsShowLyricsContextMenu
		{
			get
			{
				return _IsShowLyricsContextMenu;
			}

			set
			{
				if (_IsShowLyricsContextMenu != value)
				{
					_IsShowLyricsContextMenu = value;
					OnPropertyChanged("IsShowLyricsContextMenu");
				}
			}
		}

		/// <summary>
		/// Whether to show LyricsHeaderMenu or not
		/// </summary>
		private bool _IsShowLyricsHeaderMenu = false;

		/// <summary>
		/// Whether to show LyricsHeaderMenu or not
		/// </summary>
		public bool IsShowLyricsHeaderMenu
		{
			get
			{
				return _IsShowLyricsHeaderMenu;
			}

			set
			{
				if (_IsShowLyricsHeaderMenu != value)
				{
					_IsShowLyricsHeaderMenu = value;
					OnPropertyChanged("IsShowLyricsHeaderMenu");
				}
			}
		}
		
		private Visibility _SliderVisibility;

		/// <summary>
		/// whether the slider is visible or not
		/// </summary>
		public Visibility SliderVisibility
		{
			get
			{
				return _SliderVisibility;
			}

			set
			{
				_SliderVisibility = value;

				OnPropertyChanged("SliderVisibility");
			}
		}

		/// <summary>
		/// whether the Analyze Music menu is visible or not
		/// </summary>
		public Visibility AnalyzeMoodMenuVisibility
		{
			get
			{
				return _AnalyzeMoodMenuVisibility;
			}

			set
			{
				if (_AnalyzeMoodMenuVisibility != value)
				{
					_AnalyzeMoodMenuVisibility = value;

					OnPropertyChanged("AnalyzeMoodMenuVisibility");
				}
			}
		}
		#endregion

		private RelayCommand _PauseCommand;

		public bool UseItemLoadAnimation
		{
			get
			{
				return useItemLoadAnimation;
			}
			set
			{
				useItemLoadAnimation = value;
				OnPropertyChanged("UseItemLoadAnimation");
			}
		}

		public bool IsAddComplete
		{
			get { return _isAddComplete; }
			set
			{
				_isAddComplete = value;
			}
		}

		public bool AddFileFinished
		{
			get
			{
				return _addFileFinished;
			}
			set
			{
				_addFileFinished = value;
				OnPropertyChanged("AddFileFinished");
			}
		}

		#region get Lyrics

		/// <summary>
		/// the start number of the current file to upload the metadata
		/// </summary>
		private int _currentIndex = 0;

		/// <summary>
		/// the count of musci files which will upload Lyrics information
		/// </summary>
		private int _totalCount = 0;

		private ITaskProvider _AddLyricsTaskProvider;

		private ITaskProvider _RemoveLyricTaskProvider;

		private Thread _AddLyricThread;

		private Thread _RemoveLyricsThread;

		private LyricsCommunicator _lyricsCommunicator;
		#endregion


		private bool IsThreadAlive = false;

		#region Updating information of Metadata in local DB

		

		private Thread _musicRegistrationInfoUpdateThread;
		private ITaskProvider _taskProvider;
		private bool _isMusicInfoUpdateCancel;
		#endregion

		private RichInfoAreaWidth _richInfoAreaWidth;


		private RelayCommand _PreViewShortKeyCommand;
	}
}
