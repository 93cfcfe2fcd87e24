/*
 * Hosts the music library's list and thumbnail views and keeps them in step with a MusicManagerVM
 * data context. The view model drives the control through two-way bound dependency properties.
 * Their change callbacks switch the view mode, grouping and sort, refresh items or move focus, and
 * several act as one-shot flags that the view resets to false once handled. On first load the
 * control restores the four saved sort members and the visible grid columns from application
 * settings, then sets up the bindings. Column choices are stored as resource key names and changed
 * through the header context menu, and a single static GridView shared by every instance is torn
 * down by RemoveResource and DeleteView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Kies.Interface.Multimedia.Metadata;
using Kies.Plugin.MusicManager.Converters;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;
using Kies.UI.Controls;
using Kies.UI.Util;
using Kies.UI.Util.Behaviors;
using Kies.Locale.Resources;
using Kies.Interface.Database;

namespace Kies.Plugin.MusicManager
{
	public partial class MusicManagerView : UserControl
	{
		/// <summary>
		/// When false, the Lyrics column is left out of the default header set and skipped when
		/// saved headers are read back, so it cannot be shown. It is read during the first load, so
		/// it has to be set before the control loads.
		/// </summary>
		public bool IsLyricsServiceAvailable;

		/// <summary>
		/// Sort member for the flat list; the next three hold one for each grouping. All four are
		/// filled on load from settings or defaults, replaced by ui_lsvList_SortChangedEvent,
		/// applied by SortupdateBack and written back by SaveMusicSortMember.
		/// </summary>
		private SortableListView.SortMember ListSortType;

		private SortableListView.SortMember AlbumSortType;

		private SortableListView.SortMember GenreSortype;

		private SortableListView.SortMember ArtistSorttype;

		private int LastSelectedIndex;

		/// <summary>
		/// Toolbar width bookkeeping: ui_brdFunctionArea_SizeChanged recomputes all three fields,
		/// and EmptyArea decides whether the scale slider fits.
		/// </summary>
		private double SavebrdTabAreaWidth;

		private double SaveTabAreardbGridWidth;

		private double EmptyArea;

		/// <summary>
		/// Set the first time the List view is shown, so the deferred initial sort in
		/// ChangeListType runs once per control instance.
		/// </summary>
		private bool IsFirstSorted;

		/// <summary>
		/// Source of the equalizer names handed to the EqualizerIndexToNameConverter on load; when
		/// it is null at that point the converter keeps whatever list it had.
		/// </summary>
		public IMetadataManager IMetadataManager;

		/// <summary>
		/// Defaults to List. Each change, usually arriving through the two-way binding to the view
		/// model's MusicListView, calls ChangeListType on the instance.
		/// </summary>
		public static readonly DependencyProperty MusicListViewProperty = DependencyProperty.Register("MusicListView", typeof(MusicListView), typeof(MusicManagerView), new PropertyMetadata(MusicListView.List, MusicListViewChanged));

		private static void MusicListViewChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView musicManagerView = o as MusicManagerView;
			if (musicManagerView != null)
			{
				musicManagerView.ChangeListType((MusicListView)e.NewValue);
			}
		}

		public MusicListView MusicListView
		{
			get
			{
				return (MusicListView)GetValue(MusicListViewProperty);
			}
			set
			{
				SetValue(MusicListViewProperty, value);
			}
		}

		/// <summary>
		/// Read by ChangeListType to check the Duplicate radio button instead of List when the List
		/// view is shown.
		/// </summary>
		public static readonly DependencyProperty ShowDuplicatedProperty = DependencyProperty.Register("ShowDuplicated", typeof(bool), typeof(MusicManagerView), new PropertyMetadata(false, ShowDuplicatedChanged));

		private static void ShowDuplicatedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
		}

		public bool ShowDuplicated
		{
			get
			{
				return (bool)GetValue(ShowDuplicatedProperty);
			}
			set
			{
				SetValue(ShowDuplicatedProperty, value);
			}
		}

		/// <summary>
		/// One-shot flag: the view model sets it to true to ask for an item refresh. Change
		/// callbacks fire only when the value actually changes, so OnRefreshed resets it to false,
		/// which the two-way binding carries back, letting the next true trigger again.
		/// </summary>
		public static readonly DependencyProperty IsRefreshedProperty = DependencyProperty.Register("IsRefreshed", typeof(bool), typeof(MusicManagerView), new PropertyMetadata(false, OnRefreshed));

		private static void OnRefreshed(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView manager = o as MusicManagerView;
			if (manager != null && (bool)e.NewValue)
			{
				manager.ui_lsvList.Items.Refresh();
				manager.ui_lsvList.CreateGroupTilePanelDragAdorner();
				manager.IsRefreshed = false;
			}
		}
		public bool IsRefreshed
		{
			get
			{
				return (bool)GetValue(IsRefreshedProperty);
			}
			set
			{
				SetValue(IsRefreshedProperty, value);
			}
		}

		/// <summary>
		/// Bound to the view model's playing row; each new value, null included, is passed to
		/// RowChanged to bring that row into view.
		/// </summary>
		public static readonly DependencyProperty CurrentPlayRowProperty = DependencyProperty.Register("CurrentPlayRow", typeof(DataRowView), typeof(MusicManagerView), new PropertyMetadata(null, OnRowChanged));

		private static void OnRowChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView obj = o as MusicManagerView;
			if (obj != null)
			{
				obj.RowChanged((DataRowView)e.NewValue);
			}
		}

		public DataRowView CurrentPlayRow
		{
			get
			{
				return (DataRowView)GetValue(CurrentPlayRowProperty);
			}
			set
			{
				SetValue(CurrentPlayRowProperty, value);
			}
		}

		/// <summary>
		/// In List view scrolls ui_lsvList, through its virtualizing panel, until the row given as
		/// _SortType is reached; _SortType is the value taken from CurrentPlayRow.
		/// </summary>
		public void RowChanged(DataRowView _SortType)
		{
			if (MusicListView == MusicListView.Thumbnail)
			{
				this.ui_lsvThumbnail.ScrollIntoView(this.ui_lsvList);
			}
			else
			{
				this.ui_lsvList.ScrollToVirtualizingStackPanelkPanel(_SortType);
			}
		}
		
		/// <summary>
		/// Direction in which the groups of the groupingSource collection view are ordered, bound
		/// two-way to the view model; each change rebuilds that view's sort.
		/// </summary>
		public static readonly DependencyProperty SortTypeProperty = DependencyProperty.Register("SortType", typeof(ListSortDirection), typeof(MusicManagerView), new PropertyMetadata(ListSortDirection.Ascending, OnSortTypeChanged));
		private static void OnSortTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView musicManagerView = o as MusicManagerView;
			if (musicManagerView != null)
			{
				musicManagerView.ChangeSortType((ListSortDirection)e.NewValue);
			}
		}

		public ListSortDirection SortType
		{
			get
			{
				return (ListSortDirection)GetValue(SortTypeProperty);
			}
			set
			{
				SetValue(SortTypeProperty, value);
			}
		}
		/// <summary>
		/// Replaces whatever sort the groupingSource view held with one description on GroupName in
		/// the given direction, so groups are ordered by their names. If the resource is not a
		/// CollectionViewSource, nothing changes.
		/// </summary>
		public void ChangeSortType(ListSortDirection _SortType)
		{
			CollectionViewSource resource = FindResource("groupingSource") as CollectionViewSource;
			if (resource != null)
			{
				resource.SortDescriptions.Clear();
				if (resource.SortDescriptions.Count == 0)
				{
					resource.SortDescriptions.Add(new SortDescription("GroupName", _SortType));
				}
			}
		}

		/// <summary>
		/// One-shot flag like IsRefreshed; when set to true, IsNeedListViewRefreshBack refreshes
		/// the list while keeping its selection, then clears the flag.
		/// </summary>
		public static readonly DependencyProperty IsNeedListViewRefreshProperty = DependencyProperty.Register("IsNeedListViewRefresh", typeof(bool), typeof(MusicManagerView), new PropertyMetadata(false, IsNeedListViewRefreshCall));

		private static void IsNeedListViewRefreshCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView obj = o as MusicManagerView;
			if (obj != null)
			{
				obj.IsNeedListViewRefreshBack();
			}
		}

		public bool IsNeedListViewRefresh
		{
			get
			{
				return (bool)GetValue(IsNeedListViewRefreshProperty);
			}
			set
			{
				SetValue(IsNeedListViewRefreshProperty, value);
			}
		}

		/// <summary>
		/// Items.Refresh can drop the current selection, so the selected rows are copied into an
		/// array first and added back afterwards, skipping any the list still holds. Every selected
		/// item must be a DataRowView or the cast in the loop throws. Resetting the flag to false
		/// lets the view model raise it again.
		/// </summary>
		public void IsNeedListViewRefreshBack()
		{
			if (IsNeedListViewRefresh)
			{
				object[] array = new object[this.ui_lsvList.SelectedItems.Count];
				this.ui_lsvList.SelectedItems.CopyTo(array, 0);
				this.ui_lsvList.Items.Refresh();
				foreach (DataRowView dataRowView in array)
				{
					if (!this.ui_lsvList.SelectedItems.Contains(dataRowView))
					{
						this.ui_lsvList.SelectedItems.Add(dataRowView);
					}
				}
				IsNeedListViewRefresh = false;
			}
		}

		/// <summary>
		/// One-shot request to reapply the saved sort to the current view; SortupdateBack handles
		/// it, and then the view model's play list is refreshed.
		/// </summary>
		public static readonly DependencyProperty SortupdateProperty = DependencyProperty.Register("Sortupdate", typeof(bool), typeof(MusicManagerView), new PropertyMetadata(false, SortupdateCall));

		/// <summary>
		/// The callback runs on every change of the value, so the reset to false inside
		/// SortupdateBack re-enters it; RefreshPlayList then runs once for the reset and once more
		/// when the outer call resumes.
		/// </summary>
		private static void SortupdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView musicManagerView = o as MusicManagerView;
			if (musicManagerView != null)
			{
				musicManagerView.SortupdateBack();
				MusicManagerVM musicManagerVM = musicManagerView.DataContext as MusicManagerVM;
				if (musicManagerVM != null)
				{
					musicManagerVM.RefreshPlayList();
				}
			}
		}

		public bool Sortupdate
		{
			get
			{
				return (bool)GetValue(SortupdateProperty);
			}
			set
			{
				SetValue(SortupdateProperty, value);
			}
		}

		/// <summary>
		/// Applies the sort member that matches the current view: ListSortType in List view, the
		/// Album, Genre or Artist member in grouped views, and ListSortType for any other grouping.
		/// Thumbnail view only re-checks its radio button. While the default view panel is visible
		/// nothing is sorted but the flag is still cleared, so a request made then is dropped.
		/// </summary>
		public void SortupdateBack()
		{
			if (this.ui_grdMusicDefaultView.Visibility == Visibility.Visible)
			{
				Sortupdate = false;
				return;
			}
			if (Sortupdate)
			{
				// Both radio buttons are cleared first; only the List and Thumbnail branches check
				// one again, so in grouped views both stay unchecked.
				this.ui_rdbList.IsChecked = false;
				this.ui_rdbThumbnail.IsChecked = false;
				if (MusicListView == MusicListView.List)
				{
					this.ui_lsvList.Sort(this.ListSortType, this.ui_lsvList);
					this.ui_rdbList.IsChecked = true;
				}
				else if (MusicListView == MusicListView.Thumbnail)
				{
					this.ui_rdbThumbnail.IsChecked = true;
				}
				else if (MusicGroupType == MusicGroupType.Album)
				{
					this.ui_lsvList.Sort(this.AlbumSortType, this.ui_lsvList);
				}
				else if (MusicGroupType == MusicGroupType.Genre)
				{
					this.ui_lsvList.Sort(this.GenreSortype, this.ui_lsvList);
				}
				else if (MusicGroupType == MusicGroupType.Artist)
				{
					this.ui_lsvList.Sort(this.ArtistSorttype, this.ui_lsvList);
				}
				else
				{
					this.ui_lsvList.Sort(this.ListSortType, this.ui_lsvList);
				}
				Sortupdate = false;
			}
		}

		/// <summary>
		/// Writes the four sort members to settings as eight strings in a fixed order: direction,
		/// then column name, for List, Album, Genre and Artist. Directions are stored through
		/// ToString, so as Ascending or Descending, which is the text MusicManagerView_Loaded
		/// compares against when it reads positions 0 to 7 back. The settings are persisted at
		/// once.
		/// </summary>
		public void SaveMusicSortMember()
		{
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp == null)
			{
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp = new ArrayList();
			}
			else
			{
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Clear();
			}
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.ListSortType.SortDirection.ToString());
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.ListSortType.SortName);
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.AlbumSortType.SortDirection.ToString());
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.AlbumSortType.SortName);
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.GenreSortype.SortDirection.ToString());
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.GenreSortype.SortName);
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.ArtistSorttype.SortDirection.ToString());
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp.Add(this.ArtistSorttype.SortName);
			Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Set by ui_scale_slider_ValueChanged: the play button image is visible only while the
		/// thumbnail scale is above 135.
		/// </summary>
		public static readonly DependencyProperty PlayButtonImageVisibilityProperty = DependencyProperty.Register("PlayButtonImageVisibility", typeof(Visibility), typeof(MusicManagerView), new PropertyMetadata(Visibility.Visible ));

		public Visibility PlayButtonImageVisibility
		{
			get
			{
				return (Visibility)GetValue(PlayButtonImageVisibilityProperty);
			}
			set
			{
				SetValue(PlayButtonImageVisibilityProperty, value);
			}
		}


		/// <summary>
		/// Grouping of the non-list view, bound two-way. A change only updates which grouping radio
		/// button is checked, while ui_lsvList_SortChangedEvent and SortupdateBack read the current
		/// value to choose a sort member.
		/// </summary>
		public static readonly DependencyProperty MusicGroupTypeProperty = DependencyProperty.Register("MusicGroupType", typeof(MusicGroupType), typeof(MusicManagerView), new PropertyMetadata(MusicGroupType.None, MusicGroupTypePropertyChanged));

		private static void MusicGroupTypePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView obj = o as MusicManagerView;
			if (obj != null)
			{
				obj.MusicGroupTypeChanged((MusicGroupType)e.NewValue);
			}
		}

		public MusicGroupType MusicGroupType
		{
			get
			{
				return (MusicGroupType)GetValue(MusicGroupTypeProperty);
			}
			set
			{
				SetValue(MusicGroupTypeProperty, value);
			}
		}

		/// <summary>
		/// Checks exactly one of the three grouping radio buttons: Genre and Artist check their
		/// own, and every other value, None included, checks Album.
		/// </summary>
		public void MusicGroupTypeChanged(MusicGroupType GroupType)
		{
			this.ui_rdbAlbum.IsChecked = false;
			this.ui_rdbArtist.IsChecked = false;
			this.ui_rdbGenre.IsChecked = false;
			if (GroupType == MusicGroupType.Genre)
			{
				this.ui_rdbGenre.IsChecked = true;
			}
			else
			{
				if (GroupType == MusicGroupType.Artist)
				{
					this.ui_rdbArtist.IsChecked = true;
					return;
				}

				this.ui_rdbAlbum.IsChecked = true;
			}
		}

		/// <summary>
		/// Bound to the view model's AddFileFinished. The callback acts only on true: it resets the
		/// flag and gives keyboard focus to the list for a saved view type of 0 or 2, or to the
		/// thumbnail list for 1. Any other saved value moves no focus.
		/// </summary>
		public static readonly DependencyProperty MusicAddFinishProperty = DependencyProperty.Register("MusicAddFinish", typeof(bool), typeof(MusicManagerView), new PropertyMetadata(false, MusicAddFinishPropertyChanged));

		private static void MusicAddFinishPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView musicManagerView = o as MusicManagerView;
			if (musicManagerView != null && musicManagerView.MusicAddFinish)
			{
				musicManagerView.MusicAddFinish = false;
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType == 0 || Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType == 2)
				{
					musicManagerView.ui_lsvList.Focus();
				}
				else if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType == 1)
				{
					musicManagerView.ui_lsvThumbnail.Focus();
				}
			}
		}

		public bool MusicAddFinish
		{
			get
			{
				return (bool)GetValue(MusicAddFinishProperty);
			}
			set
			{
				SetValue(MusicAddFinishProperty, value);
			}
		}

		/// <summary>
		/// Bound two-way to the view model; the callback copies each new value into
		/// LastSelectedIndex.
		/// </summary>
		public static readonly DependencyProperty MusicGroupSelectedIndexProperty = DependencyProperty.Register("MusicGroupSelectedIndex", typeof(int), typeof(MusicManagerView), new PropertyMetadata(0, MusicGroupSelectedIndexPropertyChanged));

		private static void MusicGroupSelectedIndexPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			MusicManagerView obj = o as MusicManagerView;
			if (obj != null)
			{
				obj.MusicGroupSelectedIndexChanged((int)e.NewValue);
			}
		}

		public int MusicGroupSelectedIndex
		{
			get
			{
				return (int)GetValue(MusicGroupSelectedIndexProperty);
			}
			set
			{
				SetValue(MusicGroupSelectedIndexProperty, value);
			}
		}

		public void MusicGroupSelectedIndexChanged(int selectedindex)
		{
			LastSelectedIndex = selectedindex;
		}

		/// <summary>
		/// Switches the radio buttons to the requested view and prepares that view, but does
		/// nothing while the default view panel is visible. All three view radio buttons are
		/// cleared first so that only the matching one ends up checked; the Detail kind checks
		/// none.
		/// </summary>
		public void ChangeListType(MusicListView MusicListViewKind)
		{
			if (this.ui_grdMusicDefaultView.Visibility == Visibility.Visible)
			{
				return;
			}
			this.ui_rdbList.IsChecked = false;
			this.ui_rdbThumbnail.IsChecked = false;
			this.ui_rdbDuplicate.IsChecked = false;
			if (MusicListViewKind == MusicListView.List)
			{
				if (!IsFirstSorted)
				{
					// The first sort of the list is posted at ContextIdle, so it runs only after
					// the dispatcher has finished its pending higher-priority work; IsFirstSorted
					// keeps it to once per instance.
					Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)delegate
					{
						this.ui_lsvList.Sort(ListSortType, this.ui_lsvList);
					});
					IsFirstSorted = true;
				}
				if (ShowDuplicated)
				{
					this.ui_rdbDuplicate.IsChecked = true;
				}
				else
				{
					this.ui_rdbList.IsChecked = true;
				}
				if (this.ui_lsvList.SelectedItems.Count > 0)
				{
					// Brings the first selected row back into view after the switch.
					this.ui_lsvList.ScrollIntoView(this.ui_lsvList.SelectedItems[0]);
				}
				// Called with null arguments only to recompute whether the scale slider fits,
				// since that depends on the view kind; the handler never reads its arguments.
				this.ui_brdFunctionArea_SizeChanged(null, null);
			}
			else if (MusicListViewKind == MusicListView.Thumbnail)
			{
				this.ui_rdbThumbnail.IsChecked = true;
				this.ui_lsvThumbnail.ScrollToViewByIndex(this.ui_lsvThumbnail.SelectedIndex);
				this.ui_brdFunctionArea_SizeChanged(null, null);
			}
		}

		private void UpdateSortList()
		{
		}

		/// <summary>
		/// The Loaded handler removes itself on its first run, so the setup in
		/// MusicManagerView_Loaded happens once even if the control is unloaded and loaded again.
		/// </summary>
		public MusicManagerView()
		{
			this.InitializeComponent();
			this.Loaded += this.MusicManagerView_Loaded;
			this.ui_grdMusicDefaultView.IsVisibleChanged += this.ui_grdMusicDefaultView_IsVisibleChanged;
		}

		private void ui_rdbThumbnail_Checked(object sender, RoutedEventArgs e)
		{
		}

		private void ui_rdbThumbnail_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		private void ui_rdbList_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		private void ui_rdbList_Checked(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Restores the view type, grouping radio, columns and sort members from settings, then
		/// binds the dependency properties to the view model and applies the saved view type. The
		/// sort members are filled before the bindings are set, because setting a binding can run
		/// change callbacks such as SortupdateBack and ChangeListType, which sort with these
		/// members.
		/// </summary>
		private void MusicManagerView_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.IsLoaded)
			{
				this.Loaded -= this.MusicManagerView_Loaded;
			}
			// Detail is never restored as the start view; it opens as Thumbnail instead.
			MusicListView musicListView = (MusicListView)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType;
			if (musicListView == MusicListView.Detail)
			{
				musicListView = MusicListView.Thumbnail;
			}
			// The saved thumbnail type is cast straight to MusicGroupType and only sets the
			// grouping radio button; the bound MusicGroupType value itself comes from the view
			// model.
			MusicGroupType musicColumnHeaderSizesCount = (MusicGroupType)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicThumbnailType;
			this.MusicGroupTypeChanged(musicColumnHeaderSizesCount);
			this.InitMusicListView();
			this.ui_lsvList.MouseDoubleClick += this.OnLsvOneMouseDoubleClick;

			Kies.Plugin.MusicManager.Converters.EqualizerIndexToNameConverter equalizerIndexToNameConverter = this.FindResource("EqualizerIndexToNameConverter") as Kies.Plugin.MusicManager.Converters.EqualizerIndexToNameConverter;
			if (equalizerIndexToNameConverter != null && IMetadataManager != null)
			{
				equalizerIndexToNameConverter.EqualizerNameList = this.IMetadataManager.EqualizerList;
			}
			// Fallback column order for multi-level sorting; the same list instance is given to
			// all four sort members.
			List<string> lstMusic = new List<string>
			{
				"Artist",
				"Album",
				"TrackNo",
				"Title"
			};
			// Saved sort members are read by position, in the order SaveMusicSortMember writes
			// them. A null entry falls back to Ascending and the matching default column, and any
			// direction text other than Ascending is read as Descending. The list must hold at
			// least eight entries, since each position from 0 to 7 is indexed.
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp != null)
			{
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[0] != null)
				{
					if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[0].ToString() == "Ascending")
					{
						this.ListSortType.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						this.ListSortType.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					this.ListSortType.SortDirection = ListSortDirection.Ascending;
				}
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[1] != null)
				{
					this.ListSortType.SortName = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[1].ToString();
				}
				else
				{
					this.ListSortType.SortName = "Title";
				}
				this.ListSortType.SortLevel = SortKind.Multiple;
				this.ListSortType.BaseSortList = lstMusic;
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[2] != null)
				{
					if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[2].ToString() == "Ascending")
					{
						this.AlbumSortType.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						this.AlbumSortType.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					this.AlbumSortType.SortDirection = ListSortDirection.Ascending;
				}
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[3] != null)
				{
					this.AlbumSortType.SortName = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[3].ToString();
				}
				else
				{
					this.AlbumSortType.SortName = "TrackNo";
				}
				this.AlbumSortType.SortLevel = SortKind.Multiple;
				this.AlbumSortType.BaseSortList = lstMusic;
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[4] != null)
				{
					if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[4].ToString() == "Ascending")
					{
						this.GenreSortype.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						this.GenreSortype.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					this.GenreSortype.SortDirection = ListSortDirection.Ascending;
				}
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[5] != null)
				{
					this.GenreSortype.SortName = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[5].ToString();
				}
				else
				{
					this.GenreSortype.SortName = "Album";
				}
				this.GenreSortype.SortLevel = SortKind.Multiple;
				this.GenreSortype.BaseSortList = lstMusic;
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[6] != null)
				{
					if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[6].ToString() == "Ascending")
					{
						this.ArtistSorttype.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						this.ArtistSorttype.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					this.ArtistSorttype.SortDirection = ListSortDirection.Ascending;
				}
				if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[7] != null)
				{
					this.ArtistSorttype.SortName = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicSortedItemListTemp[7].ToString();
				}
				else
				{
					this.ArtistSorttype.SortName = "Album";
				}
				this.ArtistSorttype.SortLevel = SortKind.Multiple;
				this.ArtistSorttype.BaseSortList = lstMusic;
			}
			else
			{
				// With nothing saved, the defaults are Title for the list, TrackNo for Album
				// grouping and Album for Genre and Artist grouping, all ascending.
				this.ListSortType.SortDirection = ListSortDirection.Ascending;
				this.ListSortType.SortName = "Title";
				this.ListSortType.SortLevel = SortKind.Multiple;
				this.ListSortType.BaseSortList = lstMusic;
				this.AlbumSortType.SortDirection = ListSortDirection.Ascending;
				this.AlbumSortType.SortName = "TrackNo";
				this.AlbumSortType.SortLevel = SortKind.Multiple;
				this.AlbumSortType.BaseSortList = lstMusic;
				this.GenreSortype.SortDirection = ListSortDirection.Ascending;
				this.GenreSortype.SortName = "Album";
				this.GenreSortype.SortLevel = SortKind.Multiple;
				this.GenreSortype.BaseSortList = lstMusic;
				this.ArtistSorttype.SortDirection = ListSortDirection.Ascending;
				this.ArtistSorttype.SortName = "Album";
				this.ArtistSorttype.SortLevel = SortKind.Multiple;
				this.ArtistSorttype.BaseSortList = lstMusic;
			}
			// None of these bindings has a source of its own, so each resolves against the
			// DataContext, which is expected to be a MusicManagerVM. TwoWay lets the view's resets
			// of the one-shot flags flow back to the view model.
			Binding sortTypeBinding = new Binding("SortType");
			sortTypeBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.SortTypeProperty, sortTypeBinding);
			Binding musicListViewBinding = new Binding("MusicListView");
			musicListViewBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.MusicListViewProperty, musicListViewBinding);
			Binding showDuplicatedBinding = new Binding("ShowDuplicated");
			showDuplicatedBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.ShowDuplicatedProperty, showDuplicatedBinding);
			Binding musicGroupTypeBinding = new Binding("MusicGroupType");
			musicGroupTypeBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.MusicGroupTypeProperty, musicGroupTypeBinding);
			Binding musicGroupSelectedIndexBinding = new Binding("MusicGroupSelectedIndex");
			musicGroupSelectedIndexBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.MusicGroupSelectedIndexProperty, musicGroupSelectedIndexBinding);
			Binding isNeedListViewRefreshBinding = new Binding("IsNeedListViewRefresh");
			isNeedListViewRefreshBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.IsNeedListViewRefreshProperty, isNeedListViewRefreshBinding);
			Binding sortupdateBinding = new Binding("Sortupdate");
			sortupdateBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.SortupdateProperty, sortupdateBinding);
			// MusicAddFinish is the only property bound to a source path with a different name,
			// AddFileFinished.
			Binding addFileFinishedBinding = new Binding("AddFileFinished");
			addFileFinishedBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.MusicAddFinishProperty, addFileFinishedBinding);
			Binding currentPlayRowBinding = new Binding("CurrentPlayRow");
			currentPlayRowBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.CurrentPlayRowProperty, currentPlayRowBinding);
			Binding isRefreshedBinding = new Binding("IsRefreshed");
			isRefreshedBinding.Mode = BindingMode.TwoWay;
			base.SetBinding(MusicManagerView.IsRefreshedProperty, isRefreshedBinding);
			// Applies the saved view type after the bindings are set. The MusicListView binding
			// may already have called ChangeListType with the view model's value; this call then
			// sets the radio buttons for the saved type.
			this.ChangeListType(musicListView);
			this.SavebrdTabAreaWidth = this.ui_brdTabArea.ActualWidth;
			this.SaveTabAreardbGridWidth = this.ui_brdTabArea.ActualWidth;
			this.EmptyArea = this.SavebrdTabAreaWidth - this.SaveTabAreardbGridWidth;
			// Turns on overlay virtualization for the list with the shared ItemsSourceUpdater
			// singleton, which DeleteView later disposes.
			ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(this.ui_lsvList, true);
			ListViewOverlayVirtualizerHelper.SetUpdater(this.ui_lsvList, MusicManagerView.ItemsSourceUpdater.Instance);
			// The shared GridView is looked up again and its column collection is watched, so the
			// overlay list's part view is rebuilt whenever columns are added, removed, moved or
			// cleared.
			MusicManagerView.view = (this.FindResource("ui_lsvGridView") as GridView);
			if (MusicManagerView.view != null)
			{
				MusicManagerView.view.Columns.CollectionChanged += new global::System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.Columns_CollectionChanged);
			}
			this.ui_OverLayListView.UpdatePartView();

			// The view model is told that the view is ready only after the columns, sort members
			// and bindings are in place.
			if (this.DataContext != null)
			{
				MusicManagerVM vm = this.DataContext as MusicManagerVM;
				if (vm != null)
				{
					vm.RefreshPlayerPlaylistProvider();
					vm.MusicManagerViewLoadedCommand.Execute(null);
				}
			}
		}



		private void Columns_CollectionChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.ui_OverLayListView.UpdatePartView();
		}

		/// <summary>
		/// Width the scale slider needs: the slider is shown only when the toolbar's free space
		/// exceeds this value, and its grid stays visible while it is at least 4 narrower than this
		/// value.
		/// </summary>
		private double Savescale_sliderWidth = 205d;

		/// <summary>
		/// While the default view panel is visible, the view mode buttons are disabled and both
		/// view radio buttons are unchecked. When the panel hides, the buttons are enabled again,
		/// and List is checked for a saved view type of 0 while Thumbnail is checked for any other
		/// value, Detail included.
		/// </summary>
		private void ui_grdMusicDefaultView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool childWindowVisible;
			if (e.NewValue is bool)
			{
				this.ui_rdbList.IsChecked = false;
				this.ui_rdbThumbnail.IsChecked = false;
				childWindowVisible = (bool)e.NewValue;
				if (childWindowVisible)
				{
					this.ui_bdViewmodeArea.IsEnabled = false;
				}
				else
				{
					this.ui_bdViewmodeArea.IsEnabled = true;
					if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType == 0)
					{
						this.ui_rdbList.IsChecked = true;
					}
					else
					{
						this.ui_rdbThumbnail.IsChecked = true;
					}
				}
			}
		}
		/// <summary>
		/// Lazily created static GridView shared by every MusicManagerView. InitMusicListView and
		/// the Loaded handler replace it with the ui_lsvGridView resource, and RemoveResource and
		/// DeleteView empty it and set it to null, so the next read builds a new, empty one.
		/// </summary>
		public static GridView view
		{
			get
			{
				if (MusicManagerView._view == null)
				{
					MusicManagerView._view = new GridView();
				}
				return MusicManagerView._view;
			}
			set
			{
				MusicManagerView._view = value;
			}
		}

		private static GridView _view;

		/// <summary>
		/// Pool of headed columns that are currently hidden from the grid. InitMusicListView,
		/// ui_InitializeColumn and RemoveListViewColumn put columns here, and AddListViewColumn
		/// takes them back out.
		/// </summary>
		private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();

		/// <summary>
		/// Turns the saved MusicColumnHeader entries, which are key names such as Res.MNU_Album,
		/// into the current localized header text and keeps their order. Entries that match no name
		/// are dropped, and Res.MNU_Lyrics is dropped unless the lyrics service is available. Every
		/// entry must be non-null, since ToString is called on each one.
		/// </summary>
		private ArrayList GetHeaders()
		{
			ArrayList arrayList = new ArrayList();
			foreach (object obj in Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader)
			{
				if (obj.ToString() == "Res.MNU_Title")
				{
					arrayList.Add(Res.MNU_Title);
				}
				else if (obj.ToString() == "Res.MNU_DiscInfoMusicArtist")
				{
					arrayList.Add(Res.MNU_DiscInfoMusicArtist);
				}
				else if (obj.ToString() == "Res.MNU_DiscComposer")
				{
					arrayList.Add(Res.MNU_DiscComposer);
				}
				else if (obj.ToString() == "Res.MNU_Album")
				{
					arrayList.Add(Res.MNU_Album);
				}
				else if (obj.ToString() == "Res.MNU_AlbumArtist")
				{
					arrayList.Add(Res.MNU_AlbumArtist);
				}
				else if (obj.ToString() == "Res.MNU_DiscInfoDiscNum")
				{
					arrayList.Add(Res.MNU_DiscInfoDiscNum);
				}
				else if (obj.ToString() == "Res.MNU_DiscInfoTrackNum")
				{
					arrayList.Add(Res.MNU_DiscInfoTrackNum);
				}
				else if (obj.ToString() == "Res.MNU_Year")
				{
					arrayList.Add(Res.MNU_Year);
				}
				else if (obj.ToString() == "Res.MNU_Preference")
				{
					arrayList.Add(Res.MNU_Preference);
				}
				else if (obj.ToString() == "Res.MNU_Score")
				{
					arrayList.Add(Res.MNU_Score);
				}
				else if (obj.ToString() == "Res.MNU_LastPlayDate")
				{
					arrayList.Add(Res.MNU_LastPlayDate);
				}
				else if (obj.ToString() == "Res.MNU_AddedDate")
				{
					arrayList.Add(Res.MNU_AddedDate);
				}
				else if (obj.ToString() == "Res.MNU_RevisionDate")
				{
					arrayList.Add(Res.MNU_RevisionDate);
				}
				else if (obj.ToString() == "Res.MNU_PlayingTime")
				{
					arrayList.Add(Res.MNU_PlayingTime);
				}
				else if (obj.ToString() == "Res.MNU_PlayCount")
				{
					arrayList.Add(Res.MNU_PlayCount);
				}
				else if (obj.ToString() == "Res.MNU_Genre")
				{
					arrayList.Add(Res.MNU_Genre);
				}
				else if (obj.ToString() == "Res.MNU_FileSize")
				{
					arrayList.Add(Res.MNU_FileSize);
				}
				else if (obj.ToString() == "Res.MNU_FileFormat")
				{
					arrayList.Add(Res.MNU_FileFormat);
				}
				else if (obj.ToString() == "Res.MNU_DiscInfoEequalizer")
				{
					arrayList.Add(Res.MNU_DiscInfoEequalizer);
				}
				else if (obj.ToString() == "Res.MNU_DiscOptBitrate")
				{
					arrayList.Add(Res.MNU_DiscOptBitrate);
				}
				else if (obj.ToString() == "Res.MNU_Routee")
				{
					arrayList.Add(Res.MNU_Routee);
				}
				else if (obj.ToString() == "Res.MNU_Lyrics")
				{
					if (this.IsLyricsServiceAvailable)
					{
						arrayList.Add(Res.MNU_Lyrics);
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Reverse of GetHeaders: maps localized header text back to the key name stored in
		/// settings, and returns an empty string for text that matches none. The comparison is
		/// exact and ordinal, and if two keys share the same text, the first one in the chain wins.
		/// </summary>
		public string GetResourceName(string strHeaderInfo)
		{
			if (strHeaderInfo == Res.MNU_Title)
			{
				return "Res.MNU_Title";
			}
			if (strHeaderInfo == Res.MNU_DiscInfoMusicArtist)
			{
				return "Res.MNU_DiscInfoMusicArtist";
			}
			if (strHeaderInfo == Res.MNU_DiscComposer)
			{
				return "Res.MNU_DiscComposer";
			}
			if (strHeaderInfo == Res.MNU_Album)
			{
				return "Res.MNU_Album";
			}
			if (strHeaderInfo == Res.MNU_AlbumArtist)
			{
				return "Res.MNU_AlbumArtist";
			}
			if (strHeaderInfo == Res.MNU_DiscInfoDiscNum)
			{
				return "Res.MNU_DiscInfoDiscNum";
			}
			if (strHeaderInfo == Res.MNU_DiscInfoTrackNum)
			{
				return "Res.MNU_DiscInfoTrackNum";
			}
			if (strHeaderInfo == Res.MNU_Year)
			{
				return "Res.MNU_Year";
			}
			if (strHeaderInfo == Res.MNU_Preference)
			{
				return "Res.MNU_Preference";
			}
			if (strHeaderInfo == Res.MNU_Score)
			{
				return "Res.MNU_Score";
			}
			if (strHeaderInfo == Res.MNU_LastPlayDate)
			{
				return "Res.MNU_LastPlayDate";
			}
			if (strHeaderInfo == Res.MNU_AddedDate)
			{
				return "Res.MNU_AddedDate";
			}
			if (strHeaderInfo == Res.MNU_RevisionDate)
			{
				return "Res.MNU_RevisionDate";
			}
			if (strHeaderInfo == Res.MNU_PlayingTime)
			{
				return "Res.MNU_PlayingTime";
			}
			if (strHeaderInfo == Res.MNU_PlayCount)
			{
				return "Res.MNU_PlayCount";
			}
			if (strHeaderInfo == Res.MNU_Genre)
			{
				return "Res.MNU_Genre";
			}
			if (strHeaderInfo == Res.MNU_FileSize)
			{
				return "Res.MNU_FileSize";
			}
			if (strHeaderInfo == Res.MNU_FileFormat)
			{
				return "Res.MNU_FileFormat";
			}
			if (strHeaderInfo == Res.MNU_DiscInfoEequalizer)
			{
				return "Res.MNU_DiscInfoEequalizer";
			}
			if (strHeaderInfo == Res.MNU_DiscOptBitrate)
			{
				return "Res.MNU_DiscOptBitrate";
			}
			if (strHeaderInfo == Res.MNU_Routee)
			{
				return "Res.MNU_Routee";
			}
			if (strHeaderInfo == Res.MNU_Lyrics)
			{
				return "Res.MNU_Lyrics";
			}
			return "";
		}

		/// <summary>
		/// Rebuilds the shared GridView from settings. The saved key names decide which headed
		/// columns are shown and in what order, and headed columns not listed go to columnList.
		/// Saved widths are then applied, or, when none exist, the XAML widths are recorded. When
		/// no header list is saved, the default set is stored first.
		/// </summary>
		private void InitMusicListView()
		{
			MusicManagerView.view = (this.FindResource("ui_lsvGridView") as GridView);
			// A missing or empty saved list is replaced by the default set: Res.MNU_Title,
			// Res.MNU_PlayingTime, Res.MNU_Lyrics when lyrics are available,
			// Res.MNU_DiscInfoMusicArtist, Res.MNU_Album, Res.MNU_Genre and Res.MNU_Preference.
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader == null || Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Count <= 0)
			{
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader = new ArrayList();
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Title");
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_PlayingTime");
				if (IsLyricsServiceAvailable)
				{
					Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Lyrics");
				}
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_DiscInfoMusicArtist");
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Album");
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Genre");
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Preference");
			}
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize == null)
			{
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize = new ArrayList();
			}
			ArrayList headers = this.GetHeaders();
			// The key is the target position in the grid and the value is the column. Columns
			// without a Header, such as Title (its text comes from a HeaderTemplate), keep their
			// current index. Every headed column after them is shifted by the count of headerless
			// columns seen so far (headerlessCount).
			Dictionary<int, object> columnsByPosition = new Dictionary<int, object>();
			int headerlessCount = 0;
			foreach (SortableGridViewColumn sortableGridViewColumn in MusicManagerView.view.Columns)
			{
				bool isListed = false;
				if (sortableGridViewColumn.Header == null)
				{
					int columnIndex = MusicManagerView.view.Columns.IndexOf(sortableGridViewColumn);
					columnsByPosition.Add(columnIndex, sortableGridViewColumn);
					headerlessCount++;
				}
				else
				{
					string text = sortableGridViewColumn.Header.ToString();
					foreach (object obj in headers)
					{
						string headerName = (string)obj;
						if (text.Equals(headerName))
						{
							// For example, Title (headerless) sits at index 0, so headerlessCount becomes 1. A
							// column found at headers index 2 then gets key 3.
							int headerIndex = headers.IndexOf(text);
							columnsByPosition.Add(headerIndex + headerlessCount, sortableGridViewColumn);
							isListed = true;
							break;
						}
					}
					if (!isListed)
					{
						this.columnList.Add(sortableGridViewColumn);
					}
				}
			}
			foreach (SortableGridViewColumn column in this.columnList)
			{
				MusicManagerView.view.Columns.Remove(column);
			}
			// The grid is cleared and refilled by asking for each position from 0 up to the number
			// of collected entries, so columns come back in ascending key order.
			int count = columnsByPosition.Count;
			MusicManagerView.view.Columns.Clear();
			for (int i = 0; i < count; i++)
			{
				if (columnsByPosition.ContainsKey(i))
				{
					MusicManagerView.view.Columns.Add(columnsByPosition[i] as SortableGridViewColumn);
				}
			}
			// With no saved widths, the current width of each headed column is recorded in grid
			// order. Headerless columns get no entry, which is why the read-back below skips them.
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Count == 0)
			{

				foreach (object gridColumn in MusicManagerView.view.Columns)
				{
					if ((gridColumn as SortableGridViewColumn).Header != null)
					{
						Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Add((gridColumn as SortableGridViewColumn).Width);
					}
				}
			}
			else
			{
				// skippedCount counts the headerless columns met so far. Subtracting it turns a grid index
				// into an index in the widths list. For example, with Title headerless at 0, the
				// grid column at index 1 reads MusicColumnHeaderSize[0]. Columns with no saved
				// width keep their XAML width.
				int skippedCount = 0;
				foreach (SortableGridViewColumn sortableGridViewColumn2 in MusicManagerView.view.Columns)
				{
					if (sortableGridViewColumn2.Header == null)
					{
						skippedCount++;
					}
					else
					{
						int gridIndex = MusicManagerView.view.Columns.IndexOf(sortableGridViewColumn2);
						if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Count <= gridIndex - skippedCount)
						{
							skippedCount++;
						}
						else if (gridIndex - skippedCount < 0)
						{
							skippedCount++;
						}
						else
						{
							sortableGridViewColumn2.Width = (double)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize[gridIndex - skippedCount];
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows a hidden column again when its header is checked in the header context menu; a
		/// header that is already shown or not in the pool is ignored. The column takes its last
		/// actual width, or 100 when that width is zero or NaN. It is placed relative to the header
		/// that was right-clicked, as recorded in currentHederindex, and its key name goes into the
		/// saved header list at the matching place.
		/// </summary>
		private void AddListViewColumn(string headerName)
		{
			GridView gridView = this.ui_lsvList.View as GridView;
			if (gridView == null)
			{
				return;
			}
			bool isShown = false;
			foreach (SortableGridViewColumn sortableGridViewColumn in gridView.Columns)
			{
				if (sortableGridViewColumn.Header != null && headerName.Equals(sortableGridViewColumn.Header.ToString()))
				{
					isShown = true;
					break;
				}
			}
			if (isShown)
			{
				return;
			}
			SortableGridViewColumn hiddenColumn = null;
			foreach (SortableGridViewColumn listedColumn in this.columnList)
			{
				// Every column in columnList has a non-null Header, because only headed columns
				// are ever added to the pool.
				if (headerName.Equals(listedColumn.Header.ToString()))
				{
					hiddenColumn = listedColumn;
					break;
				}
			}
			if (hiddenColumn != null)
			{
				if (!double.IsNaN(hiddenColumn.ActualWidth) && hiddenColumn.ActualWidth > 0.0)
				{
					hiddenColumn.Width = hiddenColumn.ActualWidth;
				}
				else
				{
					hiddenColumn.Width = 100.0;
				}
				// Position 0 appends the column. Position 1 inserts it at grid index 2 and saved
				// index 1, and a larger position inserts it at that grid index and one less in the
				// saved list. For example, a right-click on the column at grid index 4 puts the
				// new column at index 4 and its key at saved index 3.
				if (this.currentHederindex == 0)
				{
					gridView.Columns.Add(hiddenColumn);
					Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add(this.GetResourceName(hiddenColumn.HeaderInfo));
				}
				else
				{
					// When either Insert throws, for example for an index past the end of its
					// list, the catch appends the column and its key instead.
					try
					{
						if (this.currentHederindex < 2)
						{
							gridView.Columns.Insert(2, hiddenColumn);
							Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Insert(1, this.GetResourceName(hiddenColumn.HeaderInfo));
						}
						else
						{
							gridView.Columns.Insert(this.currentHederindex, hiddenColumn);
							Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Insert(this.currentHederindex - 1, this.GetResourceName(hiddenColumn.HeaderInfo));
						}
					}
					catch
					{
						gridView.Columns.Add(hiddenColumn);
						Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add(this.GetResourceName(hiddenColumn.HeaderInfo));
					}
				}
				this.columnList.Remove(hiddenColumn);
			}
		}

		/// <summary>
		/// Hides a shown column: it is removed from the grid and kept in columnList so it can be
		/// shown again, and its key name is removed from the saved header list. Nothing happens
		/// when no shown column has the given header text. The settings are not persisted here.
		/// </summary>
		private void RemoveListViewColumn(string headerName)
		{
			GridView gridView = this.ui_lsvList.View as GridView;
			SortableGridViewColumn shownColumn = null;
			foreach (SortableGridViewColumn gridColumn in gridView.Columns)
			{
				if (gridColumn.Header != null && headerName.Equals(gridColumn.Header.ToString()))
				{
					shownColumn = gridColumn;
					break;
				}
			}
			if (shownColumn != null)
			{
				gridView.Columns.Remove(shownColumn);
				if (!this.columnList.Contains(shownColumn))
				{
					this.columnList.Add(shownColumn);
					Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Remove(this.GetResourceName(shownColumn.HeaderInfo));
				}
			}
		}

		private void OnLsvOneMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// The thumbnail list hands its selection changes and double clicks to the view model as
		/// they come; both lists hand it the mouse-down that may start a drag.
		/// </summary>
		private void ui_lsvThumbnail_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			MusicManagerVM vm = this.DataContext as MusicManagerVM;
			if (vm != null)
			{
				vm.ThumbnailViewItemSelectionChangedCommand.Execute(e);
			}
		}

		private void ui_lsvThumbnail_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			MusicManagerVM vm = this.DataContext as MusicManagerVM;
			if (vm != null)
			{
				vm.ThumbnailViewDoubleClickCommand.Execute(e);
			}
		}

		private void OnListPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			MusicManagerVM vm = this.DataContext as MusicManagerVM;
			if (vm != null)
			{
				vm.PreviewMouseLeftButtonDownCommand.Execute(e);
			}
		}

		/// <summary>
		/// Menu items carry the same localized text as the column headers, so the item's header
		/// text is the key used to find the column.
		/// </summary>
		private void ListViewHeader_ContextMenu_Checked(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem == null)
			{
				return;
			}
			string headerName = menuItem.Header.ToString();
			if (string.IsNullOrEmpty(headerName))
			{
				return;
			}
			this.AddListViewColumn(headerName);
		}

		private void ListViewHeader_ContextMenu_Unchecked(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem == null)
			{
				return;
			}
			GridView gridView = this.ui_lsvList.View as GridView;
			if (gridView == null)
			{
				return;
			}
			// At least two columns always stay visible: with two or fewer in the grid, the uncheck
			// is undone by checking the item again. Re-checking the item raises
			// ListViewHeader_ContextMenu_Checked, which finds the column still shown and returns
			// without changes.
			if (gridView.Columns.Count <= 2)
			{
				menuItem.IsChecked = true;
				return;
			}
			string headerName = menuItem.Header.ToString();
			if (string.IsNullOrEmpty(headerName))
			{
				return;
			}
			this.RemoveListViewColumn(headerName);
		}

		/// <summary>
		/// The header check box selects or clears every row; a null IsChecked counts as unchecked.
		/// </summary>
		private void ListViewHeader_AllCheck_Click(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			if (checkBox != null)
			{
				if (checkBox.IsChecked == true)
				{
					this.ui_lsvList.SelectAll();
				}
				else
				{
					this.ui_lsvList.UnselectAll();
				}
			}
		}

		/// <summary>
		/// Records in currentHederindex the grid position of the column whose header was
		/// right-clicked, for AddListViewColumn, then ticks each menu item whose text matches a
		/// shown column's header. Counting stops at the matching column, and columns without a
		/// Header count as one step each. For example, with a headerless Title column, then Time,
		/// then Artist, a right-click on Artist gives 2. A clicked column without a Header is never
		/// matched, so the result is the full column count, and a header with no Column gives 0.
		/// </summary>
		private void ListViewHeader_ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			GridView gridView = this.ui_lsvList.View as GridView;
			ContextMenu contextMenu = sender as ContextMenu;
			GridViewColumnHeader gridViewColumnHeader = contextMenu.PlacementTarget as GridViewColumnHeader;
			this.currentHederindex = 0;
			foreach (SortableGridViewColumn sortableGridViewColumn in gridView.Columns)
			{
				if (gridViewColumnHeader.Column == null)
				{
					this.currentHederindex = 0;
					break;
				}
				if (sortableGridViewColumn.Header == null || gridViewColumnHeader.Column.Header == null)
				{
					this.currentHederindex++;
				}
				else
				{
					if (gridViewColumnHeader.Column.Header.ToString() == sortableGridViewColumn.Header.ToString())
					{
						break;
					}
					this.currentHederindex++;
				}
			}
			if (gridView == null || contextMenu == null)
			{
				return;
			}
			bool isEnabled = false;
			for (int i = 0; i < contextMenu.Items.Count; i++)
			{
				MenuItem menuItem = contextMenu.Items[i] as MenuItem;
				if (menuItem != null)
				{
					isEnabled = false;
					foreach (SortableGridViewColumn sortableGridViewColumn2 in gridView.Columns)
					{
						if (sortableGridViewColumn2.Header != null && !string.IsNullOrEmpty(sortableGridViewColumn2.Header.ToString()) && menuItem.Header.ToString().Equals(sortableGridViewColumn2.Header.ToString()))
						{
							isEnabled = true;
							break;
						}
					}
					menuItem.IsChecked = isEnabled;
				}
			}
		}

		/// <summary>
		/// Restores the default widths. The headerless column whose header template's second
		/// DockPanel child reads the Title text is fixed at its current actual width; LoadContent
		/// builds a fresh copy of that template, so the check leaves the displayed header
		/// untouched. Each headed column gets a fixed width chosen by its text, for example 283 for
		/// Title and 72 for playing time, and headers with other text keep their width.
		/// </summary>
		private void ui_autorow(object sender, RoutedEventArgs e)
		{
			GridView gridView = this.ui_lsvList.View as GridView;
			foreach (GridViewColumn gridViewColumn in gridView.Columns)
			{
				if (gridViewColumn.Header == null)
				{
					DataTemplate headerTemplate = gridViewColumn.HeaderTemplate;
					if (headerTemplate != null)
					{
						DockPanel dockPanel = headerTemplate.LoadContent() as DockPanel;
						if (dockPanel != null && dockPanel.Children.Count > 1)
						{
							TextBlock textBlock = dockPanel.Children[1] as TextBlock;
							if (textBlock != null && textBlock.Text.Equals(Res.MNU_Title))
							{
								gridViewColumn.Width = gridViewColumn.ActualWidth;
							}
						}
					}
				}
				else if (!string.IsNullOrEmpty(gridViewColumn.Header.ToString()))
				{
					if (gridViewColumn.Header.ToString() == Res.MNU_Title)
					{
						gridViewColumn.Width = 283.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscInfoMusicArtist)
					{
						gridViewColumn.Width = 175.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscComposer)
					{
						gridViewColumn.Width = 175.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Album)
					{
						gridViewColumn.Width = 175.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_AlbumArtist)
					{
						gridViewColumn.Width = 120.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscInfoDiscNum)
					{
						gridViewColumn.Width = 70.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscInfoTrackNum)
					{
						gridViewColumn.Width = 70.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Year)
					{
						gridViewColumn.Width = 90.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Preference)
					{
						gridViewColumn.Width = 90.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Score)
					{
						gridViewColumn.Width = 141.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_LastPlayDate)
					{
						gridViewColumn.Width = 100.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_AddedDate)
					{
						gridViewColumn.Width = 100.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_RevisionDate)
					{
						gridViewColumn.Width = 100.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_PlayingTime)
					{
						gridViewColumn.Width = 72.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_PlayCount)
					{
						gridViewColumn.Width = 100.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Genre)
					{
						gridViewColumn.Width = 87.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_FileSize)
					{
						gridViewColumn.Width = 70.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_FileFormat)
					{
						gridViewColumn.Width = 80.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscInfoEequalizer)
					{
						gridViewColumn.Width = 150.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_DiscOptBitrate)
					{
						gridViewColumn.Width = 100.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Routee)
					{
						gridViewColumn.Width = 170.0;
					}
					else if (gridViewColumn.Header.ToString() == Res.MNU_Lyrics)
					{
						gridViewColumn.Width = 63.0;
					}
				}
			}
		}

		/// <summary>
		/// Resets the columns to the default layout. It applies the default widths and the default
		/// header set, returns hidden columns that belong to that set, rebuilds the grid order from
		/// the headers' positions and records the widths again. The saved widths are cleared at the
		/// start, so the recording at the end always runs.
		/// </summary>
		private void ui_InitializeColumn(object sender, RoutedEventArgs e)
		{
			this.ui_autorow(new object(), new RoutedEventArgs());
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Clear();
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Clear();
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader = new ArrayList();
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Title");
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_PlayingTime");
			if (IsLyricsServiceAvailable)
			{
				Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Lyrics");
			}
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_DiscInfoMusicArtist");
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Album");
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Genre");
			Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeader.Add("Res.MNU_Preference");
			ArrayList headers = this.GetHeaders();
			Dictionary<int, object> columnsByPosition = new Dictionary<int, object>();
			int headerlessCount = 0;
			foreach (SortableGridViewColumn sortableGridViewColumn in MusicManagerView.view.Columns)
			{
				bool isListed = false;
				if (sortableGridViewColumn.Header != null)
				{
					string text = sortableGridViewColumn.Header.ToString();
					foreach (object obj in headers)
					{
						string headerName = (string)obj;
						if (text.Equals(headerName))
						{
							isListed = true;
							break;
						}
					}
					if (!isListed)
					{
						this.columnList.Add(sortableGridViewColumn);
					}
				}
			}
			// Columns in the hidden pool, whether collected in this call or earlier, are taken out
			// of the grid, and any whose header belongs to the default set is appended again.
			foreach (SortableGridViewColumn sortableGridViewColumn2 in this.columnList)
			{
				MusicManagerView.view.Columns.Remove(sortableGridViewColumn2);
				string columnHeader = sortableGridViewColumn2.Header.ToString();
				foreach (string listedHeader in headers)
				{
					if (columnHeader.Equals(listedHeader))
					{
						MusicManagerView.view.Columns.Add(sortableGridViewColumn2);
					}
				}
			}
			IEnumerator columnEnumerator = MusicManagerView.view.Columns.GetEnumerator();
			int columnIndex;
			int headerIndex;
			while (columnEnumerator.MoveNext())
			{
				SortableGridViewColumn sortableGridViewColumn3 = (SortableGridViewColumn)columnEnumerator.Current;
				if (sortableGridViewColumn3.Header == null)
				{
					columnIndex = MusicManagerView.view.Columns.IndexOf(sortableGridViewColumn3);
					columnsByPosition.Add(columnIndex, sortableGridViewColumn3);
					headerlessCount++;
				}
				else
				{
					// Here the position comes from HeaderInfo rather than Header, and it is
					// shifted by the number of headerless columns seen so far, as in
					// InitMusicListView.
					headerIndex = headers.IndexOf(sortableGridViewColumn3.HeaderInfo);
					columnsByPosition.Add(headerIndex + headerlessCount, sortableGridViewColumn3);
				}
			}
			int count = MusicManagerView.view.Columns.Count;
			MusicManagerView.view.Columns.Clear();
			for (int i = 0; i < count; i++)
			{
				if (columnsByPosition.ContainsKey(i))
				{
					MusicManagerView.view.Columns.Add(columnsByPosition[i] as SortableGridViewColumn);
				}
			}
			if (Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Count == 0)
			{
				IEnumerator widthEnumerator = MusicManagerView.view.Columns.GetEnumerator();
				while (widthEnumerator.MoveNext())
				{
					object gridColumn = widthEnumerator.Current;
					if ((gridColumn as SortableGridViewColumn).Header != null)
					{
						Kies.Plugin.MusicManager.Properties.Settings.Default.MusicColumnHeaderSize.Add((gridColumn as SortableGridViewColumn).Width);
					}
				}
			}
		}

		/// <summary>
		/// A ContextMenu kept as a resource sits outside the visual tree and does not inherit the
		/// DataContext, so each new data context is copied onto it here.
		/// </summary>
		private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ContextMenu contextMenu = this.FindResource("ctm_MusicManager") as ContextMenu;
			if (contextMenu != null)
			{
				contextMenu.DataContext = e.NewValue;
			}
		}

		private void OnToggleButtonClick(object sender, RoutedEventArgs e)
		{
		}

		private void ShowDetailedView(bool isNotCurrentlyShowingRichInfo)
		{
		}

		private void InitializeBackgroundWorker()
		{
			this.bgwAnimation.DoWork += this.OnBgwShowRichInfoDoWork;
			this.bgwAnimation.RunWorkerCompleted += this.OnBgwShowRichInfoRunWorkerCompleted;
		}

		private void OnBgwShowRichInfoDoWork(object sender, DoWorkEventArgs e)
		{
		}

		private void OnBgwShowRichInfoRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		}

		private void gla_Completed(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Above a scale of 135 the play button image is shown; otherwise it is collapsed. A value
		/// within 8 percent of the midpoint on either side snaps to the midpoint. With Minimum 0
		/// and Maximum 200, the midpoint is 100 and the band is 8, so any value strictly between 92
		/// and 108 becomes 100. Setting that value raises this handler again, and the value 100 is
		/// set to itself, which raises no further change.
		/// </summary>
		private void ui_scale_slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (e.NewValue > 135.00)
			{
				this.PlayButtonImageVisibility = Visibility.Visible;
			}
			else
			{
				this.PlayButtonImageVisibility = Visibility.Collapsed;
			}
			double midpoint = 0.0;
			double snapBand = 0.0;
			Slider slider = e.Source as Slider;
			if (slider != null)
			{
				midpoint = (slider.Minimum + slider.Maximum) / 2.0;
				snapBand = midpoint * 0.08;
				if (e.NewValue < midpoint + snapBand && e.NewValue > midpoint - snapBand)
				{
					slider.Value = midpoint;
				}
			}
		}

		/// <summary>
		/// Handles the genre and equalizer toggle buttons in list cells. The list's context-menu
		/// flags follow the button's checked state, and previousToggleBtn tracks the last button
		/// whose menu had items, so only one such button stays checked. A click on that same button
		/// while it is unchecked checks it again, and a click on another button unchecks the
		/// previous one and remembers the new one. The very first click only records the button.
		/// </summary>
		private void OnGenreAndEqualizerToggleButtonClick(object sender, RoutedEventArgs e)
		{
			ToggleButton toggleButton = sender as ToggleButton;
			if (toggleButton != null)
			{
				if (toggleButton.IsChecked==true)
				{
					this.ui_lsvList.IsShowingOtherContextMenu = true;
					this.ui_lsvList.IsShowingContextMenu = true;
				}
				else
				{
					this.ui_lsvList.IsShowingOtherContextMenu = false;
					this.ui_lsvList.IsShowingContextMenu = false;
				}
				if (this.previousToggleBtn != null && this.previousToggleBtn.ContextMenu != null && this.previousToggleBtn.ContextMenu.Items != null && this.previousToggleBtn.ContextMenu.Items.Count > 0)
				{
					if (this.previousToggleBtn == toggleButton)
					{
						if (this.previousToggleBtn.IsChecked != true)
						{
							toggleButton.IsChecked = true;
						}
					}
					else
					{
						if (this.previousToggleBtn.IsChecked==true)
						{
							this.previousToggleBtn.IsChecked = false;
						}
						this.previousToggleBtn = toggleButton;
					}
				}
				if (this.previousToggleBtn == null)
				{
					this.previousToggleBtn = toggleButton;
				}
				// The cell's Tag holds the view model's genre or equalizer command, which fills
				// and opens the button's menu.
				ICommand command = toggleButton.Tag as ICommand;
				if (command != null)
				{
					command.Execute(e);
				}
			}
		}

		/// <summary>
		/// A right-button release on a toggle button closes the button's own menu and opens the
		/// enclosing MultiDragListView's context menu instead, provided that menu has items.
		/// </summary>
		private void OnGenreAndEqualizerToggleButtonPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			ToggleButton toggleButton = sender as ToggleButton;
			if (toggleButton != null && toggleButton.ContextMenu != null)
			{
				toggleButton.ContextMenu.IsOpen = false;
			}
			MultiDragListView multiDragListView = VisualTreeSearch.FindByParentType(toggleButton, typeof(MultiDragListView)) as MultiDragListView;
			if (multiDragListView != null && multiDragListView.ContextMenu != null && multiDragListView.ContextMenu.Items != null && multiDragListView.ContextMenu.Items.Count > 0)
			{
				multiDragListView.ContextMenu.IsOpen = true;
			}
		}

		private void OnGridSplitterDragCompleted(object sender, DragCompletedEventArgs e)
		{
		}

		/// <summary>
		/// Stores the sort the user just chose in the slot for the current view, matching the
		/// choice SortupdateBack makes. List view updates ListSortType, grouped views update the
		/// matching group member, and any other grouping updates ListSortType. An empty SortName is
		/// ignored, and nothing is persisted until SaveMusicSortMember runs.
		/// </summary>
		private void ui_lsvList_SortChangedEvent(object sender, SortableListView.SortMember e)
		{
			if (e.SortName.Length <= 0)
			{
				return;
			}
			if (MusicListView == MusicListView.List)
			{
				this.ListSortType = e;
				return;
			}
			if (MusicGroupType == MusicGroupType.Album)
			{
				this.AlbumSortType = e;
				return;
			}
			if (MusicGroupType == MusicGroupType.Genre)
			{
				this.GenreSortype = e;
				return;
			}
			if (MusicGroupType == MusicGroupType.Artist)
			{
				this.ArtistSorttype = e;
				return;
			}
			this.ListSortType = e;
		}

		/// <summary>
		/// Free toolbar space is the function area's width minus the widths of the add, delete,
		/// send, search and view-mode controls. The scale slider is shown only in Thumbnail view
		/// and only when that space exceeds 205. For example, 900 minus 650 leaves 250 and the
		/// slider shows, while 850 minus 650 leaves 200 and it stays collapsed.
		/// </summary>
		private void ui_brdFunctionArea_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.SavebrdTabAreaWidth = this.ui_brdFunctionArea.ActualWidth;
			this.SaveTabAreardbGridWidth = this.ui_btnAddContent.ActualWidth + this.ui_btnDeleteMusic.ActualWidth + this.ui_btnSendToDevice.ActualWidth + this.ui_tbSearch.ActualWidth + this.ui_bdViewmodeArea.ActualWidth;
			this.EmptyArea = this.SavebrdTabAreaWidth - this.SaveTabAreardbGridWidth;
			this.ui_scale_sliderGrid.Visibility = Visibility.Collapsed;
			if (this.EmptyArea > this.Savescale_sliderWidth && MusicListView == MusicListView.Thumbnail)
			{
				this.ui_scale_sliderGrid.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Keeps the slider hidden whenever its grid is squeezed below 201, which is the needed
		/// width of 205 minus 4.
		/// </summary>
		private void ui_scale_sliderGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.ui_scale_sliderGrid.ActualWidth >= this.Savescale_sliderWidth - 4.0)
			{
				this.ui_scale_sliderGrid.Visibility = Visibility.Visible;
				return;
			}
			this.ui_scale_sliderGrid.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// When the list becomes enabled while it is visible, it takes keyboard focus.
		/// </summary>
		private void ui_List_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is bool && ((bool)e.NewValue))
			{
				ListView listView = sender as ListView;
				if (listView != null)
				{
					if (listView.IsVisible && listView.IsEnabled)
					{
						listView.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Last genre or equalizer toggle button that was clicked, kept so that it can be unchecked
		/// when a different one is clicked.
		/// </summary>
		private ToggleButton previousToggleBtn;

		/// <summary>
		/// Holds the list background while a child move animation runs; the list has no background
		/// in between.
		/// </summary>
		private Brush lastListViewBackgournd;

		/// <summary>
		/// Tears down the control: it drops the saved toggle button and animation, disposes the
		/// background worker, clears all bindings, disposes the view model and removes it as the
		/// data context. It then empties the static GridView, which every instance shares, so the
		/// teardown affects all instances.
		/// </summary>
		public void RemoveResource()
		{
			this.previousToggleBtn = null;
			if (this.gla != null)
			{
				this.gla.Completed -= this.gla_Completed;
				this.gla = null;
			}
			if (this.bgwAnimation != null)
			{
				this.bgwAnimation.Dispose();
				this.bgwAnimation = null;
			}
			BindingOperations.ClearAllBindings(this);
			if (this.DataContext != null)
			{
				MusicManagerVM musicManagerVM = this.DataContext as MusicManagerVM;
				if (musicManagerVM != null)
				{
					musicManagerVM.Dispose();
				}
				musicManagerVM = null;
			}
			this.DataContext = null;
			if (MusicManagerView._view != null)
			{
				MusicManagerView._view.Columns.Clear();
				if (MusicManagerView._view.ColumnHeaderContextMenu != null)
				{
					MusicManagerView._view.ColumnHeaderContextMenu.Items.Clear();
					MusicManagerView._view.ColumnHeaderContextMenu = null;
				}
				MusicManagerView._view.ClearValue(Control.BackgroundProperty);
				MusicManagerView._view.ClearValue(FrameworkElement.StyleProperty);
				MusicManagerView._view = null;
			}
			this.ui_grdMusicDefaultView.IsVisibleChanged -= this.ui_grdMusicDefaultView_IsVisibleChanged;
			this.ui_lsvList.MouseDoubleClick -= this.OnLsvOneMouseDoubleClick;
			this.ClearValue(FrameworkElement.StyleProperty);
			this.ClearValue(FrameworkElement.StyleProperty);
		}

		/// <summary>
		/// Clears the static current drag item, disposes the shared ItemsSourceUpdater so the next
		/// Instance read creates a fresh one, and empties and drops the shared GridView.
		/// </summary>
		internal void DeleteView()
		{
			MultiDragListViewItem.CurrentItem = null;
			MusicManagerView.ItemsSourceUpdater.Instance.Dispose();
			if (MusicManagerView._view != null && MusicManagerView._view.Columns != null)
			{
				MusicManagerView._view.Columns.Clear();
			}
			MusicManagerView._view = null;
		}

		/// <summary>
		/// The list background is removed while panel children animate and put back when the
		/// animation completes. The two handlers must run in pairs, since the completed handler
		/// restores whatever was saved and then clears the saved value.
		/// </summary>
		private void AnimatedPanel_ChildMoveAnimationStarted(object sender, EventArgs e)
		{
			this.lastListViewBackgournd = this.ui_lsvList.Background;
			this.ui_lsvList.Background = null;
		}

		private void AnimatedPanel_ChildMoveAnimationCompleted(object sender, EventArgs e)
		{
			this.ui_lsvList.Background = this.lastListViewBackgournd;
			this.lastListViewBackgournd = null;
		}

		/// <summary>
		/// Grid position of the right-clicked header, set by ListViewHeader_ContextMenu_Opened and
		/// read by AddListViewColumn.
		/// </summary>
		private int currentHederindex;

		private ColumnDefinitionAnimation gla;

		private bool isNotShowingRichInfo;

		private GridLength savedLength;

		private BackgroundWorker bgwAnimation;

		/// <summary>
		/// Process-wide singleton given to the list as its overlay virtualizer updater. The
		/// constructor is private, so Instance is the only way to obtain it. Dispose clears the
		/// static reference, and the next Instance read builds a new object.
		/// </summary>
		public class ItemsSourceUpdater : ISupportListViewOverlayVirtualizer, IDisposable
		{
			private ItemsSourceUpdater()
			{
			}

			public static MusicManagerView.ItemsSourceUpdater Instance
			{
				get
				{
					if (MusicManagerView.ItemsSourceUpdater.instance == null)
					{
						MusicManagerView.ItemsSourceUpdater.instance = new MusicManagerView.ItemsSourceUpdater();
					}
					return  MusicManagerView.ItemsSourceUpdater.instance;
				}
			}

			public void Update(object Target, object Source)
			{
			}

			public object Create()
			{
				return null;
			}

			public void Dispose()
			{
				MusicManagerView.ItemsSourceUpdater.instance = null;
			}

			private static MusicManagerView.ItemsSourceUpdater instance;
		}
	}
}
