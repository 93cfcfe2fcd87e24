using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Threading;
using System.IO;

using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Controls.View;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using Xceed.Wpf.DataGrid;
using DataRow = System.Data.DataRow;
using Xceed.Wpf.DataGrid.Views;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.UI.Events;

namespace CalleVex.Widget.ContentsManager
{
	/// <summary>
	/// LibraryArea.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class LibraryArea : UserControl
	{
		#region Library Manage Propertys
		/// <summary>
		/// Set to true just before ViewAlbum runs for a selection change, and cleared on every
		/// return path of ViewAlbum, so it is true only while that rebinding is in progress.
		/// </summary>
		public bool IsSelectionChanged { get; set; }
		/// <summary>
		/// Holds one library entry per media manager. InitLibraryData fills it and makes it the
		/// DataContext, GetLibraryInfo searches it by media type, and Close clears it and sets it
		/// to null.
		/// </summary>
		public ObservableCollection<OneManagerLibraryInfo> LibraryDataColl { get; set; }

		/// <summary>
		/// These are the auto playlist kinds that InitMediaLibraryEx makes sure exist for each
		/// content type: five for music, and two each for video and photo.
		/// </summary>
		AutoPlayListType[] _musicAutoPlayList = { AutoPlayListType.HighestRated, AutoPlayListType.MostlyPlayed, AutoPlayListType.RecentlyImported, AutoPlayListType.RecentlyPlayed, AutoPlayListType.MyRingtone };
		AutoPlayListType[] _videoAutoPlayList = { AutoPlayListType.RecentlyImported, AutoPlayListType.RecentlyModified };
		AutoPlayListType[] _photoAutoPlayList = { AutoPlayListType.RecentlyImported, AutoPlayListType.RecentlyModified };
		#endregion

		#region Constructor
		/// <summary>
		/// InitializeComponent must run before InitControls, because InitControls looks up the
		/// worker and sets tips on named controls that only exist after the XAML is loaded.
		/// </summary>
		public LibraryArea(ContentsManagerMainWindow mainWnd)
		{
			this.MainWnd = mainWnd;
			InitializeComponent();
			InitControls();
			Loaded += LibraryArea_Loaded;
		}

		/// <summary>
		/// The list bar's SelectionChanged handler is attached here, in Loaded, rather than in the
		/// constructor.
		/// </summary>
		void LibraryArea_Loaded(object sender, RoutedEventArgs e)
		{
			ui_lbxAlbumListBar.SelectionChanged += ui_lbxAlbumListBar_SelectionChanged;
		}

		private void ui_lbxAlbumListBar_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Registers the two invisible item count dependency properties once for the type, each
		/// with a default value of 0.
		/// </summary>
		static LibraryArea() {
			LeftSideInvisibleItmesCountProperty = DependencyProperty.Register(
				"LeftSideInvisibleItmesCount",
				typeof(int),
				typeof(LibraryArea),
				new UIPropertyMetadata(0)
				);
			RightSideInvisibleItmesCountProperty = DependencyProperty.Register(
				"RightSideInvisibleItmesCount",
				typeof(int),
				typeof(LibraryArea),
				new UIPropertyMetadata(0)
				);
		}
		#endregion

		#region Properties
		public ContentsManagerMainWindow MainWnd { get; set; }
		/// <summary>
		/// Never returns null. When no library or no playlist is current, a new empty
		/// PlayListProperty is returned, so callers can read its fields without a null check but
		/// get default values.
		/// </summary>
		public PlayListProperty CurrentSelectedPlayList {
			get {
				if (CurrentLibraryInfo == null || CurrentLibraryInfo.SelectedPlayList == null)
					return new PlayListProperty();
				return CurrentLibraryInfo.SelectedPlayList;
			}
		}
		/// <summary>
		/// With nothing selected in the list box, the result depends on the All flag: AllType when
		/// All is selected, otherwise Invalid. Otherwise the selected item's numeric type is mapped
		/// to the enum.
		/// </summary>
		public CalleVex.Common.Data.PlayListProperty.EPlayListType CurrentSelectedPlayListType {
			get {
				if (ui_lbxAlbumListBar.SelectedItem == null) {
					if (CurrentLibraryInfo != null && CurrentLibraryInfo.IsAllSelected)
						return PlayListProperty.EPlayListType.AllType;
					else
						return PlayListProperty.EPlayListType.Invalid;
				}

				PlayListProperty selectedPlayList = (PlayListProperty)ui_lbxAlbumListBar.SelectedItem;
				return ContentsManagerData.Number2EPlayListType(selectedPlayList.PlayListType);
			}
		}
		/// <summary>
		/// The library that every other member works on is whatever item is current in
		/// LibraryDataView. The result is null before InitLibraryData runs and after Close.
		/// </summary>
		public OneManagerLibraryInfo CurrentLibraryInfo { 
			get { 
				if (LibraryDataView == null) return null;
				return LibraryDataView.CurrentItem as OneManagerLibraryInfo;
			} 
		}
		
		/// <summary>
		/// Holds a copy of the RowFilter that ViewAlbum last left on the photo or video table.
		/// </summary>
		public string SetBindingRowFilterString { get; set; }

		public bool IsLastClosedByButton { get; set; }
		public bool IsMouseInShowButton { get; set; }
		/// <summary>
		/// Set by InitLibraryData as the default collection view over LibraryDataColl. Close sets
		/// it to null, which makes CurrentLibraryInfo return null.
		/// </summary>
		public ListCollectionView LibraryDataView;

		/// <summary>
		/// Holds the data of an open smart playlist dialog. The new and edit dialog methods set it
		/// to null again once the dialog returns.
		/// </summary>
		public UISmartPlayListInfo DialogTempSavedSmartPlayListData { get; set; }
		#endregion

		#region Private Variables
		/// <summary>
		/// Comes from the "Playlist_bgWorker" resource in InitControls. Its DoWork and completed
		/// handlers are BG_AddToPlaylist_DoWork and BG_AddToPaylist_Completed.
		/// </summary>
		private BackgroundWorker bg_AddToPlaylistWorker;

		/// <summary>
		/// Gate flags for the All button and the list box handlers. The handlers react only while
		/// the matching flag is true, so a selection that code sets with the flags false does not
		/// trigger a reload.
		/// </summary>
		private bool _isMouseInBtnAll;
		private bool _isMouseInListBar;

		/// <summary>
		/// Holds the photo or video table that was last bound, either a playlist items table or a
		/// manager's master table. ViewAlbum and the refresh methods replace it.
		/// </summary>
		private DataTable _playListItemsTable;

		/// <summary>
		/// Created in thisUC_Loaded and attached as the list bar's drop target. The drag handlers
		/// use it to validate dragged data and to set its no-drop mouse flag.
		/// </summary>
		private XceedGridDropTargetAdvisor _listbarTargetAdvisor;
		public XceedGridDropTargetAdvisor ListBarTargetAdvisor {
			get { return _listbarTargetAdvisor; }
		}
		/// <summary>
		/// Set to true while a drop creates or fills a playlist, so that OnPlayListSelectionChanged
		/// skips ViewAlbum. The drop code refreshes the views itself afterwards.
		/// </summary>
		private bool _doNotCallViewAlbum;
		/// <summary>
		/// Set to true when a drag inside the list bar swaps NOrder values. The new order is saved
		/// to the database later, by Unloaded, Drop, a drag leave with no buttons held, or
		/// PlayListExposureSettings.
		/// </summary>
		private bool _playListOrderModified = false;
		#endregion

		#region Item Count & Scroll
		/// <summary>
		/// Backing dependency properties for the two invisible item counts, registered in the
		/// static constructor with a default of 0.
		/// </summary>
		public static readonly DependencyProperty LeftSideInvisibleItmesCountProperty;
		public static readonly DependencyProperty RightSideInvisibleItmesCountProperty;

		public int LeftSideInvisibleItmesCount {
			get { return (int)this.GetValue(LeftSideInvisibleItmesCountProperty); }
			set { this.SetValue(LeftSideInvisibleItmesCountProperty, value); }
		}

		public int RightSideInvisibleItmesCount {
			get { return (int)this.GetValue(RightSideInvisibleItmesCountProperty); }
			set { this.SetValue(RightSideInvisibleItmesCountProperty, value); }
		}

		public int VisibleItemsCount { get; set; }
		public int FirstVisiblPlayListItemIndex { get; set; }
		#endregion

		#region Custom Routed Event
		/// <summary>
		/// Exposes the routed event through AddHandler and RemoveHandler, so handlers are stored by
		/// the WPF event system rather than in a delegate field.
		/// </summary>
		public event RoutedEventHandler PlayListSelectionChanged {
			add { AddHandler(PlayListSelectionChangedEvent, value); }
			remove { RemoveHandler(PlayListSelectionChangedEvent, value); }
		}

		/// <summary>
		/// The Direct routing strategy means the event reaches only handlers attached to this
		/// LibraryArea itself, and does not bubble or tunnel through the tree.
		/// </summary>
		public static readonly RoutedEvent PlayListSelectionChangedEvent = EventManager.RegisterRoutedEvent("PlayListSelectionChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LibraryArea));

		/// <summary>
		/// CurrentLibraryInfo must not be null here. For a real playlist the cached table is
		/// queried again first, so ViewAlbum binds fresh rows. The All entry skips that step.
		/// </summary>
		protected virtual void OnPlayListSelectionChanged(RoutedEventArgs e) {
			if (!CurrentLibraryInfo.IsAllSelected)
			{
				CurrentSelectedPlayList.RequeryTable();
				ReQueryUserPlayListTable(CurrentSelectedPlayList);
			}

			// The stored day periods are loaded before ViewAlbum runs, so the recently imported
			// and recently modified filters use the current registry values.
			GetAutoPlaylistSetting();

			// During a drop, _doNotCallViewAlbum is true, so the rebinding and the redraw of the
			// sort column are skipped here and left to the drop handler.
			if (!_doNotCallViewAlbum)
			{
				IsSelectionChanged = true;
				ViewAlbum();
                MainWnd._MusicManagerEx.DrawCurrentLastSortColumn();
			}

			// The track view is scrolled back to the top on every selection change, including
			// those made during a drop.
			MainWnd._MusicManagerEx.ScrollToTopCoverTrackView();

			// The event is raised last, after the data has been rebound, so handlers see the new
			// contents.
			this.RaiseEvent(e);
		}

		/// <summary>
		/// Called when the visible manager changes. It points the "sourceAdvisor1" drag source at
		/// the format name of the new manager, so drags started here carry that format. It then
		/// refreshes the All button texts and rebinds only when a Normal playlist is selected.
		/// </summary>
		public void OnChangeShowManager()
		{
			XceedGridDragSourceAdvisor dragSourceAdvisor = this.FindResource("sourceAdvisor1") as XceedGridDragSourceAdvisor;
			if (null != dragSourceAdvisor)
			{
				switch (MainWnd.CurrentMediaType)
				{
				case EMediaType.MusicMajor:
					dragSourceAdvisor.SupportedFormat = "MusicManager";
					break;
				case EMediaType.PhotoMajor:
					dragSourceAdvisor.SupportedFormat = "PhotoManager";
					break;
				case EMediaType.VideoMajor:
					dragSourceAdvisor.SupportedFormat = "VideoManager";
					break;
				}
			}

			UpdateAllButtonBallonTip();

			if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Normal)
				ViewAlbum();
		}

		/// <summary>
		/// Both tip properties are cleared first, so a media type that hits the default case leaves
		/// the button with no tip text. The button content is changed only for the three known
		/// types.
		/// </summary>
		public void UpdateAllButtonBallonTip()
		{
			ui_btnAll.ClearValue(TipGuideManager.TipGuideSubjectProperty);
			ui_btnAll.ClearValue(TipGuideManager.TipGuideDescriptionProperty);

			switch (CurrentLibraryInfo.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				ui_btnAll.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_SeeAllMusic1);
				ui_btnAll.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_SeeAllMusic2);
				ui_btnAll.Content = Res.CTM_TT_MediaTypeAllMusic;
				break;
			case EMediaType.PhotoMajor:
				ui_btnAll.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_SeeAllPhoto1);
				ui_btnAll.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_SeeAllPhoto2);
				ui_btnAll.Content = Res.CTM_TT_MediaTypeAllPhoto;
				break;
			case EMediaType.VideoMajor:
				ui_btnAll.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_TT_ViewAllVideo1);
				ui_btnAll.SetValue(TipGuideManager.TipGuideDescriptionProperty, Res.CTM_TT_ViewAllVideo2);
				ui_btnAll.Content = Res.CTM_TT_MediaTypeAllVideo;
				break;
			default:
				break;
			}
		}
		#endregion Custom Routedevent

		#region ItemsList Management

		/// <summary>
		/// A null or empty ID list returns before anything is shown. Otherwise the waiting
		/// animation is shown and the work is handed to the BackgroundWorker, whose completed
		/// handler hides the animation again. A BackgroundWorker throws InvalidOperationException
		/// if RunWorkerAsync is called while a previous run is still busy.
		/// </summary>
		public void AddFileToPlayList(long[] itemIDList, PlayListProperty playListInfo)
		{
			if (itemIDList == null || itemIDList.Length == 0)
				return;

			ShowWaitingAnimation(true);
			AddToPlaylistInfo runinfo = new AddToPlaylistInfo(itemIDList, playListInfo);
			bg_AddToPlaylistWorker.RunWorkerAsync(runinfo);
		}

		#endregion

		/// <summary>
		/// Loads the day periods into the autoSettings field for the current library. Photo and
		/// video use their own registry values. For any other media type the method returns and
		/// leaves autoSettings as it was.
		/// </summary>
		void GetAutoPlaylistSetting()
		{
			string path = @"\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
			object filterSettingBytes = null;

			if (CurrentLibraryInfo.CurrentMediaType == EMediaType.PhotoMajor)
			{
				filterSettingBytes = RegistryManager.GetDataEx(path, "PhotoFilter", null);
			}
			else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.VideoMajor)
			{
				filterSettingBytes = RegistryManager.GetDataEx(path, "VideoFilter", null);
			}
			else
				return;

			// When nothing is stored, both periods default to 30 days. For example, with this
			// default the recently imported filter keeps items added since the date 30 days before
			// today.
			if (filterSettingBytes == null)
			{
				autoSettings.recentlyImportPeriod = 30;
				autoSettings.recentlyModifiedPeriod = 30;
				return;
			}

			// The stored bytes are copied into unmanaged memory and read back as the struct.
			// AutoAlbumSettings is two sequential int fields, so nBytes is 8 and the stored value
			// must hold at least 8 bytes: the import period first, then the modified period.
			int nBytes = Marshal.SizeOf(autoSettings);
			IntPtr buf = Marshal.AllocHGlobal(nBytes);
			Marshal.Copy(filterSettingBytes as byte[], 0, buf, nBytes);
			object temp = Marshal.PtrToStructure(buf, autoSettings.GetType());
			Marshal.FreeHGlobal(buf);
			autoSettings = (AutoAlbumSettings)temp;
		}

		/// <summary>
		/// The same read as the parameterless overload, but for a given media type and returning a
		/// new struct instead of changing the field. Music and any other type have no registry
		/// value to read, so they get the 30 and 30 defaults.
		/// </summary>
		public AutoAlbumSettings GetAutoPlaylistSetting(EMediaType emediatype)
		{
			string path = @"\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
			object filterSettingBytes = null;

			if (emediatype == EMediaType.PhotoMajor)
			{
				filterSettingBytes = RegistryManager.GetDataEx(path, "PhotoFilter", null);
			}
			else if (emediatype == EMediaType.VideoMajor)
			{
				filterSettingBytes = RegistryManager.GetDataEx(path, "VideoFilter", null);
			}
			AutoAlbumSettings autoAlbumSettings = new AutoAlbumSettings();
			if (filterSettingBytes == null)
			{
				autoAlbumSettings.recentlyImportPeriod = 30;
				autoAlbumSettings.recentlyModifiedPeriod = 30;
				return autoAlbumSettings;
			}

			int nBytes = Marshal.SizeOf(autoAlbumSettings);
			IntPtr buf = Marshal.AllocHGlobal(nBytes);
			Marshal.Copy(filterSettingBytes as byte[], 0, buf, nBytes);
			object temp = Marshal.PtrToStructure(buf, autoAlbumSettings.GetType());
			Marshal.FreeHGlobal(buf);
			autoAlbumSettings = (AutoAlbumSettings)temp;

			return autoAlbumSettings;
		}

		/// <summary>
		/// The reverse of GetAutoPlaylistSetting: autoSettings is marshalled to 8 bytes and stored
		/// as a binary registry value under PhotoFilter or VideoFilter. For any other media type
		/// the bytes are built but not stored.
		/// </summary>
		private void SetAutoPlaylistSetting()
		{
			string path = @"\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";

			int nBytes = Marshal.SizeOf(autoSettings);
			byte[] valueByte = new byte[nBytes];
			IntPtr buf = Marshal.AllocHGlobal(nBytes);
			Marshal.StructureToPtr(autoSettings, buf, true);
			Marshal.Copy(buf, valueByte, 0, nBytes);
			Marshal.FreeHGlobal(buf);

			if (CurrentLibraryInfo.CurrentMediaType == EMediaType.PhotoMajor)
			{
				RegistryManager.SetValueEx(path, "PhotoFilter", valueByte, Microsoft.Win32.RegistryValueKind.Binary);
			}
			else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.VideoMajor)
			{
				RegistryManager.SetValueEx(path, "VideoFilter", valueByte, Microsoft.Win32.RegistryValueKind.Binary);
			}
		}

		/// <summary>
		/// Returns true only if at least one dropped path, after MainWnd.GetFileList expands and
		/// filters the drop for the current media type, resolves to the library's major media type.
		/// An empty list after filtering returns false.
		/// </summary>
		bool IsSupportedFiles(DragEventArgs e)
		{
			bool HasTarget = false;
			string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
			List<string> fileList = new List<string>();
			MainWnd.GetFileList(files, CurrentLibraryInfo.CurrentMediaType, ref fileList);
			if (fileList.Count == 0)
			{
				return false;
			}

			string[] fileFullPaths = fileList.ToArray();

			foreach (string filePath in fileFullPaths)
			{
				EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);
				// Only the top byte of the media type value is kept, and it is compared with the
				// library's major type. Sub-types inside the same major type therefore count as a
				// match.
				EMediaType majorMediaType = (EMediaType)((int)mediaType & 0xFF000000);
				HasTarget |= (majorMediaType == CurrentLibraryInfo.CurrentMediaType);
			}

			if (!HasTarget)
			{
				return false;
			}

			return true;
		}
		#region Initialize Method
		/// <summary>
		/// Sets the Add button's tip subject and a two-part description separated by a blank line,
		/// then takes the BackgroundWorker from the resources so AddFileToPlayList can run it.
		/// </summary>
		private void InitControls() {
			string allPlaylistToolTip = Res.CTM_TT_AddNewPlayList2 + "\n\n" + Res.CTM_TT_AddNewPlayList3;
			ui_btnAdd.SetValue(TipGuideManager.TipGuideSubjectProperty, Res.CTM_AddNewPlayList);
			ui_btnAdd.SetValue(TipGuideManager.TipGuideDescriptionProperty, allPlaylistToolTip);

			bg_AddToPlaylistWorker = (BackgroundWorker)this.FindResource("Playlist_bgWorker");
		}

		#endregion

		#region UserPlayList Management
		/// <summary>
		/// Returns only the playlists of Normal type from the list bar's ItemsSource, in source
		/// order, without the view's filter or sort applied.
		/// </summary>
		public List<PlayListProperty> GetUserPlayListColl()
		{
			ObservableCollection<PlayListProperty> playListColl = ui_lbxAlbumListBar.ItemsSource as ObservableCollection<PlayListProperty>;
			var query = from item in playListColl
				where ContentsManagerData.Number2EPlayListType(item.PlayListType) == PlayListProperty.EPlayListType.Normal
				select item;

			return query.ToList();
		}

		/// <summary>
		/// The suggested name comes from DBManager for the current library's content type and is
		/// passed on as the dialog's default text.
		/// </summary>
		public MessageBoxResult CreateNewPlayList()
		{
			string defaultAlbumName = DBManager.Instance.GetDefaultAlbumName(ContentsManagerData.EMediaType2EContentsType(CurrentLibraryInfo.CurrentMediaType));

			return CreateNewPlayListWithName(defaultAlbumName);
		}

		/// <summary>
		/// HasSamePlayListName is handed to the dialog as its name check. Only when the result is
		/// OK is the playlist created and the music search condition cleared. The dialog result is
		/// returned, so drop handlers can stop when the user cancels.
		/// </summary>
		public MessageBoxResult CreateNewPlayListWithName(string defaultAlbumName)
		{
			string newName;
			MessageBoxResult result = DialogHelper.NewPlayListShowDialog(this, defaultAlbumName, out newName, HasSamePlayListName);

			if (result == MessageBoxResult.OK)
			{
				CreateNewPlayList(newName);

				MainWnd._MusicManagerEx.ClearSearchCondition(true);
			}

			return result;
		}

		/// <summary>
		/// The name is trimmed before it is stored. If DBManager.AddPlayList fails, the method
		/// returns without rebinding, and nothing new shows in the bar.
		/// </summary>
		public void CreateNewPlayList(string playListName)
		{
			var curPlayListName = playListName.Trim();

			// The count is taken before the insert and skips Device playlists. Because
			// PlayListCustomSorter puts Device entries after Normal ones, this count is the index
			// that ReBindAfterUpdatePlayList selects after the reload. For example, 3 auto and 2
			// normal entries give index 5.
			int curIndex = ui_lbxAlbumListBar.Items.Cast<PlayListProperty>().Count(pl => pl.PlayListType != (int)PlayListProperty.EPlayListType.Device);

			PlayListProperty newProp = new PlayListProperty(curPlayListName);
			newProp.ContentsType = Convert.ToInt32(ContentsManagerData.EMediaType2EContentsType(CurrentLibraryInfo.CurrentMediaType));
			newProp.CoverArt = null;
			newProp.DateAdded = DateTime.Now.ToString();
			if (!DBManager.Instance.AddPlayList(newProp))
			{
				return;
			}

			DBManager.Instance.UpdateTable(DBManager._tableEnum.Playlist);

			ReBindAfterUpdatePlayList(curIndex);
		}

		/// <summary>
		/// Renames the playlist that is selected now. The dialog checks the name against
		/// HasSamePlayListName, and after an OK the bar is rebound while keeping the same selected
		/// index.
		/// </summary>
		public void RenamePlayList() { 
			string oldName = CurrentLibraryInfo.SelectedPlayList.Title;
			string newName; 
			MessageBoxResult result = DialogHelper.RenamePlayListShowDialog(this, oldName, out newName, HasSamePlayListName);

			if (result == MessageBoxResult.OK) {
				RenameSelectedItemPlayList(oldName, newName);

				ReBindAfterUpdatePlayList();
			}
		}

		/// <summary>
		/// Rebinds and selects again the same index. An index of -1, meaning nothing is selected in
		/// the list box, falls into the All branch below.
		/// </summary>
		public void ReBindAfterUpdatePlayList() {
			ReBindAfterUpdatePlayList(ui_lbxAlbumListBar.SelectedIndex);
		}

		/// <summary>
		/// Reloads the current library's playlists from LibraryInfo and selects an entry again by
		/// index. An index of -1 selects the All entry. The routed selection event is always raised
		/// at the end, so the views are rebound unless _doNotCallViewAlbum is set.
		/// </summary>
		void ReBindAfterUpdatePlayList(int indexToSelect) {
			// 저장
            PlayListProperty oldAllPlayList = CurrentLibraryInfo.AllPlayList;
			// The All entry saved just above is appended again after the reload, so the same All
			// object stays in the collection that FilterPlayList later hides from the bar.
			CurrentLibraryInfo.PlayList = LibraryInfo.GetPlayListPropertyCollection(CurrentLibraryInfo.CurrentMediaType);
			InitAutoPlayListTitle();
			CurrentLibraryInfo.PlayList.Add(oldAllPlayList);

			// Refreshes the view over LibraryDataColl so that bindings pick up the replaced
			// PlayList collection of the current library.
			ListCollectionView dataView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.DataContext);
			dataView.Refresh();

			// The list bar's default view is fetched again and gets the same filter and sorter as
			// in UISelectCurrentPlayList, so All and hidden playlists stay out of it and the type
			// and NOrder order is kept.
			ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lbxAlbumListBar.ItemsSource);
			view.Filter = FilterPlayList;
			view.CustomSort = new PlayListCustomSorter();

			// With -1, the list box selection is cleared, the stored selection points at the All
			// entry and the All button is checked.
			if (indexToSelect == -1) {
				ui_lbxAlbumListBar.SelectedIndex = indexToSelect;
				CurrentLibraryInfo.SelectedPlayListID = CurrentLibraryInfo.AllPlayList.DBLinkID;
				ui_btnAll.IsChecked = true;
			}
			else {
				// Any other index selects that row of the sorted and filtered view, records its
				// DBLinkID as the library's selection and scrolls the row into view.
				ui_lbxAlbumListBar.SelectedIndex = indexToSelect;
				PlayListProperty selPlaylistProp = ui_lbxAlbumListBar.SelectedItem as PlayListProperty;
				CurrentLibraryInfo.SelectedPlayListID = selPlaylistProp.DBLinkID;

				ui_btnAll.IsChecked = false;
				ui_lbxAlbumListBar.ScrollIntoView(ui_lbxAlbumListBar.SelectedItem);
			}

			RoutedEventArgs args = new RoutedEventArgs(PlayListSelectionChangedEvent, this);
            OnPlayListSelectionChanged(args); 
		}

		/// <summary>
		/// The index is taken before the insert, so it points one past the last row shown now,
		/// which is where ReBindAfterUpdatePlayList selects after a successful add.
		/// </summary>
		public void NewSmartPlayListDialog() { 
			int indexToSelect = ui_lbxAlbumListBar.Items.Count;
            DialogTempSavedSmartPlayListData = CreateEmptySmartPlayListData();
			MessageBoxResult result = DialogHelper.NewSmartPlayListShowDialog(this, DialogTempSavedSmartPlayListData, HasSamePlayListName);

			if (result == MessageBoxResult.OK) {
				PlayListProperty newPlayListProperty = new PlayListProperty();
				// A DBLinkID of -1 marks a playlist that is not stored yet. The new entry goes to
				// AddSmartPlayList, and the bar is rebound only when the insert reports success.
				newPlayListProperty.DBLinkID = -1;
				newPlayListProperty.Title = DialogTempSavedSmartPlayListData.SmartPlayListName;
                newPlayListProperty.AutoUpdate = DialogTempSavedSmartPlayListData.IsAutoUpdate ? 1 : 0;
				newPlayListProperty.DateAdded = DateTime.Now.ToString();
                newPlayListProperty.PlayListType = (int)PlayListProperty.EPlayListType.SmartPlayList;
				newPlayListProperty.SmartPlayList = DialogTempSavedSmartPlayListData.ConvertToSmartPlayInfo();

				if (DBManager.Instance.AddSmartPlayList(newPlayListProperty)) {
					ReBindAfterUpdatePlayList(indexToSelect);
				}
			}
            // Cleared on every path, whether the dialog was accepted or cancelled, so the field
            // only holds data while the dialog is open.
            DialogTempSavedSmartPlayListData = null;
		}

		/// <summary>
		/// Edits the selected smart playlist in place. The new property keeps the old DBLinkID, so
		/// UpdateSmartPlayList changes the stored row instead of adding one. Nothing happens when
		/// no playlist is selected.
		/// </summary>
		public void EditSmartPlayListDialog() { 
			PlayListProperty curPlayListProp = CurrentLibraryInfo.SelectedPlayList;
			if (curPlayListProp == null)
				return;

			DialogTempSavedSmartPlayListData = CreateySmartPlayListDataWithPlayListProperty(curPlayListProp);
			MessageBoxResult result = DialogHelper.EditSmartPlayListShowDialog(this, DialogTempSavedSmartPlayListData, HasSamePlayListName);

			if (result == MessageBoxResult.OK) {
				PlayListProperty newPlayListProperty = new PlayListProperty();
				newPlayListProperty.DBLinkID = curPlayListProp.DBLinkID;
				newPlayListProperty.Title = DialogTempSavedSmartPlayListData.SmartPlayListName; 
				newPlayListProperty.AutoUpdate = DialogTempSavedSmartPlayListData.IsAutoUpdate ? 1 : 0;
				newPlayListProperty.SmartPlayList = DialogTempSavedSmartPlayListData.ConvertToSmartPlayInfo();

				if (DBManager.Instance.UpdateSmartPlayList(newPlayListProperty))
				{
					ReBindAfterUpdatePlayList();
				}
			}
            DialogTempSavedSmartPlayListData = null;

		}

		/// <summary>
		/// Starts the dialog with a default name, auto update switched on, no conditions or
		/// restrictions, and the four combo lists built by the helpers below.
		/// </summary>
		private UISmartPlayListInfo CreateEmptySmartPlayListData()
		{
			UISmartPlayListInfo plInfo = new UISmartPlayListInfo() {
				SmartPlayListName = GetUntitledPlayListName(),
				IsAutoUpdate = true,

				Conditions = null,
				Restrictions = null,

				ConditionPropertyItemList = this.GetSmartPlayListConditionPropertyComboBoxItemList(),
                ConditionOperatorList = this.GetSmartPlayListConditionOperatorComboBoxItemList(),

				RestrictionPropertyItemList = this.GetSmartPlayListRestrictionPropertyComboBoxItemList(),
				RestrictionOperatorList = this.GetSmartPlayListRestrictionOperatorComboBoxItemList(),
			};

			return plInfo;
		}

		/// <summary>
		/// Lists the properties a condition can test. In every entry the first flag pair is true,
		/// false, whereas the restriction list uses false, true. The trailing string is the value
		/// that BuildSmartPlayListFilterString inserts as the column name. The Size label carries
		/// "(MB)" because the filter builder multiplies the entered value by 1024 * 1024.
		/// </summary>
		private List<SmartPlayListPropertyInfo> GetSmartPlayListConditionPropertyComboBoxItemList()
		{
			List<SmartPlayListPropertyInfo> retList = new List<SmartPlayListPropertyInfo>
			{
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.ConditionNone, Res.CMN_Select, true, false, SmartPlayListPropertyValueType.None, false, ""),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.DiscNo, Res.CTM_DiscNo, true, false, SmartPlayListPropertyValueType.Number, true, "DiscNo"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.PublishYear, Res.CTM_PublishYear, true, false, SmartPlayListPropertyValueType.Number, true, "Year"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Bitrate, Res.CMN_Bitrate, true, false, SmartPlayListPropertyValueType.ComboBitrate, true, "Bitrate"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.UserRating, Res.CTM_UserRating, true, false, SmartPlayListPropertyValueType.Rating, true, "Rating"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.DateModified, Res.CTM_DateModified, true, false, SmartPlayListPropertyValueType.DateTime, true, "Date"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.AlbumRating, Res.CTM_AlbumRating, true, false, SmartPlayListPropertyValueType.AlbumRating, true, "AlbumRating"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.PlayCount, Res.CTM_PlayCount, true, false, SmartPlayListPropertyValueType.Number, true, "PlayCount"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Time, Res.CMN_Duration, true, false, SmartPlayListPropertyValueType.Playtime, true, "PlayLength"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.DateLastPlayed, Res.CTM_DateLastPlayed, true, false, SmartPlayListPropertyValueType.DateTime, true, "DateLastPlayed"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.DateAdded, Res.CTM_DateAdded, true, false, SmartPlayListPropertyValueType.DateTime, true, "DateAdded"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Size, Res.CMN_Size + "(MB)", true, false, SmartPlayListPropertyValueType.Number, true, "FileSize"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.TrackNo, Res.CMN_TrackNo, true, false, SmartPlayListPropertyValueType.Number, true, "TrackNo"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.FilePath, Res.CTM_Path, true, false, SmartPlayListPropertyValueType.FilePath, false, "FileDir"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Artist, Res.CTM_MusicArtist, true, false, SmartPlayListPropertyValueType.Text, false, "Artist"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Album, Res.CTM_Album, true, false, SmartPlayListPropertyValueType.Text, false, "Album"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.AlbumArtist, Res.CTM_AlbumArtist, true, false, SmartPlayListPropertyValueType.Text, false, "AlbumArtist"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Composer, Res.CMN_Composer, true, false, SmartPlayListPropertyValueType.Text, false, "Composer"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Genre, Res.CMN_Genre, true, false, SmartPlayListPropertyValueType.ComboGenre, false, "Genre"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.FileType, Res.CMN_FileType, true, false, SmartPlayListPropertyValueType.ComboMediaType, false, "MediaTypeName"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.Title, Res.CTM_Title, true, false, SmartPlayListPropertyValueType.Text, false, "Title"),
			};
			return retList;
		}

		/// <summary>
		/// Lists the restriction kinds. ItemCount targets ReservedInt1, the column that
		/// SetDataTableToRandomNumber fills with ranks. The hour and minute entries both target
		/// PlayLength, and the MB and GB entries both target FileSize, so the filter builder's
		/// multipliers decide the unit.
		/// </summary>
		private List<SmartPlayListPropertyInfo> GetSmartPlayListRestrictionPropertyComboBoxItemList()
		{
			List<SmartPlayListPropertyInfo> retList = new List<SmartPlayListPropertyInfo>
			{
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.ConditionNone, Res.CMN_Select, false, true, SmartPlayListPropertyValueType.None, false, ""),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.ItemCount, Res.CTM_ItemCount, false, true, SmartPlayListPropertyValueType.Number, false, "ReservedInt1"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.TimeHour, Res.CMN_Time, false, true, SmartPlayListPropertyValueType.TimeSpan, false, "PlayLength"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.TimeMin, Res.CMN_Minute, false, true, SmartPlayListPropertyValueType.TimeSpan, false, "PlayLength"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.SizeMB, Res.CTM_MB, false, true, SmartPlayListPropertyValueType.Number, false, "FileSize"),
				new SmartPlayListPropertyInfo(PlayListProperty.SmartPlayCondition.SizeGB, Res.CTM_GB, false, true, SmartPlayListPropertyValueType.Number, false, "FileSize"),
			};
			return retList;
		}

		/// <summary>
		/// Each operator carries two flags. The first is true for exactly the operators that the
		/// number and date branches of BuildSmartPlayListFilterString handle (equal, not equal,
		/// less, greater, range). The second is true for those that the text branch handles (equal,
		/// not equal, contains, does not contain).
		/// </summary>
		private List<ConditionOperatorInfo> GetSmartPlayListConditionOperatorComboBoxItemList()
		{
			List<ConditionOperatorInfo> retList = new List<ConditionOperatorInfo>
			{
				new ConditionOperatorInfo(Res.CTM_Equal, PlayListProperty.ConditionCompare.Equal, true, true),
				new ConditionOperatorInfo(Res.CTM_NotEqual, PlayListProperty.ConditionCompare.NotEqual, true, true),
				new ConditionOperatorInfo(Res.CTM_LessThan, PlayListProperty.ConditionCompare.Less, true, false),
				new ConditionOperatorInfo(Res.CTM_GreaterThan, PlayListProperty.ConditionCompare.Greater, true, false),
				new ConditionOperatorInfo(Res.CTM_SetRange, PlayListProperty.ConditionCompare.SetRange, true, false),
				new ConditionOperatorInfo(Res.CTM_Contain, PlayListProperty.ConditionCompare.IsContained, false, true),
				new ConditionOperatorInfo(Res.CTM_NotContain, PlayListProperty.ConditionCompare.IsNotContained, false, true),
			};
			return retList;
		}

		/// <summary>
		/// These restriction orderings map to the sort keys in BuildSmartPlayListFilterString:
		/// Artist, Album and Title ascending. Random sets the randomize flag instead of adding a
		/// sort key.
		/// </summary>
		private List<RestrictionOperatorInfo> GetSmartPlayListRestrictionOperatorComboBoxItemList()
		{
			List<RestrictionOperatorInfo> retList = new List<RestrictionOperatorInfo>
			{
				new RestrictionOperatorInfo(Res.CMN_Random, PlayListProperty.LimitType.Random),
				new RestrictionOperatorInfo(Res.CTM_OrderByArtist, PlayListProperty.LimitType.Artist),
				new RestrictionOperatorInfo(Res.CTM_OrderByAlbum, PlayListProperty.LimitType.Album),
				new RestrictionOperatorInfo(Res.CTM_OrderByMusic, PlayListProperty.LimitType.Music),
			};
			return retList;
		}

		/// <summary>
		/// Uses the main window's media type, whereas CreateNewPlayList uses the current library's
		/// type.
		/// </summary>
		private string GetUntitledPlayListName()
		{
			string retName = DBManager.Instance.GetDefaultAlbumName(ContentsManagerData.EMediaType2EContentsType(MainWnd.CurrentMediaType));
			return retName;
		}
		
		/// <summary>
		/// Starts from the empty template, so the combo lists are present, and then fills in the
		/// name, the auto update flag, whether the type is Auto, and the stored smart conditions
		/// when there are any.
		/// </summary>
		public UISmartPlayListInfo CreateySmartPlayListDataWithPlayListProperty(PlayListProperty plProp)
		{
			UISmartPlayListInfo plInfo = CreateEmptySmartPlayListData();

			plInfo.SmartPlayListName = plProp.Title;
			plInfo.IsAutoUpdate = plProp.AutoUpdate > 0 ? true : false;
			plInfo.IsAutoPlayList = ContentsManagerData.Number2EPlayListType(plProp.PlayListType) == PlayListProperty.EPlayListType.Auto ? true : false;
			if (plProp.SmartPlayList != null)
			{
				plInfo.ConverToSmartPlayListItemInfoAndFill(plProp.SmartPlayList);
			}

			return plInfo;
		}


		#region Common Method
		/// <summary>
		/// The menu is only assigned to the button here. WPF then opens it as the button's
		/// ContextMenu on the same right click.
		/// </summary>
		private void ShowAllButtonContextMenu(string contextMenuName)
		{
			ui_btnAll.Focus();

			ContextMenu menu = this.FindResource(contextMenuName) as ContextMenu;
			ui_btnAll.ContextMenu = menu;
		}
		/// <summary>
		/// Turns the given selected rows into file paths and lets the main window add a send to
		/// device submenu for those files to the menu.
		/// </summary>
		private void AddSendToDeviceMenu(ContextMenu menu, System.Collections.IList selectedItemList)
		{
			ContentsManagerMainWindow mainWindow = MainWnd;
			string[] files = mainWindow.GetSelectedFilePaths(selectedItemList);
			mainWindow.CreateSendPlayListToDeviceMenu(menu, files);
		}

		/// <summary>
		/// The list contents are selected in full before the menu is built, so the send to device
		/// entry covers every item of the playlist. In cover view the cover list is selected first.
		/// Device playlists get their own menu and no send to device submenu.
		/// </summary>
		private void ShowMusicContextMenu(FrameworkElement itemPanel)
		{
			ContextMenu menu = itemPanel.ContextMenu;

			if (!MainWnd._MusicManagerEx.IsTrackView)
				MainWnd._MusicManagerEx.ui_lbxCoverWrapView.SelectAll();
			
			MultiDragListView musicList = MainWnd._MusicManagerEx.MusicGrid;
			if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Auto)
			{
				menu = this.FindResource("SmartPlayListContextMenu") as ContextMenu;
				musicList.SelectAll();
				AddSendToDeviceMenu(menu, musicList.SelectedItems);
			}
			else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.SmartPlayList)
			{
				menu = this.FindResource("UserSmartPlayListContextMenu") as ContextMenu;
				musicList.SelectAll();
				AddSendToDeviceMenu(menu, musicList.SelectedItems);
			}
			else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Device)
			{
				menu = this.FindResource("DevicePlayListContextMenu") as ContextMenu;
			}
			else // Normal PlayList
			{
				menu = this.FindResource("UserPlayListContextMenu") as ContextMenu;
				musicList.SelectAll();
				AddSendToDeviceMenu(menu, musicList.SelectedItems);
			}

			MainWnd._MusicManagerEx.ToggleContextMenu(Res.CTM_LibraryArtWork, CurrentLibraryInfo.IsTextMode ? Visibility.Collapsed : Visibility.Visible, menu);
			itemPanel.ContextMenu = menu;
		}

		/// <summary>
		/// Same pattern as the music menu. Here only Auto and Device have their own menus, and
		/// every other type, smart playlists included, gets the user playlist menu with a send to
		/// device submenu over the whole grid.
		/// </summary>
		private void ShowPhotoContextMenu(FrameworkElement itemPanel)
		{
			ContextMenu menu = itemPanel.ContextMenu;

			DataGridControl PhotoList = MainWnd._PhotoManagerEx.PhotoGrid;
			if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Auto)
			{
				menu = this.FindResource("PhotoAutoPlayListContextMenu") as ContextMenu;
				PhotoList.SelectAll();
				AddSendToDeviceMenu(menu, PhotoList.SelectedItems);
			}
			else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Device)
			{
				menu = this.FindResource("PhotoDevicePlayListContextMenu") as ContextMenu;
			}
			else // Normal PlayList
			{
				menu = this.FindResource("PhotoUserPlayListContextMenu") as ContextMenu;
				PhotoList.SelectAll();
				AddSendToDeviceMenu(menu, PhotoList.SelectedItems);
			}

			MainWnd._MusicManagerEx.ToggleContextMenu(Res.CTM_LibraryArtWork, CurrentLibraryInfo.IsTextMode ? Visibility.Collapsed : Visibility.Visible, menu);

			itemPanel.ContextMenu = menu;
		}

		/// <summary>
		/// The video counterpart of ShowPhotoContextMenu, with the same three-way choice over the
		/// video grid. The artwork entry is toggled through the music manager, as for photos.
		/// </summary>
		private void ShowVideoContextMenu(FrameworkElement itemPanel)
		{
			ContextMenu menu = itemPanel.ContextMenu;

			DataGridControl VideoList = MainWnd._VideoManagerEx.VideoGrid;
			if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Auto)
			{
				menu = this.FindResource("VideoAutoPlayListContextMenu") as ContextMenu;
				VideoList.SelectAll();
				AddSendToDeviceMenu(menu, VideoList.SelectedItems);
			}
			else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Device)
			{
				menu = this.FindResource("VideoDevicePlayListContextMenu") as ContextMenu;
			}
			else // Normal PlayList
			{
				menu = this.FindResource("VideoUserPlayListContextMenu") as ContextMenu;
				VideoList.SelectAll();
				AddSendToDeviceMenu(menu, VideoList.SelectedItems);
			}

			MainWnd._MusicManagerEx.ToggleContextMenu(Res.CTM_LibraryArtWork, CurrentLibraryInfo.IsTextMode ? Visibility.Collapsed : Visibility.Visible, menu);

			itemPanel.ContextMenu = menu;
		}
		#endregion

		#region Current Mediatype PlayList
		/// <summary>
		/// The database row is found by the selected item's DBLinkID. The list items are then
		/// refreshed so that bindings show the new title, and the row is scrolled back into view.
		/// </summary>
		private void RenameSelectedItemPlayList(string oldName, string newName)
		{
			PlayListProperty playListProperty = ui_lbxAlbumListBar.SelectedItem as PlayListProperty;

			DBManager.Instance.UpdatePlayListName(playListProperty.DBLinkID, newName);
			DBManager.Instance.UpdateTable(DBManager._tableEnum.Playlist);

			ui_lbxAlbumListBar.Items.Refresh();
			ui_lbxAlbumListBar.ScrollIntoView(ui_lbxAlbumListBar.SelectedItem);
		}

		#region ContextMenu Event Handler
		private void mnuItemArtWork_Click(object sender, RoutedEventArgs e)
		{
			AddArtwork_Click();
		}
		/// <summary>
		/// Opens the day period popup at the mouse. Only the slider for the selected auto type is
		/// made visible and set to the stored period. Other playlist types show just the labels,
		/// with whatever text they held before.
		/// </summary>
		private void GetLatestValue(object sender, RoutedEventArgs e)
		{
			PlayListProperty playListProperty = CurrentLibraryInfo.SelectedPlayList;
			if (playListProperty == null)
				return;

			ui_popLatestSet.IsOpen = false;
			ui_popLatestSet.VerticalOffset = 0;
			ui_popLatestSet.HorizontalOffset = 0;
			ui_popLatestSet.Placement = PlacementMode.MousePoint;

			ui_lblSldValue.Visibility = Visibility.Collapsed;
			ui_lblSldRes.Visibility = Visibility.Collapsed;

			ui_sldImport.Visibility = Visibility.Collapsed;
			ui_sldModified.Visibility = Visibility.Collapsed;
			ui_popLatestSet.IsOpen = true;
			ui_popLatestSet.Visibility = Visibility.Visible;
			GetAutoPlaylistSetting();
			if (playListProperty.AutoPlayListType == (int)AutoPlayListType.RecentlyImported)
			{
				ui_sldImport.Visibility = Visibility.Visible;

				ui_lblSldValue.Content = autoSettings.recentlyImportPeriod.ToString();
				ui_lblSldRes.Content = Res.CTM_Day;
				ui_sldImport.Value = autoSettings.recentlyImportPeriod;
			}
			else if (playListProperty.AutoPlayListType == (int)AutoPlayListType.RecentlyModified)
			{
				ui_sldModified.Visibility = Visibility.Visible;

				ui_lblSldValue.Content = autoSettings.recentlyModifiedPeriod.ToString();
				ui_lblSldRes.Content = Res.CTM_Day;
				ui_sldModified.Value = autoSettings.recentlyModifiedPeriod;
			}
			ui_lblSldValue.Visibility = Visibility.Visible;
			ui_lblSldRes.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Lets the user pick one image, which is stored as cover art for every selected playlist.
		/// Nothing happens with no selection or in text mode, where covers are not shown.
		/// </summary>
		public void AddArtwork_Click()
		{
			if (ui_lbxAlbumListBar.SelectedItems.Count == 0)
				return;

			if (CurrentLibraryInfo.IsTextMode)
				return;

			string filter = string.Empty;
			FileFormat.Instance.SetFileDialogDefExt(ref filter, EMediaType.PhotoMajor, EMediaType.None);

			OpenFileWindow openFileDlg = new OpenFileWindow();
			openFileDlg.MultiSelect = false;
			openFileDlg.FolderSelectable = false;
			// The last character of the built filter string is cut off before it is passed to the
			// file window.
			openFileDlg.Filter = filter.Substring(0, filter.Length - 1);
			MessageBoxFrame msgFrame = new MessageBoxFrame(openFileDlg, Res.CMN_RegisterAlbumArt);
			CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, msgFrame, false);

			if (msgFrame.ReturnMessageBoxResult == MessageBoxResult.OK)
			{
				string CoverArtPath = openFileDlg.FileName;
				if (string.IsNullOrEmpty(CoverArtPath))
					return;
				
				PlayListProperty[] selectedPlayList = new PlayListProperty[ui_lbxAlbumListBar.SelectedItems.Count];
				ui_lbxAlbumListBar.SelectedItems.CopyTo(selectedPlayList, 0);

				foreach (PlayListProperty pl in selectedPlayList)
				{
					if (pl != null)
					{
						// Each selected playlist gets its own AlbumArt built from the same file at
						// 600 by 600. When no image buffer results, that playlist's stored art is
						// left unchanged.
						AlbumArt AA = new AlbumArt(CoverArtPath, 600, 600);
						if (AA.ImageBuffer != null)
						{
							DBManager.Instance.UpdatePlayListCoverArt(pl.DBLinkID, AA.ImageBuffer);
						}
					}
				}
				// The bar is rebound with the same selected index, so the new cover art is read
				// back from the database.
				int index = ui_lbxAlbumListBar.SelectedIndex;
				ReBindAfterUpdatePlayList(index);
			}
		}

		/// <summary>
		/// Deletes only stored Smart or Normal playlists, after a confirmation box. The selection
		/// then falls back to the All entry. While a scan or a delete is running, or with nothing
		/// selected, the method does nothing.
		/// </summary>
		public void DeletePlayList()
		{
			if (MainWnd.IsWorkingScan || MainWnd.IsWorkingDelete)
				return;

			if (ui_lbxAlbumListBar.SelectedItem == null)
				return;

			if (CurrentSelectedPlayList.PlayListType != (int)PlayListProperty.EPlayListType.SmartPlayList
				&& CurrentSelectedPlayList.PlayListType != (int)PlayListProperty.EPlayListType.Normal)
				return;

			PlayListProperty playListProperty = ui_lbxAlbumListBar.SelectedItem as PlayListProperty;

			// A DBLinkID of -1 means the entry was never stored, so there is no database row to
			// delete.
			if (playListProperty.DBLinkID == -1)
				return;

			MessageBoxResult result = CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MainWnd, TypedMessagePanel.MessageType.Question, Res.CTM_ConfirmDeletePlayList, Res.CMN_DelPlaylist, MessageBoxOption.OKCancel);

			if (result == MessageBoxResult.OK)
			{
				long[] idlist = new long[] { playListProperty.DBLinkID };
				DBManager.Instance.DeletePlayList(idlist);
				CurrentLibraryInfo.PlayList.Remove(playListProperty);

				CurrentLibraryInfo.SelectedPlayListID = CurrentLibraryInfo.AllPlayList.DBLinkID;
				SelectAllPlayList();
			}
		}

		#endregion

		#endregion
		
		#region Load & Unload
		/// <summary>
		/// The bar's filter, sorter and selection are restored first. Then the drop advisor is
		/// created with the formats the bar accepts and attached as the list bar's drop target, and
		/// it is given the playlist selected at load time.
		/// </summary>
		private void thisUC_Loaded(object sender, RoutedEventArgs e)
		{
			UISelectCurrentPlayList();

			_listbarTargetAdvisor = new XceedGridDropTargetAdvisor() {
				SupportedFormats = "ListFormat,MusicManager,PhotoManager,VideoManager,MusicPlayer,ImageViewer,VideoPlayer",
				MediaFormats = "Audio,Music,Photo,Video",
				CanChangeMouseEffectDynamically = true
			};
			ui_lbxAlbumListBar.SetValue(DragDropManager.DropTargetProperty, this._listbarTargetAdvisor);
			this._listbarTargetAdvisor.PlayListInfo = this.CurrentSelectedPlayList;
			ui_btnAll.Focus();
		}

		/// <summary>
		/// An order change not yet saved is written to the database before the control goes away.
		/// The list view's filter is then removed, so that other users of the same default view see
		/// every playlist.
		/// </summary>
		private void thisUC_Unloaded(object sender, RoutedEventArgs e) {
			if (_playListOrderModified)
			{
				_playListOrderModified = false;

				SavePlayListExposureSettings();
			}

			ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lbxAlbumListBar.ItemsSource);
			if (view != null)
				view.Filter = null;
		}
		#endregion Load & Unload

		/// <summary>
		/// Hides the All entry, which the separate All button stands for, and any playlist whose
		/// IsDisplayed flag is false.
		/// </summary>
		bool FilterPlayList(object item)
		{
			PlayListProperty p = (PlayListProperty)item;
			return p.PlayListType != (int)PlayListProperty.EPlayListType.AllType && p.IsDisplayed;
		}

		/// <summary>
		/// Shows the library's stored selection in the UI. The mouse flags are cleared first, so
		/// the checked and selection-changed handlers do not react to these assignments. First
		/// throws if SelectedPlayListID matches no playlist of the current library.
		/// </summary>
		public void UISelectCurrentPlayList()
		{
			if (ui_lbxAlbumListBar.ItemsSource == null)
				return;

			ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lbxAlbumListBar.ItemsSource);
			view.Filter = FilterPlayList;
			view.CustomSort = new PlayListCustomSorter();

			PlayListProperty selectedPL = CurrentLibraryInfo.PlayList.First(pl => pl.DBLinkID == CurrentLibraryInfo.SelectedPlayListID);

			if (CurrentLibraryInfo.IsAllSelected)
			{
				_isMouseInBtnAll = false;
				ui_btnAll.IsChecked = true;
				_isMouseInListBar = false;
				ui_lbxAlbumListBar.SelectedItem = null;
			}
			else
			{
				_isMouseInBtnAll = false;
				ui_btnAll.IsChecked = false;
				_isMouseInListBar = false;
				ui_lbxAlbumListBar.SelectedItem = selectedPL;
				ui_lbxAlbumListBar.ScrollIntoView(ui_lbxAlbumListBar.SelectedItem);
			}
		}

		/// <summary>
		/// Toggles only when the requested mode differs from the current one, so calling it again
		/// with the same value is a no-op.
		/// </summary>
		public void ChangeMode(bool isTextMode) {
			if (isTextMode == CurrentLibraryInfo.IsTextMode) {
				return;
			}

			ToggleViewMode();
		}

		private void ToggleViewMode() {
			CurrentLibraryInfo.IsTextMode = !CurrentLibraryInfo.IsTextMode;

			UISelectCurrentPlayList();
		}

		/// <summary>
		/// Reacts only while the mouse is over the button or SelectAllPlayList has set the flag.
		/// The search is cleared, the All entry becomes the stored selection, the list box
		/// selection is cleared, and the views are rebound through the selection event.
		/// </summary>
		private void ui_BtnAll_Checked(object sender, RoutedEventArgs e)
		{
			if (_isMouseInBtnAll)
			{
				MainWnd._MusicManagerEx.ClearSearchCondition(false);
				CurrentLibraryInfo.SelectedPlayListID = CurrentLibraryInfo.AllPlayList.DBLinkID;
				ui_lbxAlbumListBar.SelectedItem = null;
				
				RoutedEventArgs args = new RoutedEventArgs(PlayListSelectionChangedEvent, this);
				OnPlayListSelectionChanged(args);
			}
		}

		/// <summary>
		/// Acts only on selections made by the user, or through SelectPlayList, while
		/// _isMouseInListBar is true. A change that adds no item, such as clearing the selection,
		/// falls back to the All entry.
		/// </summary>
		private void ui_lbxAlbumList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_isMouseInListBar == false)
				return;

			MainWnd._MusicManagerEx.ClearSearchCondition(false);

			PlayListProperty selectedItem = e.AddedItems.Count > 0 ? e.AddedItems[0] as PlayListProperty : CurrentLibraryInfo.AllPlayList;
			CurrentLibraryInfo.SelectedPlayListID = selectedItem.DBLinkID;

			if (selectedItem.PlayListType == (int)PlayListProperty.EPlayListType.AllType)
			{
				ui_btnAll.IsChecked = true;
			}
			else
			{
				// Picking a real playlist resets the manager's view mode. For music it also
				// switches to the track-only layout before the rebinding.
				if (CurrentLibraryInfo.CurrentMediaType == EMediaType.MusicMajor)
				{
					MainWnd._MusicManagerEx.ClearViewMode();
					MainWnd._MusicManagerEx.DisplayByViewMode(ToggleCoverViewType.OnlyTrack);
				}
				else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.PhotoMajor)
				{
					MainWnd._PhotoManagerEx.ClearViewMode();
				}
				else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.VideoMajor)
				{
					MainWnd._VideoManagerEx.ClearViewMode();
				}
				ui_btnAll.IsChecked = false;
			}

			RoutedEventArgs args = new RoutedEventArgs(PlayListSelectionChangedEvent, this);
			OnPlayListSelectionChanged(args);
		}

		/// <summary>
		/// The menu depends on the type of the playlist that is selected now, not on the row that
		/// was clicked, and it is attached to whichever Grid, StackPanel or DockPanel raised the
		/// event. Nothing happens with no selection.
		/// </summary>
		private void StackPanel_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (ui_lbxAlbumListBar.SelectedIndex < 0)
				return;

			FrameworkElement itemPanel = null;

			if (sender is System.Windows.Controls.Grid)
			{
				itemPanel = sender as System.Windows.Controls.Grid;
			}
			else if (sender is System.Windows.Controls.StackPanel)
			{
				itemPanel = sender as System.Windows.Controls.StackPanel;
			}
			else if (sender is DockPanel)
			{
				itemPanel = sender as DockPanel;
			}

			switch (CurrentLibraryInfo.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				ShowMusicContextMenu(itemPanel);
				break;
			case EMediaType.PhotoMajor:
				ShowPhotoContextMenu(itemPanel);
				break;
			case EMediaType.VideoMajor:
				ShowVideoContextMenu(itemPanel);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// When All is already selected the press is marked handled, so clicking the checked button
		/// again does not uncheck it. The flag is set either way, so the Checked handler treats the
		/// next check as a user action.
		/// </summary>
		private void ui_btnAll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (CurrentLibraryInfo.IsAllSelected)
				e.Handled = true;

			_isMouseInBtnAll = true;
		}

		/// <summary>
		/// The All button's menu is chosen by media type. Other types leave the button's current
		/// menu in place.
		/// </summary>
		private void ui_btnAll_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			switch (CurrentLibraryInfo.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				ShowAllButtonContextMenu("AllMusicPlayListContextMenu");
				break;
			case EMediaType.PhotoMajor:
				ShowAllButtonContextMenu("AllPhotoPlayListContextMenu");
				break;
			case EMediaType.VideoMajor:
				ShowAllButtonContextMenu("AllVideoPlayListContextMenu");
				break;
			}
		}

		/// <summary>
		/// Handles an inline title edit. A blank title or a name already stored for this content
		/// type shows a warning, puts the old text back, keeps the box in edit mode and marks the
		/// event handled. Only an accepted name reaches RenameSelectedItemPlayList.
		/// </summary>
		private void ui_tblText_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
		{
			if (e.NewValue == e.OldValue)
				return;

			if (string.IsNullOrEmpty(e.NewValue.Trim()))
			{
				CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(MainWnd, TypedMessagePanel.MessageType.Question, Res.CMN_TitleRequired, Res.CMN_Warning, MessageBoxOption.OK);
				EditableTextBlock editableTextBlock = sender as EditableTextBlock;
				editableTextBlock.Text = e.OldValue;
				editableTextBlock.IsInEditMode = true;
				e.Handled = true;
				return;
			}

			string warningMessage;
			// The warning names a playlist for music and an album for photo and video.
			if (CurrentLibraryInfo.CurrentMediaType == EMediaType.MusicMajor)
				warningMessage = string.Format(Res.CMN_SameAlbumNameExists, Res.CMN_Playlist);
			else
				warningMessage = string.Format(Res.CMN_SameAlbumNameExists, Res.CMN_Album);
			if (DBManager.Instance.IsExistPlayList(e.NewValue, ContentsManagerData.EMediaType2EContentsType(CurrentLibraryInfo.CurrentMediaType)))
			{
				CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, warningMessage, Res.CMN_Warning, MessageBoxOption.OK);
				EditableTextBlock editableTextBlock = sender as EditableTextBlock;
				editableTextBlock.Text = e.OldValue;
				editableTextBlock.IsInEditMode = true;
				e.Handled = true;
				return;
			}

			RenameSelectedItemPlayList(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Runs on the worker thread. Each ID is added to the target playlist, and for music an
		/// item found in AllMusic whose IsManaged value parses as false is marked managed first.
		/// The playlist items table is updated once, after the loop, and the playlist is returned
		/// as the result.
		/// </summary>
		private void BG_AddToPlaylist_DoWork(object sender, DoWorkEventArgs e)
		{
			AddToPlaylistInfo runInfo = e.Argument as AddToPlaylistInfo;
			if (runInfo == null)
				return;

			if (runInfo.ItemIDs == null || runInfo.ItemIDs.Length == 0 || runInfo.Playlist == null)
				return;
			
			for(int i=0; i<runInfo.ItemIDs.Length ; i++)
			{
				if (runInfo.Playlist.ContentsType == (int)EContentsType.Music)
				{
					//선택 항목 중 체크 설정 안 되어 있는 것들은 체크 설정
					DataRow[] dr = MainWnd._MusicManagerEx.AllMusic.Select("NID = " + runInfo.ItemIDs[i]);
					
					if (dr != null && dr.Length > 0)
					{
						bool isManaged = false;
						// Only a value that parses as false is changed. A missing or unparsable
						// value leaves the item as it is, and the item is still added to the
						// playlist below.
						bool result = bool.TryParse(dr[0]["IsManaged"].ToString(), out isManaged);
						if(result && !isManaged)
						{
							DBManager.Instance.SetIsManaged(DBManager._tableEnum.MusicMajor, runInfo.ItemIDs[i], true);
							DBManager.Instance.UpdateTable(DBManager._tableEnum.MusicMajor);
						}
					}
				}
				DBManager.Instance.AddPlayListItem(runInfo.Playlist.DBLinkID, runInfo.ItemIDs[i]);
			}

			DBManager.Instance.UpdateTable(DBManager._tableEnum.PlaylistItems);

			e.Result = runInfo.Playlist;
		}

		/// <summary>
		/// BackgroundWorker raises this on the thread that started it, the UI thread here. The
		/// views are rebound only if the playlist that was filled is still the one selected, so a
		/// selection change during the add is not overwritten. The animation is hidden in every
		/// case.
		/// </summary>
		private void BG_AddToPaylist_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			//넘어온 결과값과 플레이 리스트 화면의 Current 값을 확인 하여 하단 리스트를 다시 표시
			if ((e.Result is PlayListProperty) == true)
			{
				PlayListProperty curResult = (e.Result as PlayListProperty);
				
				if (curResult.DBLinkID == CurrentSelectedPlayList.DBLinkID)
				{
					if (CurrentLibraryInfo.CurrentMediaType == EMediaType.MusicMajor 
						|| CurrentLibraryInfo.CurrentMediaType == EMediaType.VideoMajor
						|| CurrentLibraryInfo.CurrentMediaType == EMediaType.PhotoMajor)
					{
						if(!CurrentLibraryInfo.IsAllSelected && e.Result is PlayListProperty)
							ReQueryUserPlayListTable((PlayListProperty)e.Result);

						ViewAlbum();
					}
				}
			}
			
			ShowWaitingAnimation(false);
		}

		/// <summary>
		/// The animation grid is taken from the manager that matches the library's media type. The
		/// waiting message is set only when the grid is shown. An unknown media type does nothing.
		/// </summary>
		private void ShowWaitingAnimation(bool isShow)
		{
			System.Windows.Controls.Grid AnimationGrid = null;

			if (CurrentLibraryInfo.CurrentMediaType == EMediaType.MusicMajor)
			{
				AnimationGrid = MainWnd._MusicManagerEx.AnimationGrid;
			}
			else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.VideoMajor)
			{
				AnimationGrid = MainWnd._VideoManagerEx.AnimationGrid;
			}
			else if (CurrentLibraryInfo.CurrentMediaType == EMediaType.PhotoMajor)
			{
				AnimationGrid = MainWnd._PhotoManagerEx.AnimationGrid;
			}

			if (null != AnimationGrid)
			{
				if(isShow)
				{
					WaitingAni ctrl = VisualTreeSearch.GetDescendantByType(AnimationGrid, typeof(WaitingAni)) as WaitingAni;
					if (null != ctrl)
					{
						ctrl.WaitMessage = Res.CMN_WaitAMomnet;
					}
				}

				AnimationGrid.Visibility = isShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Together, the enter, leave and press handlers below keep the two gate flags in step with
		/// the mouse position, which is how the selection handlers tell user clicks from changes
		/// made in code.
		/// </summary>
		private void ui_btnAll_MouseEnter(object sender, MouseEventArgs e)
		{
			_isMouseInBtnAll = true;
		}

		private void ui_btnAll_MouseLeave(object sender, MouseEventArgs e)
		{
			_isMouseInBtnAll = false;
		}

		private void ui_lbxAlbumListBar_MouseEnter(object sender, MouseEventArgs e)
		{
			_isMouseInListBar = true;
		}

		private void ui_lbxAlbumListBar_MouseLeave(object sender, MouseEventArgs e)
		{
			_isMouseInListBar = false;
		}

		private void ui_lbxAlbumListBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_isMouseInListBar = true;
		}

		/// <summary>
		/// Capture is released as soon as the list box takes it, so the mouse is not held by the
		/// list after a press.
		/// </summary>
		private void ui_lbxAlbumListBar_GotMouseCapture(object sender, MouseEventArgs e)
		{
			ListBox control = sender as ListBox;
			if (control != null)
				control.ReleaseMouseCapture();
		}

		/// <summary>
		/// Closing the popup commits the value: the label text set by PopLatestSet_ValueChanged is
		/// trimmed and parsed as the new day period, the views are rebound for the two auto types,
		/// and the settings are written to the registry for photo or video.
		/// </summary>
		private void PopLatestSet_MouseLeave(object sender, MouseEventArgs e)
		{
			ui_popLatestSet.IsOpen = false;
			ui_lblSldValue.Visibility = Visibility.Collapsed;
			ui_lblSldRes.Visibility = Visibility.Collapsed;

			string valueText = ui_lblSldValue.Content.ToString();
			valueText = valueText.Trim();
			ui_lblSldValue.Content = valueText;

			if (CurrentLibraryInfo.SelectedPlayList.AutoPlayListType == (int)AutoPlayListType.RecentlyImported)
			{
				autoSettings.recentlyImportPeriod = int.Parse(valueText);
				ViewAlbum();
			}
			else if (CurrentLibraryInfo.SelectedPlayList.AutoPlayListType == (int)AutoPlayListType.RecentlyModified)
			{
				autoSettings.recentlyModifiedPeriod = int.Parse(valueText);
				ViewAlbum();
			}
			SetAutoPlaylistSetting();
		}

		/// <summary>
		/// Holds the day periods for the current library, loaded by GetAutoPlaylistSetting and
		/// saved by SetAutoPlaylistSetting. ViewAlbum reads it to build the date filters.
		/// </summary>
		AutoAlbumSettings autoSettings;
		/// <summary>
		/// Marshalled byte for byte to and from the registry, so the field order and the field
		/// types fix the stored layout: 8 bytes, import period first.
		/// </summary>
		public struct AutoAlbumSettings
		{
			public int recentlyImportPeriod;
			public int recentlyModifiedPeriod;
		}
		/// <summary>
		/// Shows the slider value with the day unit while it moves. The value is only parsed and
		/// stored later, in PopLatestSet_MouseLeave.
		/// </summary>
		private void PopLatestSet_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{

			Slider control = sender as Slider;
			if (control == null)
				return;

			ui_lblSldRes.Content = Res.CTM_Day;
			ui_lblSldValue.Content = control.Value.ToString();
		}

		/// <summary>
		/// Adds dropped content to the given playlist. Formats whose data are DataRows of the
		/// library (managers, the music player) are resolved to item IDs and added in the
		/// background. File drops and other file-path sources are passed as paths to
		/// MainWnd.AddFiles. The drop is ignored during a delete or a music update.
		/// </summary>
		public void PlayListItem_DropEx(PlayListProperty property, DragEventArgs e)
		{
			if (MainWnd.IsWorkingDelete || MainWnd.IsMusicUpdateRunning)
				return;

			e.Effects = DragDropEffects.None;

			// Only the listed formats are accepted. Anything else returns with the effect set to
			// None.
			if (!e.Data.GetDataPresent("MusicManager") &&
				!e.Data.GetDataPresent("VideoManager") &&
				!e.Data.GetDataPresent("PhotoManager") &&
				!e.Data.GetDataPresent("MusicPlayer") &&
				!e.Data.GetDataPresent("VideoPlayer") &&
				!e.Data.GetDataPresent("ImageViewer") &&
				!e.Data.GetDataPresent("ListFormat") &&
				!e.Data.GetDataPresent("VideoViewArea") &&
				!e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return;
			}

			string format;
			// The checks run in a fixed order, so when several formats are present the first match
			// wins. VideoViewArea is handled here only when its data is not a list of strings. A
			// list of paths goes to the file branch below.
			if (e.Data.GetDataPresent("MusicManager"))
			{
				format = "MusicManager";
			}
			else if (e.Data.GetDataPresent("VideoManager"))
			{
				format = "VideoManager";
			}
			else if (e.Data.GetDataPresent("PhotoManager"))
			{
				format = "PhotoManager";
			}
			else if (e.Data.GetDataPresent("MusicPlayer"))
			{
				format = "MusicPlayer";
			}
			else if (e.Data.GetDataPresent("VideoViewArea") && !IsFilePathList(e.Data.GetData("VideoViewArea") as DraggedData))
			{
				format = "VideoViewArea";
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("ListFormat")
				 || e.Data.GetDataPresent("VideoPlayer") || e.Data.GetDataPresent("VideoViewArea") || e.Data.GetDataPresent("ImageViewer"))
			{
				// Every source in this branch ends up as an array of file paths. An empty result
				// returns without adding anything.
				string[] sourceItems = null;

				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] files = e.Data.GetData(DataFormats.FileDrop, true) as string[];

					List<string> fileList = new List<string>();
					MainWnd.GetFileList(files, CurrentLibraryInfo.CurrentMediaType, ref fileList);

					if (fileList.Count == 0)
					{
						return;
					}

					sourceItems = fileList.ToArray();
				}
				else
				{
					if (e.Data.GetDataPresent("VideoPlayer"))
					{
						DraggedData draggedData = e.Data.GetData("VideoPlayer") as DraggedData;

						if (null != draggedData)
						{
							if (draggedData.Data is IList)
							{
								IList list = draggedData.Data as IList;
								if (list != null)
								{
									int nIndex = 0;
									sourceItems = new string[list.Count];
									// Video player data are DataRowViews, and the path is read
									// from their FilePath column.
									foreach (DataRowView dr in list)
									{
										sourceItems[nIndex] = dr["FilePath"].ToString();
										nIndex++;
									}
								}
							}
						}
					}
					else if (e.Data.GetDataPresent("VideoViewArea"))
					{
						DraggedData draggedData = e.Data.GetData("VideoViewArea") as DraggedData;

						if (null != draggedData)
						{
							if (draggedData.Data is IList)
							{
								IList list = draggedData.Data as IList;
								if (list != null)
								{
									int nIndex = 0;
									sourceItems = new string[list.Count];
									foreach (string filePath in list)
									{
										sourceItems[nIndex] = filePath;
										nIndex++;
									}
								}
							}
						}
					}
					else if (e.Data.GetDataPresent("ImageViewer"))
					{
						DraggedData draggedData = e.Data.GetData("ImageViewer") as DraggedData;

						if (null != draggedData)
						{
							// The ImageViewer drag is accepted only when its file type matches the
							// current manager (image for music, file for photo, video for video),
							// or when it is a TrackRow. It must also pass the advisor's check.
							DragFileType fileType = (DragFileType)draggedData.FileType;
							EMediaType mediaType = (EMediaType)MainWnd.CurrentMediaType;

							if ((mediaType == EMediaType.MusicMajor) &&
								(fileType == DragFileType.Image))
							{
							}
							else if ((mediaType == EMediaType.PhotoMajor) &&
									(fileType == DragFileType.File))
							{
							}
							else if ((mediaType == EMediaType.VideoMajor) &&
									(fileType == DragFileType.Video))
							{
							}
							else if (fileType != DragFileType.TrackRow)
							{
								return;
							}

							// A list of file system objects gives one path each. A single
							// LocalFolder_ gives its own path, which AddFiles receives as one
							// entry.
							bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

							if (false == valid)
								return;

							if (draggedData.Data is IList)
							{
								IList list = draggedData.Data as IList;
								if (list != null)
								{
									int nIndex = 0;
									sourceItems = new string[list.Count];
									foreach (IFileSystemObject_ IFsystemObj in list)
									{
										sourceItems[nIndex] = IFsystemObj.FullPath;
										nIndex++;
									}
								}
							}
							else if (draggedData.Data is LocalFolder_)
							{
								sourceItems = new string[] { ((LocalFolder_)draggedData.Data).FullPath };
							}
						}
					}
					else
					{
						DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;

						if (null != draggedData)
						{
							bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

							if (false == valid)
								return;

							if (draggedData.Data is IList)
							{
								IList list = draggedData.Data as IList;
								// ListFormat lists are always turned into paths as music items,
								// whatever the current manager.
								sourceItems = MainWnd.GetDraggedFilePathList(list, EMediaType.MusicMajor).ToArray();
							}

						}
					}
				}

				if (sourceItems == null || sourceItems.Length == 0)
				{
					return;
				}

				// The playlist is given both by ID and as an object, and the paths are resolved
				// for the current media type by the main window.
				MainWnd.AddFiles(sourceItems, CurrentLibraryInfo.CurrentMediaType, property.DBLinkID, property, true);

				return;
			}
			else
			{
				return;
			}

			// Reached only for the manager and MusicPlayer formats. Their list holds DataRows, so
			// IDs come from the ItemID column for MusicPlayer and from NID otherwise.
			DraggedData rowsInfo = e.Data.GetData(format, true) as DraggedData;
			if (null != rowsInfo)
			{
				System.Collections.IList rows = rowsInfo.Data as System.Collections.IList;
				if (rows != null)
				{
					long[] nIDArr = new long[rows.Count];
					string[] filePaths = new string[rows.Count];

					for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
					{
						DataRow row = rows[rowIndex] as DataRow;
						if (row != null)
						{
							// A row whose ID fails to parse is skipped silently, leaving 0 in the
							// ID array and null in the path array at that position.
							try
							{
								if (format.Equals("MusicPlayer") || format.Equals("ImageViewer"))
								{
									if (format.Equals("MusicPlayer"))
									{
										nIDArr[rowIndex] = long.Parse(row["ItemID"].ToString());
										filePaths[rowIndex] = row["FilePath"].ToString();
									}
									else if (format.Equals("ImageViewer"))
									{
										nIDArr[rowIndex] = long.Parse(row["NID"].ToString());
										filePaths[rowIndex] = row["FilePath"].ToString();
									}
								}
								else
								{
									nIDArr[rowIndex] = long.Parse(row["NID"].ToString());
									filePaths[rowIndex] = row["FilePath"].ToString();
								}
							}
							catch (System.Exception)
							{
							}
						}
					}

					// The drop goes ahead only if at least one ID has a stored path whose major
					// media type matches the current library. For example, photos dragged onto the
					// music bar give no match and are dropped silently.
					bool isCurrentMediaType = false;
					for (int i = 0; i < nIDArr.Length; ++i)
					{
						EContentsType contentsType = ContentsManagerData.EMediaType2EContentsType(CurrentLibraryInfo.CurrentMediaType);
						string filePath = DBManager.Instance.GetFilePath(nIDArr[i], contentsType);
						if (!string.IsNullOrEmpty(filePath))
						{
							EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);
							EMediaType majorMediaType = (EMediaType)((int)mediaType & 0xFF000000);
							isCurrentMediaType |= (majorMediaType == CurrentLibraryInfo.CurrentMediaType);
						}
					}

					if (!isCurrentMediaType)
					{
						return;
					}

					AddFileToPlayList(nIDArr, property);
				}
			}
		}


		/// <summary>
		/// Returns true for a non-empty list whose first element is a string. Only the first
		/// element is checked.
		/// </summary>
		private bool IsFilePathList(DraggedData draggedData)
		{
			IList list = draggedData == null ? null : draggedData.Data as IList;
			return list != null && list.Count > 0 && list[0] is string;
		}

		/// <summary>
		/// Handles drops on the bar itself. A drop on an existing Normal playlist fills it, a drop
		/// on the placeholder or on empty space creates a new playlist and fills it, and a reorder
		/// drag inside the bar only saves the new order. Drops are ignored during a music update.
		/// </summary>
		private void ui_lbxAlbumListBar_Drop(object sender, DragEventArgs e)
		{
			if (MainWnd.IsMusicUpdateRunning) return;

			// Saved first, so a reorder drag that ends on the bar stores its order before any
			// return below.
			if (_playListOrderModified)
			{
				_playListOrderModified = false;

				SavePlayListExposureSettings();
			}

			// The format is picked in a fixed order, with the manager formats before ListFormat,
			// FileDrop and ImageViewer.
			string format = "";

			if (e.Data.GetDataPresent("MusicManager"))
			{
				format = "MusicManager";
			}
			else if (e.Data.GetDataPresent("PhotoManager"))
			{
				format = "PhotoManager";
			}
			else if (e.Data.GetDataPresent("VideoManager"))
			{
				format = "VideoManager";
			}
			else if (e.Data.GetDataPresent("ListFormat"))
			{
				format = "ListFormat";
			}
			else if (e.Data.GetDataPresent("FileDrop"))
			{
				format = "FileDrop";
			}
			else if (e.Data.GetDataPresent("ImageViewer"))
			{
				format = "ImageViewer";
			}

			// src names where the drag started. newPlaylistTitle is filled only when a grid group
			// header was dragged, and it then becomes the name of the new playlist.
			string src = "";
			string newPlaylistTitle = string.Empty;
			DraggedData draggedData = null;
			if (format != string.Empty)
			{
				draggedData = e.Data.GetData(format) as DraggedData;
				if (null == draggedData)
				{
					if(format == "FileDrop")
						src = "FileDrop";
				}
				else if ((draggedData.Element is ListBox 
					&& (((ListBox)draggedData.Element).Name == "ui_lsvMusicList"
						|| ((ListBox)draggedData.Element).Name == "ui_lbxCoverWrapView"
						|| ((ListBox)draggedData.Element).Name == "ui_lbxCoverHorizontalView")
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") != null
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") != null))
				{
					src = "MusicList";
				}
				else if (draggedData.Element is ListBox && ((ListBox)draggedData.Element).Name == "ui_lbxAlbumListBar")
				{
					src = "LibraryArea";
				}
				else if (draggedData.Element is FixedCellPanel || draggedData.Element is DataCell || draggedData.Element is GroupHeaderControl)
				{
					DataGridControl dataGrid = VisualTreeSearch.FindByParentType(draggedData.Element, typeof(DataGridControl)) as DataGridControl;
					if (null != dataGrid && dataGrid.Name == "ui_dtgPhoto")
					{
						src = "PhotoList";
					}

					if (null != dataGrid && dataGrid.Name == "ui_dtgVideo")
					{
						src = "VideoList";
					}

					if (draggedData.Element is GroupHeaderControl)
					{
						GroupHeaderControl draggedGroupHeader = draggedData.Element as GroupHeaderControl;
						if (null != draggedGroupHeader && draggedGroupHeader.Group != null && draggedGroupHeader.Group.Value != null)
						{
							newPlaylistTitle = draggedGroupHeader.Group.Value.ToString();
						}
					}
				}
				else if(format == "ListFormat")
				{
					src = "ListFormat";
				}
			}

			// A drag that started in the bar is a reorder. NOrder was already swapped during drag
			// over and saved above, so nothing more is done.
			if (src == "LibraryArea")
			{
				return;
			}

			#region 재생목록 드롭
			// When the drop hit an item rather than the empty scroll area, its playlist is found
			// from the DataContext, or from the enclosing OuterBrd when the hit element has none.
			if (!(e.OriginalSource is ScrollViewer))
			{
				FrameworkElement originSource = e.OriginalSource as FrameworkElement;
				Object obj = originSource.DataContext;
				if (obj == null)
				{
					System.Windows.Controls.Grid originParent = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "OuterBrd") as System.Windows.Controls.Grid;
					obj = originParent.DataContext;
				}
				if (obj is PlayListProperty)
				{
					PlayListProperty playlist = (obj as PlayListProperty);
					// Dropping on the placeholder removes it and falls through to the create-new
					// flow below. Auto and smart playlists refuse drops.
					if ((object)playlist == (object)TemporaryPlayLsitAdded)
					{
						CurrentLibraryInfo.PlayList.Remove(playlist);
					}
					else if (playlist.PlayListType == (int)PlayListProperty.EPlayListType.Auto || playlist.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList)
					{
						CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
						return;
					}
					else
					{
						// A Normal playlist is filled directly. The flag keeps ViewAlbum from
						// running inside that call, and the placeholder is removed afterwards in
						// case it was shown.
						_doNotCallViewAlbum = true;
						PlayListItem_DropEx(playlist, e);
						e.Handled = true;
						_doNotCallViewAlbum = false;
						CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
						return;
					}
				}
			}
			#endregion

			// From here on the drop creates a new playlist, so any placeholder is taken out before
			// the dialog opens.
			if (IsTemporayPlayListAdded)
			{
				CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
			}

			// When a real playlist is selected, the dragged rows are swapped for the rows with the
			// same NID from the manager's master table, so the later steps work on library rows
			// rather than playlist table rows. File and ListFormat drops keep their own data.
			if (!CurrentLibraryInfo.IsAllSelected)
			{
				ObservableCollection<DataRow> newDataRows = new ObservableCollection<DataRow>();
				if (src == "MusicList")
				{
					foreach (DataRow dr in (ObservableCollection<DataRow>)draggedData.Data)
					{
						DataRow[] rows = null;
						
						rows = MainWnd._MusicManagerEx.AllMusic.Select(String.Format("NID={0}", dr["NID"].ToString()));
						if (rows.Length > 0)
						{
							newDataRows.Add(rows[0]);
						}
					}
				}
				if (src == "PhotoList")
				{
					foreach (DataRow dr in (IEnumerable)draggedData.Data)
					{
						DataRow[] rows = null;
						rows = MainWnd._PhotoManagerEx.PhotoTable.Select(String.Format("NID={0}", dr["NID"].ToString()));
						if (rows.Length > 0)
						{
							newDataRows.Add(rows[0]);
						}
					}
				}
				if (src == "VideoList")
				{
					foreach (DataRow dr in (IEnumerable)draggedData.Data)
					{
						DataRow[] rows = null;
						rows = MainWnd._VideoManagerEx.VideoTable.Select(String.Format("NID={0}", dr["NID"].ToString()));
						if (rows.Length > 0)
						{
							newDataRows.Add(rows[0]);
						}
					}
				}
				if (src != "FileDrop" && src != "ListFormat")
					draggedData.Data = newDataRows;
			}

			// Set to true before the dialog, because creating the playlist rebinds and raises the
			// selection event, and the drop fills the playlist before the views refresh. Every
			// early return below resets it.
			_doNotCallViewAlbum = true;
			MessageBoxResult result;
			// A dragged group header names the playlist directly. The type checks below apply only
			// to the default-name path.
			if (!string.IsNullOrEmpty(newPlaylistTitle))
			{
				result = CreateNewPlayListWithName(newPlaylistTitle);
			}
			else
			{
				// Non-file data must match the current manager (image for music, file for photo,
				// video for video), or be a TrackRow, and must pass the advisor's validation,
				// before a playlist is created.
				if (null != draggedData && src != "FileDrop")
				{
					DragFileType fileType = (DragFileType)draggedData.FileType;
					EMediaType mediaType = (EMediaType)MainWnd.CurrentMediaType;

					if ((mediaType == EMediaType.MusicMajor) &&
						(fileType == DragFileType.Image))
					{
					}
					else if ((mediaType == EMediaType.PhotoMajor) &&
							(fileType == DragFileType.File))
					{
					}
					else if ((mediaType == EMediaType.VideoMajor) &&
							(fileType == DragFileType.Video))
					{
					}
					else if (fileType != DragFileType.TrackRow)
					{
						_doNotCallViewAlbum = false;
						return;
					}

					bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

					if (false == valid)
					{
						_doNotCallViewAlbum = false;
						return;
					}
				}

				if (src == "FileDrop" && !IsSupportedFiles(e))
				{
					_doNotCallViewAlbum = false;
					return;
				}

				// A new playlist with the default name is created through the dialog. On OK,
				// ReBindAfterUpdatePlayList selects it, so CurrentLibraryInfo.SelectedPlayList
				// below is the new playlist.
				result = CreateNewPlayList();
			}
			_doNotCallViewAlbum = false;

			if (result != MessageBoxResult.OK)
			{
				return;
			}
			// Fills the playlist that was just created and selected, then refreshes the manager's
			// album view and scrolls the new entry into view.
			PlayListItem_DropEx(CurrentLibraryInfo.SelectedPlayList, e);
			e.Handled = true;

			switch (MainWnd.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				RefreshMusicAlbumView(true);
				break;
			case EMediaType.PhotoMajor:
				RefreshPhotoAlbumView(true);
				break;
			case EMediaType.VideoMajor:
				RefreshVideoAlbumView(true);
				break;
			}
			ui_lbxAlbumListBar.ScrollIntoView(ui_lbxAlbumListBar.SelectedItem);
		}

		/// <summary>
		/// For file drags, only Normal playlists show a move cursor, and others show no-drop. Other
		/// data formats are left to the bar's own drag over handler.
		/// </summary>
		private void PlayListItem_PreviewDragOver(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent("FileDrop"))
			{
				FrameworkElement itemPanel = sender as FrameworkElement;
				PlayListProperty playlist = itemPanel.DataContext as PlayListProperty;
				if (playlist.PlayListType != (int)PlayListProperty.EPlayListType.Normal)
				{
					e.Effects = DragDropEffects.None;
				}
				else
				{
					e.Effects = DragDropEffects.Move;
				}
				e.Handled = true;
			}
		}
		/// <summary>
		/// Stores the present NOrder values of every entry except All, passed to the database
		/// sorted by NOrder.
		/// </summary>
		public void SavePlayListExposureSettings()
		{
			PlayListProperty[] playListArr = new PlayListProperty[CurrentLibraryInfo.PlayList.Count];
			CurrentLibraryInfo.PlayList.CopyTo(playListArr, 0);
			var sortedList = from pl in playListArr
							orderby pl.NOrder
							select pl;

			ObservableCollection<PlayListProperty> playListPropertyCollection = new ObservableCollection<PlayListProperty>();
			foreach (var pl in sortedList)
			{
				if (pl.PlayListType != (int)PlayListProperty.EPlayListType.AllType)
					playListPropertyCollection.Add(pl);
			}
			
			DBManager.Instance.UpdatePlayListOrder(playListPropertyCollection);
		}

		/// <summary>
		/// Any pending order is saved first. The dialog then gets Clone results renumbered 1, 2, 3
		/// in NOrder order, so the dialog does not work on the list entries themselves, and only an
		/// OK with a successful database update reloads the bar and selects All.
		/// </summary>
		public void PlayListExposureSettings()
		{
			if (_playListOrderModified)
			{
				_playListOrderModified = false;

				SavePlayListExposureSettings();
			}

			// Clone results are used so that edits in the dialog reach the live playlists only
			// through the database update and the reload.
			PlayListProperty[] playListArr = new PlayListProperty[CurrentLibraryInfo.PlayList.Count];

			for (int n = 0; n < playListArr.Length; n++)
				playListArr[n] = CurrentLibraryInfo.PlayList[n].Clone() as PlayListProperty;

			var sortedList = from pl in playListArr
							orderby pl.NOrder
							select pl;

			ObservableCollection<PlayListProperty> playListPropertyCollection = new ObservableCollection<PlayListProperty>();
			// Gaps in the stored order are closed here. For example, NOrder values 4, 7 and 9
			// become 1, 2 and 3. The All entry is left out of both the numbering and the dialog.
			int orderSequence = 1;
			foreach (var pl in sortedList)
			{
				if (pl.PlayListType != (int)PlayListProperty.EPlayListType.AllType)
				{
					pl.NOrder = orderSequence;
					playListPropertyCollection.Add(pl);
					orderSequence++;
				}
			}

			MessageBoxResult result = DialogHelper.PlayListExposuresettingsDialog(MainWnd, playListPropertyCollection);
			if (result == MessageBoxResult.OK)
			{
				if (DBManager.Instance.UpdatePlayListOrder(playListPropertyCollection))
				{
					ReBindAfterUpdatePlayList(-1);
				}
			}
		}
		/// <summary>
		/// Removes one item from one playlist and reloads the playlist items table.
		/// </summary>
		public void DeleteAlbumItems(long albumID, long itemID)
		{
			DBManager.Instance.RemovePlayListItem(albumID, itemID);
			DBManager.Instance.UpdateTable(DBManager._tableEnum.PlaylistItems);
		}

		/// <summary>
		/// Removes the item from every playlist of the current library, All and auto entries
		/// included, without reloading the playlist items table afterwards.
		/// </summary>
		public void DeleteAlbumItems(long itemID)
		{
			foreach (PlayListProperty item in CurrentLibraryInfo.PlayList)
				DBManager.Instance.RemovePlayListItem(item.DBLinkID, itemID);
		}
		/// <summary>
		/// The music refresh is handed to the music manager, which decides whether to query again.
		/// </summary>
		public void RefreshMusicAlbumView(bool RequeryTable)
		{
			MainWnd._MusicManagerEx.RefreshCoverViewLayout(RequeryTable);
		}

		/// <summary>
		/// With RequeryTable true, the photo table is fetched again and bound with a binding kind
		/// taken from the selection: All, Normal playlist or Auto. Either way, the empty-library
		/// guide is checked again.
		/// </summary>
		public void RefreshPhotoAlbumView(bool RequeryTable)
		{
			if (RequeryTable)
			{
				_playListItemsTable = GetPhotos();
				DataGridCollectionView view = new DataGridCollectionView(_playListItemsTable.DefaultView);

				int selectedPlayListID = CurrentLibraryInfo.SelectedPlayListID;

				if (CurrentLibraryInfo.IsAllSelected)
				{
					MainWnd._PhotoManagerEx.SetBindingData(ItemSourceType.ALL, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
				}
				else
				{
					if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Normal)
					{
						MainWnd._PhotoManagerEx.SetBindingData(ItemSourceType.PLAYLIST, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
					}
					else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Auto)
					{
						MainWnd._PhotoManagerEx.SetBindingData(ItemSourceType.AUTOPLAYLIST, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
					}
				}
			}
			MainWnd._PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();
		}

		/// <summary>
		/// Loads the items of one playlist from the database with an IsManaged filter.
		/// </summary>
		private DataTable GetPlayListPhotos(PlayListProperty selectedPlayList)
		{
			if (selectedPlayList == null)
				return null;
			
			int dbLinkId = selectedPlayList.DBLinkID;
			string playlistTitle = selectedPlayList.Title;

			DataGridCollectionView dataview = MainWnd._PhotoManagerEx.ui_dtgPhoto.ItemsSource as DataGridCollectionView;
			DataView source = null;
			if (dataview != null)
			{
				source = dataview.SourceCollection as DataView;
			}

			// The filter of the grid's current source view is cleared before the playlist table is
			// loaded.
			source.RowFilter = null;

			DataTable table = null;
			table = DBManager.Instance.GetPlayListItemsTable(dbLinkId, DBManager._tableEnum.PhotoMajor, playlistTitle);
			table.DefaultView.RowFilter = "IsManaged = true";

			return table;
		}

		/// <summary>
		/// All, Auto and smart selections use the photo manager's master table, and a Normal
		/// playlist loads its own items. The result is null when no library is current.
		/// </summary>
		public DataTable GetPhotos()
		{
			if (CurrentLibraryInfo == null)
				return null;
			PlayListProperty selectedPlayList = CurrentSelectedPlayList;

			if (CurrentLibraryInfo.IsAllSelected
				|| selectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.Auto
				|| selectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList)
				return MainWnd._PhotoManagerEx.PhotoTable;

			return GetPlayListPhotos(CurrentSelectedPlayList);
		}

		/// <summary>
		/// The video counterpart of RefreshPhotoAlbumView, with the same requery and binding-kind
		/// rules.
		/// </summary>
		public void RefreshVideoAlbumView(bool RequeryTable)
		{
			if (RequeryTable)
			{
				_playListItemsTable = GetVideos();
				DataGridCollectionView view = new DataGridCollectionView(_playListItemsTable.DefaultView);

				int selectedPlayListID = CurrentLibraryInfo.SelectedPlayListID;

				if (CurrentLibraryInfo.IsAllSelected)
				{
					MainWnd._VideoManagerEx.SetBindingData(ItemSourceType.ALL, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
				}
				else
				{
					if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Normal)
					{
						MainWnd._VideoManagerEx.SetBindingData(ItemSourceType.PLAYLIST, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
					}
					else if (CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Auto)
					{
						MainWnd._VideoManagerEx.SetBindingData(ItemSourceType.AUTOPLAYLIST, view, selectedPlayListID, CurrentLibraryInfo.SelectedPlayList);
					}
				}
			}
			MainWnd._VideoManagerEx.ShowInfoGuideWhenNoVideoExist();
		}

		/// <summary>
		/// Loads one playlist's video items, with the same steps as GetPlayListPhotos.
		/// </summary>
		private DataTable GetPlayListVideo(PlayListProperty selectedPlayList)
		{
			if (selectedPlayList == null)
				return null;

			int dbLinkId = selectedPlayList.DBLinkID;
			string playlistTitle = selectedPlayList.Title;

			DataGridCollectionView dataview = MainWnd._VideoManagerEx.ui_dtgVideo.ItemsSource as DataGridCollectionView;
			DataView source = null;
			if (dataview != null)
			{
				source = dataview.SourceCollection as DataView;
			}

			source.RowFilter = null;

			DataTable table = null;
			table = DBManager.Instance.GetPlayListItemsTable(dbLinkId, DBManager._tableEnum.VideoMajor, playlistTitle);
			table.DefaultView.RowFilter = "IsManaged = true";

			return table;
		}

		/// <summary>
		/// All, Auto and smart selections use the video master table, and Normal playlists load
		/// their own items.
		/// </summary>
		public DataTable GetVideos()
		{
			if (CurrentLibraryInfo == null)
				return null;

			PlayListProperty selectedPlayList = CurrentSelectedPlayList;

			if (CurrentLibraryInfo.IsAllSelected
				|| selectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.Auto
				|| selectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList)
				return MainWnd._VideoManagerEx.VideoTable;

			return GetPlayListVideo(CurrentSelectedPlayList);
		}

		/// <summary>
		/// Binds the current selection into the active manager. Music is bound entirely by the
		/// music manager. For photo and video this method picks the table and sets its filter and
		/// sort before creating the grid view. IsSelectionChanged is cleared on every exit.
		/// </summary>
		public void ViewAlbum()
		{
			MainWnd._MusicManagerEx.SetTempPlayList();

			int dbLinkId = -1;
			// The binding kind comes from the selected playlist type. Normal maps to PLAYLIST, and
			// All and Auto are handled in the ALL and AUTOPLAYLIST branch below.
			ItemSourceType bindType = ContentsManagerData.EPlayListType2ItemsSourceType(CurrentSelectedPlayListType);

			// The table selection below runs only for photo and video. The MusicMajor cases inside
			// it are never reached from this branch.
			if (CurrentLibraryInfo.CurrentMediaType != EMediaType.MusicMajor)
			{
				// The previous table gets back the plain managed-only filter before a different
				// table may replace it.
				if (_playListItemsTable != null)
				{
					_playListItemsTable.DefaultView.RowFilter = "IsManaged = true";
				}
				// A Normal playlist loads its own items table. If loading returns null, or All is
				// selected while the type maps to PLAYLIST, nothing is rebound.
				if (bindType == ItemSourceType.PLAYLIST)
				{
					string playlistTitle = string.Empty;
					if (!CurrentLibraryInfo.IsAllSelected)
					{
						dbLinkId = CurrentSelectedPlayList.DBLinkID;

						playlistTitle = CurrentSelectedPlayList.Title;
						switch (CurrentLibraryInfo.CurrentMediaType)
						{
						case EMediaType.MusicMajor:
							_playListItemsTable = DBManager.Instance.GetPlayListItemsTable(dbLinkId, DBManager._tableEnum.MusicMajor, playlistTitle);
							break;
						case EMediaType.PhotoMajor:
							_playListItemsTable = DBManager.Instance.GetPlayListItemsTable(dbLinkId, DBManager._tableEnum.PhotoMajor, playlistTitle);
							break;
						case EMediaType.VideoMajor:
							_playListItemsTable = DBManager.Instance.GetPlayListItemsTable(dbLinkId, DBManager._tableEnum.VideoMajor, playlistTitle);
							break;
						}
						if (_playListItemsTable == null)
						{
							IsSelectionChanged = false;
							return;
						}
						_playListItemsTable.DefaultView.RowFilter = "IsManaged = true";
					}
					else
					{
						// Returns with nothing rebound.
						IsSelectionChanged = false;
						return;
					}
				}
				else if (bindType == ItemSourceType.ALL
						|| (bindType == ItemSourceType.AUTOPLAYLIST))
				{
					// All and auto selections reuse the manager's master table and narrow it with
					// a filter, instead of loading a separate table.
					switch (CurrentLibraryInfo.CurrentMediaType)
					{
					case EMediaType.MusicMajor:
						_playListItemsTable = MainWnd._MusicManagerEx.MusicTable;
						break;
					case EMediaType.PhotoMajor:
						_playListItemsTable = MainWnd._PhotoManagerEx.PhotoTable;
						break;
					case EMediaType.VideoMajor:
						_playListItemsTable = MainWnd._VideoManagerEx.VideoTable;
						break;
					}
					string filter = "IsManaged = true";
					string sort = string.Empty;

					// The auto date filters look back the stored number of days. With the default
					// of 30, recently imported keeps rows whose DateAdded is on or after today
					// minus 30 days (formatted yyyy-MM-dd), newest first. Recently modified tests
					// the date column and is not sorted.
					if (bindType == ItemSourceType.AUTOPLAYLIST)
					{
						AutoPlayListType autoType = (AutoPlayListType)CurrentLibraryInfo.SelectedPlayList.AutoPlayListType;

						double autoPeriod = 0;
						if(autoType == AutoPlayListType.RecentlyImported)
						{
							// autoPeriod starts at 0 and is reduced by the period, so AddDays
							// moves back in time. dbLinkId is set to 0 here and to 3 in the
							// modified case, and is passed as the ID to SetBindingData.
							autoPeriod -= autoSettings.recentlyImportPeriod;
							filter += " and DateAdded >= '" + DateTime.Today.AddDays(autoPeriod).ToString("yyyy-MM-dd") + "'";
							sort = "DateAdded DESC";
							dbLinkId = 0;
						}
						else if (autoType == AutoPlayListType.RecentlyModified)
						{
							// Recently modified has no filter for music, so the method returns
							// without rebinding. Only the photo and video branches below can use
							// it.
							if (CurrentLibraryInfo.CurrentMediaType == EMediaType.MusicMajor)
							{
								IsSelectionChanged = false;
								return;
							}
							autoPeriod -= autoSettings.recentlyModifiedPeriod;
							filter += " and date >= '" + DateTime.Today.AddDays(autoPeriod).ToString("yyyy-MM-dd") + "'";
							dbLinkId = 3;
						}
					}

					// The filter and sort are applied to the master table's DefaultView, so they
					// affect every other binding that uses that view. The day period popup is
					// closed, because its value is now applied.
					_playListItemsTable.DefaultView.RowFilter = filter;
					_playListItemsTable.DefaultView.Sort = sort;
					
					ui_popLatestSet.IsOpen = false;
				}
				// A copy of the final row filter is kept in SetBindingRowFilterString.
				SetBindingRowFilterString = _playListItemsTable.DefaultView.RowFilter;
			}

			DataGridCollectionView view = null;

			// Each manager gets the bound view, and the selected playlist records the view it is
			// shown through. Photo and video also save their column state and apply their own
			// filters after binding.
			switch (CurrentLibraryInfo.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				MainWnd._MusicManagerEx.BindMusicData();
				CurrentLibraryInfo.SelectedPlayList.RelatedDataView = MainWnd._MusicManagerEx.MusicListDataView;
				MainWnd._MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
				break;
			case EMediaType.VideoMajor:
				view = new DataGridCollectionView(_playListItemsTable.DefaultView);
				MainWnd._VideoManagerEx.SetBindingData(bindType, view, dbLinkId, CurrentSelectedPlayList);
				CurrentLibraryInfo.SelectedPlayList.RelatedDataView = _playListItemsTable.DefaultView;
				MainWnd._VideoManagerEx.ShowInfoGuideWhenNoVideoExist();
				MainWnd._VideoManagerEx.SaveVisibleColumnStatus();
				MainWnd._VideoManagerEx.ApplyFilter();
				break;
			case EMediaType.PhotoMajor:
				view = new DataGridCollectionView(_playListItemsTable.DefaultView);
				MainWnd._PhotoManagerEx.SetBindingData(bindType, view, dbLinkId, CurrentSelectedPlayList);
				CurrentLibraryInfo.SelectedPlayList.RelatedDataView = _playListItemsTable.DefaultView;
				MainWnd._PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();
				MainWnd._PhotoManagerEx.SaveVisibleColumnStatus();
				MainWnd._PhotoManagerEx.ApplyFilter();
				break;
			}

			IsSelectionChanged = false;
		}

		/// <summary>
		/// Asks each Normal playlist of the current library to query its cached table again.
		/// </summary>
		public void ReQueryUserPlayListTableInCurrentManager()
		{
			IEnumerable<PlayListProperty> queryUserPlaylists = from pl in CurrentLibraryInfo.PlayList
															   where pl.PlayListType == (int)PlayListProperty.EPlayListType.Normal
															   select pl;
			foreach (PlayListProperty userPlaylist in queryUserPlaylists)
				userPlaylist.RequeryTable();
		}

		/// <summary>
		/// The check is case-insensitive and covers every playlist of the current library,
		/// including auto entries and the All entry, so a name like "all music" can clash with a
		/// built-in title.
		/// </summary>
		public bool HasSamePlayListName(string name) {
			foreach (PlayListProperty pl in CurrentLibraryInfo.PlayList) {
				if (string.Compare(pl.Title, name, true) == 0) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The flag is raised around the check, so ui_BtnAll_Checked treats it as a user action and
		/// rebinds. If the button is already checked, no Checked event fires and nothing is
		/// rebound.
		/// </summary>
		public void SelectAllPlayList()
		{
			_isMouseInBtnAll = true;
			ui_btnAll.IsChecked = true;
			_isMouseInBtnAll = false;
		}

		/// <summary>
		/// Selects a playlist from code but runs the same handler path as a user click, because the
		/// gate flag is true during the assignment. Assigning the item that is already selected
		/// raises no change.
		/// </summary>
		public void SelectPlayList(PlayListProperty pl)
		{
			_isMouseInListBar = true;
			ui_lbxAlbumListBar.SelectedItem = pl;
			_isMouseInListBar = false;
		}

		/// <summary>
		/// The placeholder is recognized by NOrder 9999. Any playlist stored with that order value
		/// would count as a placeholder too.
		/// </summary>
		private bool IsTemporayPlayListAdded
		{
			get
			{
				return CurrentLibraryInfo.PlayList.Where(pl => pl.NOrder == 9999).Count() > 0 ? true : false;
			}
		}
		/// <summary>
		/// Returns the first playlist with NOrder 9999, or null when there is none.
		/// </summary>
		private PlayListProperty TemporaryPlayLsitAdded
		{
			get
			{
				return IsTemporayPlayListAdded ?
					CurrentLibraryInfo.PlayList.Where(pl => pl.NOrder == 9999).First() : null;
			}
		}

		/// <summary>
		/// When the drag leaves with no mouse buttons or keys held, any pending reorder is saved
		/// and the placeholder is removed. The code below also removes the placeholder when a hit
		/// test shows the pointer outside both the bar and the event source.
		/// </summary>
		private void ui_lbxAlbumListBar_PreviewDragLeave(object sender, DragEventArgs e)
		{
			if (e.KeyStates == DragDropKeyStates.None)
			{
				if (_playListOrderModified)
				{
					_playListOrderModified = false;

					SavePlayListExposureSettings();
				}

				if (IsTemporayPlayListAdded)
				{
					CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
				}
			}

			// Unlike the other drag handlers, these checks are separate ifs, so when several
			// formats are present the last match wins, and FileDrop takes priority over the rest.
			string format = "";

			if (e.Data.GetDataPresent("MusicManager"))
			{
				format = "MusicManager";
			}
			if (e.Data.GetDataPresent("PhotoManager"))
			{
				format = "PhotoManager";
			}
			if (e.Data.GetDataPresent("VideoManager"))
			{
				format = "VideoManager";
			}
			if (e.Data.GetDataPresent("ListFormat"))
			{
				format = "ListFormat";
			}
			if (e.Data.GetDataPresent("FileDrop"))
			{
				format = "FileDrop";
			}
			// For file drags, the placeholder is removed only when the pointer hits nothing in the
			// bar, and the original source is hit nowhere or only on its scroll viewer.
			if (format != string.Empty && format == "FileDrop")
			{
				Point relativePosition = e.GetPosition(ui_lbxAlbumListBar);
				FrameworkElement hit = ui_lbxAlbumListBar.InputHitTest(relativePosition) as FrameworkElement;
				
				Point relativePosition2 = e.GetPosition(e.OriginalSource as FrameworkElement);
				FrameworkElement hit2 = (e.OriginalSource as FrameworkElement).InputHitTest(relativePosition2) as FrameworkElement;

				if ((hit2 == null || hit2 is ScrollViewer) && hit == null && IsTemporayPlayListAdded)
				{
					CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
				}
			}
			else if (format != string.Empty)
			{
				// For drags from the music lists, grid cells, group headers or ListFormat, the
				// same hit-test rule decides whether to remove the placeholder. Reorders that
				// start inside the list bar take no part in the inner check.
				if (((DraggedData)e.Data.GetData(format)).Element is ListBox
					|| ((DraggedData)e.Data.GetData(format)).Element is FixedCellPanel
					|| ((DraggedData)e.Data.GetData(format)).Element is DataCell
					|| ((DraggedData)e.Data.GetData(format)).Element is GroupHeaderControl
					|| format == "ListFormat"
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") != null
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") != null)
				{
					string dragSourceElementName = "";
					if (((DraggedData)e.Data.GetData(format)).Element is ListBox)
					{
						dragSourceElementName = ((ListBox)((DraggedData)e.Data.GetData(format)).Element).Name;
					}
					else if (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") != null)
					{
						dragSourceElementName = (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") as ListView).Name;
					}
					else if (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") != null)
					{
						dragSourceElementName = (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") as ListBox).Name;
					}

					if (dragSourceElementName == "ui_lbxCoverWrapView" || dragSourceElementName == "ui_lbxCoverHorizontalView" || dragSourceElementName == "ui_lsvMusicList" || ((DraggedData)e.Data.GetData(format)).Element is FixedCellPanel || ((DraggedData)e.Data.GetData(format)).Element is DataCell || ((DraggedData)e.Data.GetData(format)).Element is GroupHeaderControl || format == "ListFormat")
					{
						Point relativePosition = e.GetPosition(ui_lbxAlbumListBar);
						FrameworkElement hit = ui_lbxAlbumListBar.InputHitTest(relativePosition) as FrameworkElement;

						Point relativePosition2 = e.GetPosition(e.OriginalSource as FrameworkElement);
						FrameworkElement hit2 = (e.OriginalSource as FrameworkElement).InputHitTest(relativePosition2) as FrameworkElement;

						if (hit2 == null || hit2 is ScrollViewer)
						{
							if (hit == null && IsTemporayPlayListAdded)
							{
								CurrentLibraryInfo.PlayList.Remove(TemporaryPlayLsitAdded);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Highlights a Normal, stored playlist row while something is dragged over it. Text mode
		/// shows the tabOver element, and cover mode raises the cover opacity to 0.8 and whitens
		/// the title.
		/// </summary>
		private void ui_lbxAlbumListItem_PreviewDragOver(object sender, DragEventArgs e)
		{
			ListBoxItem item = sender as ListBoxItem;
			if (item != null)
			{
				PlayListProperty playListProperty = item.DataContext as PlayListProperty;
				if (playListProperty == null || playListProperty.DBLinkID < 0 || playListProperty.PlayListType != (int)PlayListProperty.EPlayListType.Normal)
				{
					return;
				}

				if (CurrentLibraryInfo.IsTextMode)
				{
					TabViewOver tabOverControl = VisualTreeSearch.GetDescendantByName(item, "tabOver") as TabViewOver;
					if (tabOverControl != null)
						tabOverControl.Visibility = Visibility.Visible;
				}
				else
				{
					Image coverArtImage = VisualTreeSearch.GetDescendantByName(item, "ui_imgMode") as Image;
					EditableTextBlock titleText = VisualTreeSearch.GetDescendantByName(item, "ui_tblText") as EditableTextBlock;
					if (coverArtImage != null && titleText != null)
					{
						coverArtImage.Opacity = .8;
						titleText.Foreground = Brushes.White;
					}
				}
			}
		}

		/// <summary>
		/// Reverses the drag-over highlight on drop or leave. Text mode hides tabOver and shows
		/// checkedBg, and cover mode sets opacity 0.4 and a gray title (RGB 153, 153, 153).
		/// </summary>
		private void RemoveDragOverEffect(ListBoxItem item)
		{
			if (item != null)
			{
				if (CurrentLibraryInfo.IsTextMode)
				{
					TabViewOver tabOverControl = VisualTreeSearch.GetDescendantByName(item, "tabOver") as TabViewOver;
					TabViewCheck tabCheckControl = VisualTreeSearch.GetDescendantByName(item, "checkedBg") as TabViewCheck;

					if (tabOverControl != null)
						tabOverControl.Visibility = System.Windows.Visibility.Hidden;

					if (tabCheckControl != null)
						tabCheckControl.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					Image coverArtImage = VisualTreeSearch.GetDescendantByName(item, "ui_imgMode") as Image;
					EditableTextBlock titleText = VisualTreeSearch.GetDescendantByName(item, "ui_tblText") as EditableTextBlock;
					if (coverArtImage != null && titleText != null)
					{
						coverArtImage.Opacity = 0.4;
						titleText.Foreground = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));
					}
				}
			}
		}

		private void ui_lbxAlbumListItem_PreviewDrop(object sender, DragEventArgs e)
		{
			RemoveDragOverEffect(sender as ListBoxItem);
		}

		private void ui_lbxAlbumListItem_PreviewDragLeave(object sender, DragEventArgs e)
		{
			RemoveDragOverEffect(sender as ListBoxItem);
		}


		/// <summary>
		/// Runs for every drag move over the bar. It adds the "add new playlist" placeholder when
		/// suitable data are over empty space, swaps NOrder values for reorders inside the bar, and
		/// finally sets the mouse effect for the element under the pointer.
		/// </summary>
		private void ui_lbxAlbumListBar_PreviewDragOver(object sender, DragEventArgs e)
		{
			#region MakeHovered, MakePlaceholder
			string format = "";

			if (e.Data.GetDataPresent("MusicManager"))
			{
				format = "MusicManager";
			}
			else if (e.Data.GetDataPresent("PhotoManager"))
			{
				format = "PhotoManager";
			}
			else if (e.Data.GetDataPresent("VideoManager"))
			{
				format = "VideoManager";
			}
			else if (e.Data.GetDataPresent("VideoPlayer"))
			{
				format = "VideoPlayer";
			}
			else if (e.Data.GetDataPresent("ListFormat"))
			{
				format = "ListFormat";
			}
			else if (e.Data.GetDataPresent("FileDrop"))
			{
				format = "FileDrop";
			}
			else if (e.Data.GetDataPresent("ImageViewer"))
			{
				format = "ImageViewer";
			}


			// File and ImageViewer drags over empty space add the placeholder once. A file drag
			// with no file of the current media type adds nothing.
			if (format != string.Empty)
			{
				if (format == "FileDrop" || format == "ImageViewer")
				{
					if (e.OriginalSource is ScrollViewer)
					{
						if (format == "FileDrop" && !IsSupportedFiles(e))
						{
							return;
						}

						if (!IsTemporayPlayListAdded)
						{
							PlayListProperty temporaryPlaylist = LibraryInfo.CreateTemporaryPlayList(Res.CTM_AddNewPlayList, CurrentLibraryInfo.CurrentMediaType);
							CurrentLibraryInfo.PlayList.Add(temporaryPlaylist);
							ui_lbxAlbumListBar.ScrollIntoView(temporaryPlaylist);
						}
					}
				}
			}

			// The remaining formats carry DraggedData, whose source element decides between a
			// reorder, a drag from a media list and a ListFormat drag.
			if (format != string.Empty && format != "FileDrop" && format != "ImageViewer")
			{
				if (((DraggedData)e.Data.GetData(format)).Element is ListBox
					|| ((DraggedData)e.Data.GetData(format)).Element is FixedCellPanel
					|| ((DraggedData)e.Data.GetData(format)).Element is DataCell
					|| ((DraggedData)e.Data.GetData(format)).Element is GroupHeaderControl
					|| format == "ListFormat"
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") != null
					|| VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") != null)
				{
					string dragSourceElementName = "";
					if (((DraggedData)e.Data.GetData(format)).Element is ListBox)
					{
						dragSourceElementName = ((ListBox)((DraggedData)e.Data.GetData(format)).Element).Name;
					}
					else if (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") != null)
					{
						dragSourceElementName = (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lsvMusicList") as ListView).Name;
					}
					else if (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") != null)
					{
						dragSourceElementName = (VisualTreeSearch.FindParentControlByName(((DraggedData)e.Data.GetData(format)).Element, "ui_lbxCoverWrapView") as ListBox).Name;
					}

					if (dragSourceElementName == "ui_lbxAlbumListBar")
					{
						// Reorder by swapping: if the selected playlist has NOrder 2 and the
						// hovered one has 5, they become 5 and 2, and the view is refreshed so the
						// sorter moves them. The change is only marked here and saved later.
						int curOrder = CurrentLibraryInfo.SelectedPlayList.NOrder;
						if (!(e.OriginalSource is ScrollViewer))
						{
							Border originParent = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "OuterBrd") as Border;
							PlayListProperty item = originParent.DataContext as PlayListProperty;
							if (CurrentLibraryInfo.SelectedPlayList.NOrder != item.NOrder)
							{
								CurrentLibraryInfo.SelectedPlayList.NOrder = item.NOrder;
								item.NOrder = curOrder;
								_playListOrderModified = true;

								ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(ui_lbxAlbumListBar.ItemsSource);
								view.Refresh();
							}
						}
						MakeMouseEffectToDropStatus(sender, e);
						return;
					}
					else if (dragSourceElementName == "ui_lbxCoverWrapView" || dragSourceElementName == "ui_lbxCoverHorizontalView" || dragSourceElementName == "ui_lsvMusicList" || ((DraggedData)e.Data.GetData(format)).Element is FixedCellPanel || ((DraggedData)e.Data.GetData(format)).Element is DataCell || ((DraggedData)e.Data.GetData(format)).Element is GroupHeaderControl)
					{
						// Drags from the music lists, grid cells or group headers add the
						// placeholder over empty space, without further checks.
						if ((e.OriginalSource is ScrollViewer) && !IsTemporayPlayListAdded)
						{
							PlayListProperty temporaryPlaylist = LibraryInfo.CreateTemporaryPlayList(Res.CTM_AddNewPlayList, CurrentLibraryInfo.CurrentMediaType);
							CurrentLibraryInfo.PlayList.Add(temporaryPlaylist);
							ui_lbxAlbumListBar.ScrollIntoView(temporaryPlaylist);
						}
					}
					else if (e.Data.GetDataPresent("ListFormat"))
					{
						// ListFormat drags add the placeholder only when the file type fits the
						// current manager, or is a TrackRow, and the advisor accepts the data.
						DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;

						if (null != draggedData)
						{
							DragFileType fileType = (DragFileType)draggedData.FileType;
							EMediaType mediaType = (EMediaType)MainWnd.CurrentMediaType;

							if ((mediaType == EMediaType.MusicMajor) &&
								(fileType == DragFileType.Image))
							{
							}
							else if ((mediaType == EMediaType.PhotoMajor) &&
									(fileType == DragFileType.File))
							{
							}
							else if ((mediaType == EMediaType.VideoMajor) &&
									(fileType == DragFileType.Video))
							{
							}
							else if (fileType != DragFileType.TrackRow)
							{
								return;
							}


							if (e.OriginalSource is ScrollViewer)
							{

								bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

								if (valid)
								{
									if (!IsTemporayPlayListAdded)
									{
										PlayListProperty temporaryPlaylist = LibraryInfo.CreateTemporaryPlayList(Res.CTM_AddNewPlayList, CurrentLibraryInfo.CurrentMediaType);
										CurrentLibraryInfo.PlayList.Add(temporaryPlaylist);
										ui_lbxAlbumListBar.ScrollIntoView(temporaryPlaylist);
									}
								}
							}
						}
					}
				}
			}
			#endregion


			// Hovering over a playlist that is not Normal leaves the effect unchanged. Hovering
			// over a Normal one, or over an element without a playlist, shows drop for everything
			// except ListFormat, which must pass the same type and advisor checks.
			if (e.OriginalSource != null && e.OriginalSource is FrameworkElement)
			{
				PlayListProperty playlist = null;
				if (((FrameworkElement)e.OriginalSource).DataContext != null && ((FrameworkElement)e.OriginalSource).DataContext is PlayListProperty)
				{
					playlist = (PlayListProperty)((FrameworkElement)e.OriginalSource).DataContext;
				}

				if (playlist != null && playlist.PlayListType != (int)PlayListProperty.EPlayListType.Normal)
				{
					return;
				}

				if (e.Data.GetDataPresent("ListFormat"))
				{
					DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;

					if (null != draggedData)
					{
						DragFileType fileType = (DragFileType)draggedData.FileType;
						EMediaType mediaType = (EMediaType)MainWnd.CurrentMediaType;

						if ((mediaType == EMediaType.MusicMajor) &&
							(fileType == DragFileType.Image))
						{
						}
						else if ((mediaType == EMediaType.PhotoMajor) &&
								(fileType == DragFileType.File))
						{
						}
						else if ((mediaType == EMediaType.VideoMajor) &&
								(fileType == DragFileType.Video))
						{

						}
						else if (fileType != DragFileType.TrackRow)
						{
							return;
						}

						bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

						if (valid)
						{
							MakeMouseEffectToDropStatus(sender, e);
							return;
						}
						else
						{
							MakeMouseEfeectToNoDropStatus(sender, e);
							return;
						}
					}
				}
				else
				{
					MakeMouseEffectToDropStatus(sender, e);
					return;
				}
			}
			else if (e.OriginalSource.ToString() == "System.Windows.Controls.ScrollViewer")
			{
				// An element that is not a FrameworkElement but reports itself as a ScrollViewer
				// gets the same ListFormat checks, and anything else shows drop.
				if (e.Data.GetDataPresent("ListFormat"))
				{
					DraggedData draggedData = e.Data.GetData("ListFormat") as DraggedData;

					if (null != draggedData)
					{
						DragFileType fileType = (DragFileType)draggedData.FileType;
						EMediaType mediaType = (EMediaType)MainWnd.CurrentMediaType;

						if ((mediaType == EMediaType.MusicMajor) &&
							(fileType == DragFileType.Image))
						{
						}
						else if ((mediaType == EMediaType.PhotoMajor) &&
								(fileType == DragFileType.File))
						{
						}
						else if ((mediaType == EMediaType.VideoMajor) &&
								(fileType == DragFileType.Video))
						{

						}
						else if (fileType != DragFileType.TrackRow)
						{
							return;
						}

						bool valid = ListBarTargetAdvisor.IsValidDataObject(e.Data);

						if (valid)
						{
							MakeMouseEffectToDropStatus(sender, e);
							return;
						}
						else
						{
							MakeMouseEfeectToNoDropStatus(sender, e);
							return;
						}
					}
					else
					{
						MakeMouseEfeectToNoDropStatus(sender, e);
						return;
					}
				}
				MakeMouseEffectToDropStatus(sender, e);
			}
		}

		/// <summary>
		/// File drags set the effect on the event directly and mark it handled. Other drags only
		/// clear the advisor's no-drop flag, so the effect is left to the advisor.
		/// </summary>
		public void MakeMouseEffectToDropStatus(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effects = DragDropEffects.Move;
				e.Handled = true;
				return;
			}

			_listbarTargetAdvisor.IsMousdeEffecNoDrop = false;
		}

		/// <summary>
		/// The no-drop counterpart: None for file drags, otherwise the advisor's no-drop flag is
		/// set.
		/// </summary>
		public void MakeMouseEfeectToNoDropStatus(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effects = DragDropEffects.None;
				e.Handled = true;
				return;
			}

			_listbarTargetAdvisor.IsMousdeEffecNoDrop = true;
		}

		/// <summary>
		/// Writes one column value into the cached tables of all Normal playlists, so an edit made
		/// in a manager shows in every playlist holding that item.
		/// </summary>
		public void UpdateUserPlayListColumnValue(long nID, string columnName, object value)
		{
			IEnumerable<PlayListProperty> queryUserPlaylists = from pl in CurrentLibraryInfo.PlayList
															   where pl.PlayListType == (int)PlayListProperty.EPlayListType.Normal
															   select pl;
			foreach (PlayListProperty userPlaylist in queryUserPlaylists)
				UpdateTableRowValue(userPlaylist.Table, nID, columnName, value);
		}

		/// <summary>
		/// Only the first row whose nID matches is changed, and AcceptChanges marks it unchanged,
		/// so the edit is not seen as pending. A table without the ID is left alone.
		/// </summary>
		public void UpdateTableRowValue(DataTable dt, long nID, string columnName, object value)
		{
			string filter = string.Format(@"nID = {0}", nID);
			DataRow[] result = dt.Select(filter);
			if (result.Length > 0)
			{
				result[0][columnName] = value;
				result[0].AcceptChanges();
			}
		}

		/// <summary>
		/// The array form of the update above: every ID is written into every Normal playlist's
		/// table.
		/// </summary>
		public void UpdateUserPlayListColumnValue(long[] nIDArr, string columnName, object value)
		{
			IEnumerable<PlayListProperty> queryUserPlaylists = from pl in CurrentLibraryInfo.PlayList
															   where pl.PlayListType == (int)PlayListProperty.EPlayListType.Normal
															   select pl;
			foreach (PlayListProperty userPlaylist in queryUserPlaylists)
				foreach (long nID in nIDArr)
					UpdateTableRowValue(userPlaylist.Table, nID, columnName, value);
		}

		/// <summary>
		/// Loads a playlist's items table for its content type, filtered to managed items. Content
		/// types other than music, photo and video return null.
		/// </summary>
		public DataTable ReQueryUserPlayListTable(PlayListProperty playListInfo)
		{
			DBManager._tableEnum _tableType;
			switch ((EContentsType)playListInfo.ContentsType)
			{
			case EContentsType.Music:
				_tableType = DBManager._tableEnum.MusicMajor;
				break;
			case EContentsType.Photo:
				_tableType = DBManager._tableEnum.PhotoMajor;
				break;
			case EContentsType.Video:
				_tableType = DBManager._tableEnum.VideoMajor;
				break;
			default:
				return null;
			}
			DataTable dataTable = DBManager.Instance.GetPlayListItemsTable(playListInfo.DBLinkID, _tableType, playListInfo.Title);
			dataTable.DefaultView.RowFilter = "IsManaged = true";

			return dataTable;
		}
		#endregion

		#region WE
		/// <summary>
		/// Selects the newly scanned paths in the active manager. Music does so only in the
		/// track-only or all layouts, where a track list is shown.
		/// </summary>
		public void SelectAddedItemsInItemsControl(ScanResult scanResult)
		{
			switch (CurrentLibraryInfo.CurrentMediaType)
			{
			case EMediaType.MusicMajor:
				if (MainWnd._MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyTrack
					|| MainWnd._MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.All)
				{
					MainWnd._MusicManagerEx.SelectItemsInMusicList(scanResult.MusicScanPaths);
				}
				break;

			case EMediaType.PhotoMajor:
				MainWnd._PhotoManagerEx.SelectItems(scanResult.PhotoScanPaths);
				break;

			case EMediaType.VideoMajor:
				MainWnd._VideoManagerEx.SelectItems(scanResult.VideoScanPaths);
				break;
			}
		}

		/// <summary>
		/// Enables or disables the All button and the list bar together.
		/// </summary>
		public void SetControlStatusWhileDelete(bool isEnable)
		{
			ui_btnAll.IsEnabled = isEnable;
			ui_lbxAlbumListBar.IsEnabled = isEnable;
		}

		#endregion

		#region Arrow Button Drag And Drop Action
		/// <summary>
		/// While a drag rests on an arrow button, a timer keeps scrolling the bar, and it stops on
		/// leave or drop.
		/// </summary>
		private void HorizontalArrowBtn_DragEnter(object sender, DragEventArgs e)
		{
			StartPlayListScrollTimer(sender);
		}

		private void HorizontalArrowBtn_DragLeave(object sender, DragEventArgs e)
		{
			StopPlayListScrollTimer();
		}

		private void HorizontalArrowBtn_Drop(object sender, DragEventArgs e)
		{
			StopPlayListScrollTimer();
		}

		/// <summary>
		/// A single timer instance is kept per control. The counter is static, so it is shared by
		/// all instances and reset whenever any timer stops.
		/// </summary>
		private DispatcherTimer _playListHorizontalScrollTimer;
		private static int timerCounter = 0;

		/// <summary>
		/// Any running timer is stopped before a new one starts, so only one scroll timer ticks at
		/// a time. The button is kept in Tag so that each tick knows the direction. It ticks every
		/// 400 ms.
		/// </summary>
		private void StartPlayListScrollTimer(object repeatBtn)
		{
			if (_playListHorizontalScrollTimer != null)
				StopPlayListScrollTimer();

			_playListHorizontalScrollTimer = new DispatcherTimer();
			_playListHorizontalScrollTimer.Tag = repeatBtn;
			_playListHorizontalScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);
			_playListHorizontalScrollTimer.Tick += _playListHorizontalScrollTimer_Tick;
			_playListHorizontalScrollTimer.Start();
		}

		/// <summary>
		/// The button named ui_btnLeft scrolls one line left. Any other sender scrolls one line
		/// right.
		/// </summary>
		void _playListHorizontalScrollTimer_Tick(object sender, EventArgs e)
		{
			timerCounter++;
			RepeatButton repeatBtn = _playListHorizontalScrollTimer.Tag as RepeatButton;
			ScrollViewer listBoxScrollViewer = VisualTreeSearch.GetDescendantByType(ui_lbxAlbumListBar, typeof(ScrollViewer)) as ScrollViewer;
			
			if (listBoxScrollViewer != null && repeatBtn != null && repeatBtn.Name == "ui_btnLeft")
				listBoxScrollViewer.LineLeft();
			else
				listBoxScrollViewer.LineRight();
		}

		private void StopPlayListScrollTimer()
		{
			if (_playListHorizontalScrollTimer != null)
			{
				_playListHorizontalScrollTimer.Stop();
				_playListHorizontalScrollTimer = null;
				timerCounter = 0;
			}
		}
		#endregion


		/// <summary>
		/// Refreshes the derived cover art of every playlist in the current library. Entries with
		/// stored art are skipped inside UpdatePlayListCoverArt.
		/// </summary>
		public void UpdateAllPlaylistCoverArt()
		{
			foreach (PlayListProperty pl in CurrentLibraryInfo.PlayList)
				UpdatePlayListCoverArt(pl);
		}
		/// <summary>
		/// Despite its name, this refreshes the Auto and SmartPlayList entries.
		/// </summary>
		public void UpdateUserPlaylistCoverArt()
		{
			IEnumerable<PlayListProperty> queryUserPlaylists = from pl in CurrentLibraryInfo.PlayList
															   where pl.PlayListType == (int)PlayListProperty.EPlayListType.Auto
																|| pl.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList
															   select pl;
			foreach (PlayListProperty pl in queryUserPlaylists)
				UpdatePlayListCoverArt(pl);
		}

		/// <summary>
		/// Despite its name, this refreshes the Normal playlists.
		/// </summary>
		public void UpdateSmartPlaylistCoverArt()
		{
			IEnumerable<PlayListProperty> queryUserPlaylists = from pl in CurrentLibraryInfo.PlayList
															   where pl.PlayListType == (int)PlayListProperty.EPlayListType.Normal
															   select pl;

			foreach (PlayListProperty pl in queryUserPlaylists)
				UpdatePlayListCoverArt(pl);
		}

		/// <summary>
		/// Stored cover art always wins. Without it, auto and smart playlists take the first item
		/// image that their filter finds, and Normal playlists ask DBManager for a cover made from
		/// the first item's image.
		/// </summary>
		public void UpdatePlayListCoverArt(PlayListProperty pl)
		{
			if (pl.PlayListType == (int)PlayListProperty.EPlayListType.Auto ||
					pl.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList)
			{
				if (!DBManager.Instance.HasCoverArt(pl.DBLinkID))
				{
					pl.CoverArt = GetFirstItemImageFromSmartPlayList(pl);
					return;
				}
			}
			else if (pl.PlayListType == (int)PlayListProperty.EPlayListType.Normal)
			{
				if (!DBManager.Instance.HasCoverArt(pl.DBLinkID) )
				{
					// The table's RowFilter is saved and then put back after the cover lookup, so
					// the filter stays as it was. The selected playlist passes its table, and
					// others are looked up by ID and title.
					string curRowFilter = pl.Table.DefaultView.RowFilter;

					if (CurrentSelectedPlayList.DBLinkID == pl.DBLinkID)
					{
						pl.CoverArt = DBManager.Instance.GetCoverArtWithFirstItemImage(CurrentSelectedPlayList.Table, ContentsManagerData.Number2EContentsType(pl.ContentsType));
					}
					else
					{
						pl.CoverArt = DBManager.Instance.GetCoverArtWithFirstItemImage(pl.DBLinkID, pl.Title, ContentsManagerData.Number2EContentsType(pl.ContentsType));
					}

					pl.Table.DefaultView.RowFilter = curRowFilter;
				}


			}
		}
		/// <summary>
		/// Finds a cover for an auto or smart playlist by applying its filter and sort to a new
		/// DataView over its table and taking the first row whose image column holds bytes. Other
		/// playlist types return null.
		/// </summary>
		private byte[] GetFirstItemImageFromSmartPlayList(PlayListProperty pl)
		{
			if (pl.PlayListType != (int)PlayListProperty.EPlayListType.Auto
					&& pl.PlayListType != (int)PlayListProperty.EPlayListType.SmartPlayList)
				return null;

			byte[] AA = null;

			string sSmartFilter = string.Empty;
			string sSmartSort = string.Empty;
			string sImageCol = string.Empty;

			if (pl.ContentsType == (int)EContentsType.Music)
			{
				UISmartPlayListInfo userPL = CreateySmartPlayListDataWithPlayListProperty(pl);
				bool bRandomizePlay = false;
				// For music, the smart definition is turned into a filter and a sort. A FilePath
				// condition needs the FileDir column filled first, and a random restriction needs
				// fresh ranks in ReservedInt1, so both helper fills run before the filter is
				// applied.
				BuildSmartPlayListFilterString(userPL, out sSmartFilter, out sSmartSort, out bRandomizePlay);

				bool bIsFileDir = false;
				if (userPL.Conditions != null && userPL.Conditions.Count > 0)
				{
					bIsFileDir = userPL.Conditions.Where(smartPLItemInfo => smartPLItemInfo.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.FilePath).Count() > 0;
				}

				if (bIsFileDir)
					SetDataTableToFileDir(pl.Table);

				if (bRandomizePlay)
					SetDataTableToRandomNumber(pl.Table);

				// An empty filter is replaced with the managed-only filter.
				if (string.IsNullOrEmpty(sSmartFilter))
					sSmartFilter = "IsManaged = true";

				sImageCol = "AlbumArt";
			}
			else if (pl.ContentsType == (int)EContentsType.Photo)
			{
				BuildAutoPlayListFilterString(pl, out sSmartFilter, out sSmartSort);
				sImageCol = "Image";
			}
			else if (pl.ContentsType == (int)EContentsType.Video)
			{
				BuildAutoPlayListFilterString(pl, out sSmartFilter, out sSmartSort);
				sImageCol = "Image";
			}

			// A new DataView is used so that the table's DefaultView, which other bindings use,
			// keeps its filter. A filter with invalid syntax falls back to managed items only.
			DataView dv = new DataView(pl.Table);
			try
			{
				dv.RowFilter = sSmartFilter;
			}
			catch (System.Data.SyntaxErrorException)
			{
				dv.RowFilter = "IsManaged = true";
			}

			// An empty sort is set to null, so rows keep the table's own order.
			if (sSmartSort != string.Empty)
			{
				dv.Sort = sSmartSort;
			}
			else
			{
				dv.Sort = null;
			}

				// Rows are scanned in view order until one has a non-null image. With no such row,
				// or a content type that set no image column name, null is returned.
				if (dv.Count > 0)
				{
					for (int i = 0; i < dv.Count; i++)
					{
						AA = dv[i][sImageCol] as byte[];

						if (AA != null)
							break;
					}
				}

			return AA;
		}

		/// <summary>
		/// Builds the same managed-only and date window filter as ViewAlbum, but from the settings
		/// read for the playlist's own content type rather than the current library. The modified
		/// case here also sorts by Date, descending. Non-auto playlists get just "IsManaged = true"
		/// and no sort.
		/// </summary>
		public void BuildAutoPlayListFilterString(PlayListProperty playList, out string filterString, out string sortString)
		{
			string filter = "IsManaged = true";
			string sort = string.Empty;
			if (playList.PlayListType == (int)PlayListProperty.EPlayListType.Auto)
			{
				AutoPlayListType autoType = (AutoPlayListType)playList.AutoPlayListType;
				double autoPeriod = 0;
				

				AutoAlbumSettings autoSettings = GetAutoPlaylistSetting(ContentsManagerData.EContentsType2EMediaType((EContentsType)playList.ContentsType));
					if(autoType == AutoPlayListType.RecentlyImported)
					{
						autoPeriod -= autoSettings.recentlyImportPeriod;
						filter += " and DateAdded >= '" + DateTime.Today.AddDays(autoPeriod).ToString("yyyy-MM-dd") + "'";
						sort = "DateAdded DESC";
					}
					else if (autoType == AutoPlayListType.RecentlyModified)
					{
						autoPeriod -= autoSettings.recentlyModifiedPeriod;
						filter += " and date >= '" + DateTime.Today.AddDays(autoPeriod).ToString("yyyy-MM-dd") + "'";
						sort = "Date DESC";
				}
			}

			filterString = filter;
			sortString = sort;
		}

		/// <summary>
		/// Fills FileDir with the text before the last backslash of FilePath. For example,
		/// dir\sub\a.mp3 gives dir\sub. A path without a backslash makes Substring throw.
		/// AcceptChanges then marks the rows unchanged.
		/// </summary>
		public void SetDataTableToFileDir(DataTable musicTable)
		{
			string filepath = string.Empty;
			int LastIndex = -1;

			foreach (DataRow row in musicTable.Rows)
			{
				LastIndex = row["FilePath"].ToString().LastIndexOf('\\');
				filepath = row["FilePath"].ToString().Substring(0, LastIndex);
				row["FileDir"] = filepath;
			}

			musicTable.AcceptChanges();
		}

		/// <summary>
		/// Gives each row a distinct random rank from 1 to n in ReservedInt1 by drawing without
		/// replacement. For example, with 3 rows the first draw picks one of positions 0 to 2,
		/// which gets rank 1, and that position is removed from the candidates. The seed is the
		/// current tick count cast to int.
		/// </summary>
		public void SetDataTableToRandomNumber(DataTable musicTable)
		{
			int dtRowCount = musicTable.Rows.Count;

			List<int> tmpIndexCandidate = new List<int>(dtRowCount);
			for (int i = 0; i < dtRowCount; ++i)
			{
				tmpIndexCandidate.Add(i);
			}

			Random seedRandom = new Random((int)DateTime.Now.Ticks);

			int curCandPos = -1;
			int curCandIndex = -1;

			for (int i = 0; i < dtRowCount; ++i)
			{
				// The range shrinks by one on each pass, matching the candidates still left, so
				// each row is picked exactly once.
				curCandPos = seedRandom.Next(0, dtRowCount - i);
				curCandIndex = tmpIndexCandidate[curCandPos];

				musicTable.Rows[curCandIndex]["ReservedInt1"] = i + 1;

				tmpIndexCandidate.RemoveAt(curCandPos);
			}
		}

		/// <summary>
		/// Parses only the text before the first space, so a value with a time part is cut to its
		/// date part. Any parse failure is logged and today's date is returned instead. An empty
		/// string therefore also gives today.
		/// </summary>
		private DateTime ConvertStringToDateTime(string dateTimeString)
		{
			int indexOfSpace = dateTimeString.IndexOf(' ');
			if (indexOfSpace < 0)
				indexOfSpace = dateTimeString.Length;

			try
			{
				return DateTime.Parse(dateTimeString.Substring(0, indexOfSpace));
			}
			catch (System.Exception ex)
			{
				OBRARENLogger.Log("[CTM] ConvertStringToDateTime error" + ex.ToString());
			}

			return DateTime.Today;
		}

		/// <summary>
		/// Turns a smart playlist definition into a RowFilter and a Sort. Every condition is joined
		/// with AND after "(IsManaged = true)". Restrictions add upper bounds and sort keys, and
		/// the Random ordering only sets randomizePlayOrder. For example, PlayCount greater than 5
		/// gives "(IsManaged = true) AND (PlayCount &gt; 5)".
		/// </summary>
		public void BuildSmartPlayListFilterString(UISmartPlayListInfo smartPLInfo, out string filterString, out string sortString, out bool randomizePlayOrder)
		{
			StringBuilder sbFilter = new StringBuilder();
			StringBuilder sbSort = new StringBuilder();

			randomizePlayOrder = false;

			string operatorString = "";
			string valueBetweenFormat = "({0} >= {1} AND {0} <= {2})";
			string valueTimeBetweenFormat = "(SUBSTRING({0}, 1, 10) >= '{1}' AND SUBSTRING({0}, 1, 10) <= '{2}')";
			string valueEqualFormat = "(SUBSTRING({0}, 1, 10) = '{1}')";
			string valueNotEqualFormat = "(SUBSTRING({0}, 1, 10) <> '{1}')";

			string valueTimeFormat = "(SUBSTRING({0}, 1, 10) {1} '{2}')";

			string valueFormat = "({0} {1} {2})";

			string valueEqualFormat2 = "({0} {1} '{2}')";

			string rowFilterContainsFormat = "({0} LIKE '%{1}%')";		// contains 
			string rowFilterNotContainsFormat = "(NOT ({0} LIKE '%{1}%'))";		// not contains

			string valueFromString = string.Empty;
			string valueToString = string.Empty;

			#region Filter String
			// The managed-only term is always first, so each appended condition can simply start
			// with AND.
			sbFilter.AppendFormat("({0})", "IsManaged = true");

			if (smartPLInfo.Conditions != null)
			{
				foreach (UISmartPlayListItemInfo propData in smartPLInfo.Conditions)
				{
					sbFilter.AppendFormat(" {0} ", "AND");
					// ValueTo is read only when it is not null, so a condition without an upper
					// value reuses valueToString from an earlier condition. Only the range forms
					// use it.
					valueFromString = propData.ValueFrom.Trim();
					if (propData.ValueTo != null)
					{
						valueToString = propData.ValueTo.Trim();
					}

					if (propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.Number
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.TimeSpan
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.Rating
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.AlbumRating
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboBitrate
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.Playtime)
					{
						// Size is entered in MB and compared in bytes. For example, 5 becomes 5 *
						// 1024 * 1024 = 5242880. An empty value counts as 0.
						if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.Size)
						{
							int iValueFrom = 0;
							int iValueTo = 0;

							iValueFrom = string.IsNullOrEmpty(valueFromString) ? 0 : int.Parse(valueFromString);
							iValueTo = string.IsNullOrEmpty(valueToString) ? 0 : int.Parse(valueToString);
							iValueFrom *= 1024 * 1024; // MB 단위로 들어오기때문에 Byte로 변환
							iValueTo *= 1024 * 1024;

							valueFromString = iValueFrom.ToString();
							valueToString = iValueTo.ToString();
						}
		#endregion

						// A numeric range is inclusive at both ends. For example, Year from 1990
						// to 2000 gives "(Year >= 1990 AND Year <= 2000)".
						if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.SetRange)
						{
							sbFilter.AppendFormat(valueBetweenFormat, propData.ProperyData.DBColumnName, valueFromString, valueToString);
						}
						else
						{
							if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Equal)
							{
								operatorString = "=";
							}
							else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.NotEqual)
							{
								operatorString = "<>";
							}
							else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Less)
							{
								operatorString = "<";
							}
							else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Greater)
							{
								operatorString = ">";
							}

							sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, operatorString, valueFromString);
						}
					}
					else if (propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.DateTime)
					{
						// Date conditions compare only the first 10 characters of the column as
						// yyyy-MM-dd text. The start and end times set on the range values are
						// dropped again by the date-only formatting.
						if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.SetRange)
						{
							DateTime from = ConvertStringToDateTime(valueFromString);
							from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
							DateTime to = ConvertStringToDateTime(valueToString);
							to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 59);

							valueFromString = from.ToString("yyyy-MM-dd");
							valueToString = to.ToString("yyyy-MM-dd");
							sbFilter.AppendFormat(valueTimeBetweenFormat, propData.ProperyData.DBColumnName, valueFromString, valueToString);
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Equal)
						{
							DateTime value;
							// An empty date for equal or not equal defaults to today. The less and
							// greater cases reach the same default through
							// ConvertStringToDateTime's fallback.
							if (valueFromString == string.Empty)
								value = DateTime.Today;
							else
								value = ConvertStringToDateTime(valueFromString);

							valueFromString = value.ToString("yyyy-MM-dd");
							sbFilter.AppendFormat(valueEqualFormat, propData.ProperyData.DBColumnName, valueFromString);
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.NotEqual)
						{
							DateTime value;
							if (valueFromString == string.Empty)
								value = DateTime.Today;
							else
								value = ConvertStringToDateTime(valueFromString);

							valueFromString = value.ToString("yyyy-MM-dd");
							sbFilter.AppendFormat(valueNotEqualFormat, propData.ProperyData.DBColumnName, valueFromString);
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Less)
						{
							DateTime value = ConvertStringToDateTime(valueFromString);
							operatorString = "<";
							valueFromString = value.ToString("yyyy-MM-dd");
							sbFilter.AppendFormat(valueTimeFormat, propData.ProperyData.DBColumnName, operatorString, valueFromString);
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Greater)
						{
							DateTime value = ConvertStringToDateTime(valueFromString);
							operatorString = ">";
							valueFromString = value.ToString("yyyy-MM-dd");
							sbFilter.AppendFormat(valueTimeFormat, propData.ProperyData.DBColumnName, operatorString, valueFromString);
						}
					}
					else if (propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.Text
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboGenre
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.ComboMediaType
						|| propData.ProperyData.PropertyType == SmartPlayListPropertyValueType.FilePath)
					{
						// Text equality quotes the value after EscapeSinglequotationMark, and the
						// contains forms wrap the value, passed through EscapeRowFilterString, in
						// a LIKE '%value%' pattern.
						if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.Equal)
						{
							operatorString = "=";
							sbFilter.AppendFormat(valueEqualFormat2, propData.ProperyData.DBColumnName, operatorString, ContentsManagerData.EscapeSinglequotationMark(valueFromString));
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.NotEqual)
						{
							operatorString = "<>";
							sbFilter.AppendFormat(valueEqualFormat2, propData.ProperyData.DBColumnName, operatorString, ContentsManagerData.EscapeSinglequotationMark(valueFromString));
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.IsContained)
						{
							sbFilter.AppendFormat(rowFilterContainsFormat, propData.ProperyData.DBColumnName, ContentsManagerData.EscapeRowFilterString(valueFromString));
						}
						else if (propData.ConditionOperatorData.OperatorValue == PlayListProperty.ConditionCompare.IsNotContained)
						{
							sbFilter.AppendFormat(rowFilterNotContainsFormat, propData.ProperyData.DBColumnName, ContentsManagerData.EscapeRowFilterString(valueFromString));
						}
					}
				}
			}

			// Restriction

			if (smartPLInfo.Restrictions != null)
			{
				// Each restriction adds a strict upper bound one above the entered limit, so the
				// limit itself still passes. The sort keys are appended in the order the
				// restrictions are listed.
				string limitSep = ", ";
				randomizePlayOrder = false;
				foreach (UISmartPlayListItemInfo propData in smartPLInfo.Restrictions)
				{
					if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.ItemCount)
					{
						sbFilter.AppendFormat(" {0} ", "AND");
						// ItemCount bounds ReservedInt1, the rank column. For example, 10 gives
						// "(ReservedInt1 < 11)", which keeps ranks 1 to 10.
						int iValueTo = int.Parse(propData.ValueFrom) + 1;	// From < value
						valueToString = iValueTo.ToString();
						sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, "<", valueToString);
					}
					else if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.TimeHour)
					{
						sbFilter.AppendFormat(" {0} ", "AND");
						// Hours are multiplied into seconds. For example, 2 becomes 2 * 60 * 60 +
						// 1 = 7201, giving "(PlayLength < 7201)". Minutes work the same way with a
						// factor of 60.
						long iValueTo = long.Parse(propData.ValueFrom) * 60 * 60 + 1;
						valueToString = iValueTo.ToString();
						sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, "<", valueToString);
					}
					else if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.TimeMin)
					{
						sbFilter.AppendFormat(" {0} ", "AND");
						long iValueTo = long.Parse(propData.ValueFrom) * 60 + 1;
						valueToString = iValueTo.ToString();
						sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, "<", valueToString);
					}
					else if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.SizeMB)
					{
						sbFilter.AppendFormat(" {0} ", "AND");
						// Megabytes and gigabytes become byte bounds computed in long. For
						// example, 1 GB gives 1073741824 + 1 = 1073741825.
						long iValueTo = long.Parse(propData.ValueFrom) * 1024 * 1024 + 1;
						valueToString = iValueTo.ToString();
						sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, "<", valueToString);
					}
					else if (propData.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.SizeGB)
					{
						sbFilter.AppendFormat(" {0} ", "AND");
						long iValueTo = long.Parse(propData.ValueFrom) * 1024 * 1024 * 1024 + 1;
						valueToString = iValueTo.ToString();
						sbFilter.AppendFormat(valueFormat, propData.ProperyData.DBColumnName, "<", valueToString);
					}

					// The separator is added only when a key is already present and this
					// restriction adds another. For example, Artist then Album gives "Artist ASC,
					// Album ASC".
					if (sbSort.Length > 0 && propData.RestrictionOperatorData.OperatorValue != PlayListProperty.LimitType.None && propData.RestrictionOperatorData.OperatorValue != PlayListProperty.LimitType.Random)
						sbSort.Append(limitSep);

					if (propData.RestrictionOperatorData.OperatorValue == PlayListProperty.LimitType.Artist)
					{
						sbSort.Append("Artist ASC");
					}
					else if (propData.RestrictionOperatorData.OperatorValue == PlayListProperty.LimitType.Album)
					{
						sbSort.Append("Album ASC");
					}
					else if (propData.RestrictionOperatorData.OperatorValue == PlayListProperty.LimitType.Music)
					{
						sbSort.Append("Title ASC");
					}
					else if (propData.RestrictionOperatorData.OperatorValue == PlayListProperty.LimitType.Random)
						randomizePlayOrder = true;
				}
			}

			filterString = sbFilter.ToString();
			sortString = sbSort.ToString();
		}

		/// <summary>
		/// Makes sure the auto playlists of one content type exist in the playlist table. An
		/// existing MyRingtone entry is shown only when the region is KR. A missing music entry is
		/// stored as a smart playlist with one preset condition, and missing video and photo
		/// entries as plain playlists. Undefined content types return at once.
		/// </summary>
		public void InitMediaLibraryEx(EContentsType contentsType)
		{
			if (!Enum.IsDefined(typeof(EContentsType), contentsType))
				return;

			AutoPlayListType[] autoTypeList = null;
			if (contentsType == EContentsType.Music)
			{
				autoTypeList = _musicAutoPlayList;
			}
			else if (contentsType == EContentsType.Video)
				autoTypeList = _videoAutoPlayList;
			else if (contentsType == EContentsType.Photo)
				autoTypeList = _photoAutoPlayList;

			if (autoTypeList != null)
			{
				for (int i = 0; i < autoTypeList.Length; ++i)
				{
					PlayListProperty newAutoProperty = new PlayListProperty() {
						ContentsType = (int)contentsType,
						PlayListType = (int)PlayListProperty.EPlayListType.Auto,
						AutoPlayListType = (int)autoTypeList[i],
						CoverArt = null,
						DateAdded = DateTime.Now.ToString(),
					};

					newAutoProperty.Title = GetAutoPlayListTitle(autoTypeList[i]);

					// The existing row is found by content type, playlist type and auto type, so
					// each auto kind is created at most once per content type.
					string commandBuilder = "ContentsType = " + newAutoProperty.ContentsType + " AND PlayListType = " + newAutoProperty.PlayListType + " AND AutoPlayListType = " + newAutoProperty.AutoPlayListType;
					DataRow[] dr = DBManager.Instance.GetTable(DBManager._tableEnum.Playlist).Select(commandBuilder);
					if (dr != null && dr.Length > 0)
					{
						if (newAutoProperty.AutoPlayListType == (int)AutoPlayListType.MyRingtone)
						{
							if (RegistryManager.Region.ToUpper() == "KR")
							{
								dr[0]["IsDisplayed"] = true;
							}
							else
							{
								dr[0]["IsDisplayed"] = false;
							}

							DBManager.Instance.UpdateTable(DBManager._tableEnum.Playlist);
						}
					}
					else if (contentsType == EContentsType.Music)
					{
						// Each music auto playlist gets a single preset condition. The two date
						// presets look back 30 days from the day they are created, formatted
						// yyyy-MM-dd.
						newAutoProperty.SmartPlayList = new ObservableCollection<SmartPlayInfo>();
						SmartPlayInfo playInfo = new SmartPlayInfo();

						if (autoTypeList[i] == AutoPlayListType.MostlyPlayed)
						{
							playInfo.ConditionType = 8;
							playInfo.ConditionItem = 2;
							playInfo.ConditionDetail = true;
							playInfo.ConditionValue1 = "5";
						}
						else if (autoTypeList[i] == AutoPlayListType.HighestRated)
						{
							playInfo.ConditionType = 4;
							playInfo.ConditionItem = 2;
							playInfo.ConditionDetail = true;
							playInfo.ConditionValue1 = "4";
						}
						else if (autoTypeList[i] == AutoPlayListType.RecentlyPlayed)
						{
							playInfo.ConditionType = 11;
							playInfo.ConditionItem = 2;
							playInfo.ConditionDetail = true;
							playInfo.ConditionValue1 = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd");
						}
						else if (autoTypeList[i] == AutoPlayListType.RecentlyImported)
						{
							playInfo.ConditionType = 12;
							playInfo.ConditionItem = 2;
							playInfo.ConditionDetail = true;
							playInfo.ConditionValue1 = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd");
						}
						else if (autoTypeList[i] == AutoPlayListType.MyRingtone)
						{
							playInfo.ConditionType = 22;
							playInfo.ConditionItem = 0;
							playInfo.ConditionDetail = true;
							playInfo.ConditionValue1 = FileFormat.Instance.GetMediaTypeString(EMediaType.RingtoneMajor);
						}

						newAutoProperty.SmartPlayList.Add(playInfo);
						DBManager.Instance.AddSmartPlayList(newAutoProperty);
					}
					else
					{
						DBManager.Instance.AddPlayList(newAutoProperty);
					}
				}
				// The playlist table is reloaded once after all types are handled.
				DBManager.Instance.UpdateTable(DBManager._tableEnum.Playlist);
			}
		}

		/// <summary>
		/// Maps each auto kind to its display title. Undefined values and kinds without a title
		/// give an empty string.
		/// </summary>
		private string GetAutoPlayListTitle(AutoPlayListType typeList)
		{
			if (!Enum.IsDefined(typeof(AutoPlayListType), typeList))
				return string.Empty;

			if (typeList == AutoPlayListType.RecentlyImported)
				return Res.CTM_RecentlyImported;
			else if (typeList == AutoPlayListType.RecentlyModified)
				return Res.CTM_RecentlyModified;
			else if (typeList == AutoPlayListType.HighestRated)
				return Res.CTM_HighestRated;
			else if (typeList == AutoPlayListType.MostlyPlayed)
				return Res.CTM_MostlyPlayed;
			else if (typeList == AutoPlayListType.RecentlyPlayed)
				return Res.CTM_RecentlyPlayed;
			else if (typeList == AutoPlayListType.MyRingtone)
				return Res.CTM_MyRingtones;

			return string.Empty;
		}

		#region Library management

		/// <summary>
		/// The auto playlists are created for all three content types before the library data are
		/// read, so the new rows are in the database when the data are loaded. The auto titles are
		/// then set, and the collection becomes the DataContext behind LibraryDataView.
		/// </summary>
		public void InitLibraryData()
		{
			InitMediaLibraryEx(EContentsType.Music);
			InitMediaLibraryEx(EContentsType.Video);
			InitMediaLibraryEx(EContentsType.Photo);

			LibraryDataColl = LibraryInfo.ReadLibraryData();
			InitAutoPlayListTitle();

			DataContext = LibraryDataColl;
			LibraryDataView = (ListCollectionView)CollectionViewSource.GetDefaultView(DataContext);
		}

		/// <summary>
		/// Applies a smart filter and sort to a new view over the selected playlist's table and
		/// searches it, from the last row back, for a row with the given FilePath.
		/// </summary>
		public bool IsSmartPlayListContainsDataRow(string sSmartFilter, string sSmartSort, string filePath)
		{
			DataView selectedPlayListView = new DataView(CurrentSelectedPlayList.Table);
			selectedPlayListView.RowFilter = sSmartFilter;
			selectedPlayListView.Sort = sSmartSort;

			for (int i = selectedPlayListView.Count - 1; i >= 0; --i)
			{
				if (selectedPlayListView[i].Row["FilePath"].ToString() == filePath)
				{
					return true;
				}
			}
			selectedPlayListView.RowFilter = null;
			selectedPlayListView.Sort = null;

			return false;
		}
		
		/// <summary>
		/// Clears the library collection, the DataContext and the view. After this
		/// CurrentLibraryInfo returns null, and InitLibraryData must run again before the control
		/// is used.
		/// </summary>
		public void Close()
		{
			if (LibraryDataColl != null)
			{
				LibraryDataColl.Clear();
				LibraryDataColl = null;
			}
			DataContext = null;

			LibraryDataView = null;
		}

		/// <summary>
		/// Returns the first library whose media type matches, or null when none does.
		/// </summary>
		public OneManagerLibraryInfo GetLibraryInfo(EMediaType mediaType)
		{
			foreach (OneManagerLibraryInfo item in LibraryDataColl)
			{
				if (item.CurrentMediaType == mediaType)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// Auto playlist titles are set from the display strings rather than taken from the stored
		/// rows, for every library in the collection.
		/// </summary>
		private void InitAutoPlayListTitle()
		{
			foreach (OneManagerLibraryInfo library in LibraryDataColl)
				foreach (PlayListProperty playlist in library.PlayList)
					if (playlist.PlayListType == (int)PlayListProperty.EPlayListType.Auto)
						playlist.Title = GetAutoPlayListTitle((AutoPlayListType)playlist.AutoPlayListType);
		}
		#endregion

		/// <summary>
		/// Orders the bar by type first, then by NOrder within a type. For example, an Auto entry
		/// with NOrder 9 comes before a Normal entry with NOrder 1, and two Normal entries with
		/// NOrder 3 and 1 are shown 1 first.
		/// </summary>
		private class PlayListCustomSorter : IComparer
		{
			/// <summary>
			/// A lower priority value sorts earlier, with Auto first among the entries the bar
			/// shows and Device after Normal. A type missing from this table makes CompareType
			/// throw.
			/// </summary>
			private Dictionary<PlayListProperty.EPlayListType, int> _PlayListTypePriority = new Dictionary<PlayListProperty.EPlayListType, int>
			{
				{ PlayListProperty.EPlayListType.AllType, -1 },
				{ PlayListProperty.EPlayListType.Auto, 0 },
				{ PlayListProperty.EPlayListType.SmartPlayList, 1 },
				{ PlayListProperty.EPlayListType.Normal, 2 },
				{ PlayListProperty.EPlayListType.Device, 3 },
				{ PlayListProperty.EPlayListType.Invalid, 4 },
			};

			private int CompareNOrder(PlayListProperty x, PlayListProperty y)
			{
				int xOrder = x.NOrder;
				int yOrder = y.NOrder;

				if (xOrder < yOrder)
					return -1;
				if (xOrder > yOrder)
					return 1;
				return 0;
			}

			/// <summary>
			/// Throws ArgumentException when either type has no priority entry, which stops the
			/// view from sorting.
			/// </summary>
			private int CompareType(PlayListProperty x, PlayListProperty y)
			{
				PlayListProperty.EPlayListType xType = (PlayListProperty.EPlayListType)x.PlayListType;
				PlayListProperty.EPlayListType yType = (PlayListProperty.EPlayListType)y.PlayListType;

				int xPriority = 0;
				int yPriority = 0;
				bool hasX = _PlayListTypePriority.TryGetValue(xType, out xPriority);
				bool hasY = _PlayListTypePriority.TryGetValue(yType, out yPriority);

				if (hasX && hasY)
				{
					if (xPriority > yPriority)
						return 1;
					if (xPriority < yPriority)
						return -1;
					return 0;
				}

				throw new ArgumentException();
			}

			/// <summary>
			/// Both items must be PlayListProperty objects, otherwise ArgumentException is thrown.
			/// Equal types fall back to comparing NOrder values.
			/// </summary>
			public int Compare(object x, object y)
			{
				PlayListProperty xPlayList = x as PlayListProperty;
				PlayListProperty yPlayList = y as PlayListProperty;

				if (xPlayList != null && yPlayList != null)
				{
					int typeResult = CompareType(xPlayList, yPlayList);
					if (typeResult == 0)
						return CompareNOrder(xPlayList, yPlayList);
					return typeResult;
				}

				throw new ArgumentException();
			}
		}
	}
}
