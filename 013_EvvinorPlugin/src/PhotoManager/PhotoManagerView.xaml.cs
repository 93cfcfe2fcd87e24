/*
 * Code-behind for a WPF photo browser control that shows the same items either as a column list or
 * as grouped thumbnails, switching styles, grouping and sorting on a CollectionViewSource
 * resource. Several bool dependency properties are bound two-way to view-model properties and act
 * as one-shot triggers: the view model sets one to true, its callback refreshes, sorts or focuses
 * the list, then sets it back to false, which flows back to the view model. Column choice, order
 * and widths persist in application settings as resource-key strings and widths, and hidden
 * columns are parked in a list so they can be inserted again. Checkboxes in thumbnail group
 * headers are tracked as they load and kept in step with the list's selection. The constructor
 * builds the columns and restores the sort before the bindings, OnInitialized applies the saved
 * view type, each Loaded re-attaches the list's handlers, and DeleteView tears the shared pieces
 * down.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Kies.UI.Util;
using Kies.Interface.Util;
using Kies.UI.Controls;
using System.Windows.Threading;
using Kies.Plugin.Properties;
using Kies.Locale.Resources;

namespace Kies.Plugin.PhotoManager
{
	public partial class PhotoManagerView : UserControl
	{
		#region ShowDuplicatedAttachedProperty

		/// <summary>
		/// Bound two-way to the view model's ShowDuplicated in the constructor; ChangeListType
		/// reads it and leaves the list-view radio button unchecked while it is true.
		/// </summary>
		public static readonly DependencyProperty ShowDuplicatedProperty = DependencyProperty.Register("ShowDuplicated", typeof(bool), typeof(PhotoManagerView), new PropertyMetadata(false, ShowDuplicatedChanged));

		private static void ShowDuplicatedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{

		}

		public bool ShowDuplicated
		{
			get { return (bool)GetValue(ShowDuplicatedProperty); }
			set { SetValue(ShowDuplicatedProperty, value); }
		}
		#endregion

		//강제 refresh용 포인터 1
		#region GroupingTypeProperty
		/// <summary>
		/// 현재 적용된 Group 형태를 알려주는 변수
		/// </summary>
		public static readonly DependencyProperty GroupingTypeProperty = DependencyProperty.Register("GroupingType", typeof(PhotoGroupingKind), typeof(PhotoManagerView), new PropertyMetadata(PhotoGroupingKind.None, OnGroupingTypeChanged));

		/// <summary>
		/// Any change of grouping kind rebuilds the group and sort descriptions;
		/// ChangeGroupDescription itself does nothing while the saved view type is the list view.
		/// </summary>
		private static void OnGroupingTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null)
			{
				view.ChangeGroupDescription();
			}

		}

		public PhotoGroupingKind GroupingType
		{
			get { return (PhotoGroupingKind)GetValue(GroupingTypeProperty); }
			set { SetValue(GroupingTypeProperty, value); }
		}
		#endregion

		//강제 refresh용 포인터 2
		#region SortTypeProperty
		public static readonly DependencyProperty SortTypeProperty = DependencyProperty.Register("SortType", typeof(ListSortDirection), typeof(PhotoManagerView), new PropertyMetadata(ListSortDirection.Ascending, OnSortTypeChanged));

		/// <summary>
		/// A new sort direction also goes through ChangeGroupDescription, where it becomes the
		/// direction of the single SortDescription added with the grouping.
		/// </summary>
		private static void OnSortTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null)
			{
				view.ChangeGroupDescription();
			}

		}

		public ListSortDirection SortType
		{
			get { return (ListSortDirection)GetValue(SortTypeProperty); }
			set { SetValue(SortTypeProperty, value); }
		}
		#endregion

		#region IsRefreshedProperty
		/// <summary>
		/// GridView를 강제 refresh할 필요가 있을 때 사용하는 Property
		/// </summary>
		public static readonly DependencyProperty IsRefreshedProperty = DependencyProperty.Register("IsRefreshed", typeof(bool), typeof(PhotoManagerView), new PropertyMetadata(false, OnRefreshed));
		/// <summary>
		/// Acts only on a change to true: the items are re-read, the group tile panel's drag
		/// adorner is rebuilt, and the flag is set back to false. That reset runs this callback
		/// again with false, which does nothing, and through the two-way binding it clears the view
		/// model's flag, so the next true is a real change; a property callback is not raised when
		/// the value does not change.
		/// </summary>
		private static void OnRefreshed(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null && (bool)e.NewValue)
			{
				view.ui_lsvPhotoList.Items.Refresh();
				view.ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
				view.IsRefreshed = false;
			}

		}

		public bool IsRefreshed
		{
			get { return (bool)GetValue(IsRefreshedProperty); }
			set { SetValue(IsRefreshedProperty, value); }
		}
		#endregion

		//강제 Sort용 포인터
		#region SortupdateProperty

		public static readonly DependencyProperty SortupdateProperty =
			DependencyProperty.Register("Sortupdate", typeof(bool), typeof(PhotoManagerView),
				new PropertyMetadata(false, new PropertyChangedCallback(SortupdateCall)));

		/// <summary>
		/// Fires on every change, including the reset to false made in SortupdateBack; that method
		/// ignores a false value.
		/// </summary>
		private static void SortupdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null)
			{
				view.SortupdateBack();
			}
		}

		public bool Sortupdate
		{
			get { return (bool)GetValue(SortupdateProperty); }
			set { SetValue(SortupdateProperty, value); }
		}


		/// <summary>
		/// Carries out a sort request from the view model. While the empty-data view is showing
		/// there is nothing to sort, so the flag is only cleared. In list view the column sort held
		/// in ListSortType is reapplied; in thumbnail view the grouping, with its sort, is rebuilt.
		/// The flag is cleared at the end either way, so the reset re-enters here and leaves at the
		/// false check.
		/// </summary>
		public void SortupdateBack()
		{
			if (this.ui_grdEmptyView.Visibility == Visibility.Visible)
			{
				this.Sortupdate = false;
				return;
			}
			if (Sortupdate == false)
			{
				return;
			}
			if (this.ui_lsvPhotoList.CurrentViewType == ViewType.LIST_VIEW)
			{
				// Queued at Render priority, so the sort runs after this callback has returned and
				// after the flag has already been set back to false below.
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
				{
					this.ui_lsvPhotoList.Sort(this.ListSortType, this.ui_lsvPhotoList);
				}));
			}
			else if (this.ui_lsvPhotoList.CurrentViewType == ViewType.THUMBNAIL_VIEW)
			{
				this.ChangeGroupDescription();
			}
			Sortupdate = false;
		}


		#endregion

		#region AddFinishedProperty

		public static readonly DependencyProperty PhotoAddFinishProperty =
			DependencyProperty.Register("PhotoAddFinish", typeof(bool), typeof(PhotoManagerView),
				new PropertyMetadata(false, new PropertyChangedCallback(PhotoAddFinishPropertyChanged)));

		/// <summary>
		/// Bound to the view model's AddFileFinished flag: when it turns true the flag is reset and
		/// keyboard focus goes back to the photo list.
		/// </summary>
		private static void PhotoAddFinishPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null)
			{
				if (view.PhotoAddFinish == true)
				{
					view.PhotoAddFinish = false;
					view.ui_lsvPhotoList.Focus();
				}
			}

		}

		public bool PhotoAddFinish
		{
			get { return (bool)GetValue(PhotoAddFinishProperty); }
			set { SetValue(PhotoAddFinishProperty, value); }
		}

		#endregion

		#region IsNeedListViewRefreshProperty

		public static readonly DependencyProperty IsNeedListViewRefreshProperty =
			DependencyProperty.Register("IsNeedListViewRefresh", typeof(bool), typeof(PhotoManagerView),
				new PropertyMetadata(false, new PropertyChangedCallback(IsNeedListViewRefreshCall)));

		/// <summary>
		/// Same trigger pattern as IsRefreshed, without rebuilding the drag adorner; the work is in
		/// IsNeedListViewRefreshBack.
		/// </summary>
		private static void IsNeedListViewRefreshCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PhotoManagerView view = o as PhotoManagerView;
			if (view != null)
			{
				view.IsNeedListViewRefreshBack();
			}
		}

		public bool IsNeedListViewRefresh
		{
			get { return (bool)GetValue(IsNeedListViewRefreshProperty); }
			set { SetValue(IsNeedListViewRefreshProperty, value); }
		}


		/// <summary>
		/// Only a true value does work; setting the flag back to false re-enters this method with
		/// false and stops at the check.
		/// </summary>
		public void IsNeedListViewRefreshBack()
		{
			if (this.IsNeedListViewRefresh)
			{
				this.ui_lsvPhotoList.Items.Refresh();
				this.IsNeedListViewRefresh = false;
			}
		}


		#endregion

		/// <summary>
		/// Checkboxes of the thumbnail group headers that are currently loaded. It is null until
		/// the first one loads and again after the control unloads, so every user checks for null
		/// first.
		/// </summary>
		private List<CheckBox> groupCheckBoxList { get; set; }

		/// <summary>
		/// The four converters turn a row value into its group key for ChangeGroupDescription; each
		/// view creates its own instances once and these properties return them.
		/// </summary>
		public GroupingTypeToDayConverter DayConverter
		{
			get
			{
				return this._DayConverter;
			}
		}

		public GroupingTypeToMonthConverter MonthConverter
		{
			get
			{
				return this._MonthConverter;
			}
		}
		public GroupingTypeToYearConverter YearConverter
		{
			get
			{
				return this._YearConverter;
			}
		}
		public GroupingTypeToFolderConverter FolderConverter
		{
			get
			{
				return this._FolderConverter;
			}
		}

		public GroupingTypeToDayConverter _DayConverter = new GroupingTypeToDayConverter();
		public GroupingTypeToMonthConverter _MonthConverter = new GroupingTypeToMonthConverter();
		public GroupingTypeToYearConverter _YearConverter = new GroupingTypeToYearConverter();
		public GroupingTypeToFolderConverter _FolderConverter = new GroupingTypeToFolderConverter();

		/// <summary>
		/// Static, so one GridView is shared by every instance of this control; InitPhotoListView
		/// and OnInitialized point it at the ui_lsvGridView resource, and DeleteView clears and
		/// nulls it.
		/// </summary>
		private static GridView _view = null;
		public System.Windows.Controls.GridView UsedGridView { get; set; }

		/// <summary>
		/// Creates an empty GridView when the field is null, so reading it never returns null.
		/// Several methods below declare a local named view that hides this property.
		/// </summary>
		public static GridView view
		{
			get
			{
				if (_view == null)
				{
					_view = new GridView();
				}
				return _view;
			}
			set
			{
				_view = value;
			}
		}

		/// <summary>
		/// Width the toolbar must have spare before the thumbnail size slider is shown;
		/// ui_panThumbnailSlider_SizeChanged compares against it minus 4.
		/// </summary>
		double Savescale_sliderWidth = 205;
		/// <summary>
		/// Width the tab area must reach, less 4, before the all/starred view buttons are shown.
		/// </summary>
		double Savescale_allmStarWidth = 730;
		/// <summary>
		/// Widths kept from the last ui_FunctionArea_SizeChanged: the toolbar area, the summed
		/// widths of its buttons, search box and view-mode border, and the space left over.
		/// </summary>
		double SavebrdTabAreaWidth;
		double SaveTabAreardbGridWidth;
		double EmptyArea;
		ViewType prevListViewKind = ViewType.NOT_SET;
		/// <summary>
		/// Position worked out by ListViewHeader_ContextMenu_Opened for the header that was
		/// right-clicked; AddListViewColumn inserts a re-shown column there.
		/// </summary>
		private int currentHederindex = 0;

		/// <summary>
		/// Columns currently hidden from the grid. They are kept here, with their settings, so
		/// AddListViewColumn can put the same column object back.
		/// </summary>
		private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();
		/// <summary>
		/// True while DefaultView_ListChanged is subscribed to the items table, so DeleteView knows
		/// to detach it.
		/// </summary>
		bool IsItemsTableEventUsed = false;
		/// <summary>
		/// Sort used in list view: restored from settings in the constructor, replaced when a
		/// column header is clicked, reapplied by ChangeListType and SortupdateBack, and written
		/// back by SavePhotoSortMember.
		/// </summary>
		SortableListView.SortMember ListSortType;

		/// <summary>
		/// InitializeComponent must run first, because InitPhotoListView looks up the grid view
		/// resource the markup defines. The bindings set below have only a path, so they resolve
		/// against whatever DataContext the control receives.
		/// </summary>
		public PhotoManagerView()
		{
			KiesLogger.Log("[Performance Test] PhotoManagerView(); - Start");
			InitializeComponent();
			InitPhotoListView();

			this.Loaded += new RoutedEventHandler(PhotoManagerView_Loaded);
			this.Unloaded += new RoutedEventHandler(PhotoManagerView_UnLoaded);
			this.DataContextChanged += new DependencyPropertyChangedEventHandler(PhotoManagerView_DataContextChanged);

			List<string> BaseSortList = new List<string>();
			BaseSortList.Add("FileName");
			BaseSortList.Add("DateCreated");
			BaseSortList.Add("Width");
			BaseSortList.Add("FileSize");
			ListSortType.SortLevel = SortKind.NoColumn;
			ListSortType.BaseSortList = BaseSortList;

			// Restores the last sort from the two-entry list written by SavePhotoSortMember:
			// direction text first, column name second. Any direction other than the text of
			// Ascending becomes Descending, and a null entry falls back to Ascending or FileName.
			// For example a saved list of "Descending", "DateCreated" gives a descending sort on
			// DateCreated.
			if (Settings.Default.PhotoSortedItemListTemp != null)
			{
				// ascending/descending
				if (Settings.Default.PhotoSortedItemListTemp[0] != null)
				{
					if (Settings.Default.PhotoSortedItemListTemp[0].ToString() == ListSortDirection.Ascending.ToString())
					{
						ListSortType.SortDirection = ListSortDirection.Ascending;
					}
					else
					{
						ListSortType.SortDirection = ListSortDirection.Descending;
					}
				}
				else
				{
					ListSortType.SortDirection = ListSortDirection.Ascending;
				}


				if (Settings.Default.PhotoSortedItemListTemp[1] != null)
				{
					ListSortType.SortName = Settings.Default.PhotoSortedItemListTemp[1].ToString();
				}
				else
				{
					ListSortType.SortName = "FileName";
				}

			}
			else
			{
				ListSortType.SortDirection = ListSortDirection.Ascending;
				ListSortType.SortName = "FileName";
			}

			ListSortType.SortLevel = SortKind.NoColumn;
			ListSortType.BaseSortList = BaseSortList;

			// Two-way, so each reset to false inside a callback is written back to the view model.
			Binding bind = new Binding("GroupingType");
			bind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(GroupingTypeProperty, bind);

			Binding sorttypebind = new Binding("SortType");
			sorttypebind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(SortTypeProperty, sorttypebind);

			Binding isrefreshedbind = new Binding("IsRefreshed");
			isrefreshedbind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(IsRefreshedProperty, isrefreshedbind);

			Binding isneedlistviewrefreshbind = new Binding("IsNeedListViewRefresh");
			isneedlistviewrefreshbind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(IsNeedListViewRefreshProperty, isneedlistviewrefreshbind);

			Binding updatebind = new Binding("Sortupdate");
			updatebind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(SortupdateProperty, updatebind);


			// The view-model property here is AddFileFinished, not PhotoAddFinish.
			Binding addfilebind = new Binding("AddFileFinished");
			addfilebind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(PhotoAddFinishProperty, addfilebind);

			Binding showDuplicatedbind = new Binding("ShowDuplicated");
			showDuplicatedbind.Mode = System.Windows.Data.BindingMode.TwoWay;
			this.SetBinding(ShowDuplicatedProperty, showDuplicatedbind);

			KiesLogger.Log("[Performance Test] PhotoManagerView(); - End");

			// Gives the list the shared ItemsSourceUpdater instance; DeleteView disposes that same
			// instance.
			ListViewOverlayVirtualizerHelper.SetUpdater(this.ui_lsvPhotoList, ItemsSourceUpdater.Instance);
		}

		/// <summary>
		/// Runs once the markup is loaded. The saved view type is applied here; if the items table
		/// is still empty, a one-time ListChanged handler is hooked so the view type is applied
		/// again when rows arrive. ChangeListType also returns early while the empty-data view is
		/// visible.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{

			base.OnInitialized(e);

			// The saved view type is stored as a byte and cast to the enum.
			this.ChangeListType((ViewType)Settings.Default.PhotoListViewType);

			//화일의 종류 버튼 flicker 방지를 위해(생성 시점에 결정)
			var vm = this.DataContext as PhotoManagerVM;
			if (vm != null)
			{
				if (vm.ItemsTable != null && vm.ItemsTable.DefaultView != null)
				{
					if (vm.ItemsTable.DefaultView.Count == 0)
					{
						vm.ItemsTable.DefaultView.ListChanged += new ListChangedEventHandler(DefaultView_ListChanged);
						IsItemsTableEventUsed = true;
					}

					if (vm.IsStarMarkedView)
					{
						this.ui_rdbViewAll.IsChecked = false;
						this.ui_rdbViewFavorite.IsChecked = true;
					}
					else
					{
						this.ui_rdbViewAll.IsChecked = true;
						this.ui_rdbViewFavorite.IsChecked = false;
					}
				}
			}

			// Re-points the shared GridView at this instance's resource.
			view = this.FindResource("ui_lsvGridView") as GridView;
		}

		/// <summary>
		/// Handlers attached on every Loaded; the Columns handler goes on the shared static
		/// GridView.
		/// </summary>
		private void AddEventHandler()
		{
			this.ui_lsvPhotoList.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(ui_lsvPhotoList_PreviewMouseUp);
			this.ui_lsvPhotoList.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(ui_lsvPhotoList_PreviewMouseDown);
			this.ui_lsvPhotoList.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ui_lsvPhotoList_PreviewKeyDown);
			this.ui_lsvPhotoList.SortChangedEvent += new SortableListView.SortChanged(ui_lsvList_SortChangedEvent);
			this.ui_lsvPhotoList.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ui_lsvPhotoList_IsEnabledChanged);
			this.ui_lsvPhotoList.SelectionChanged += new SelectionChangedEventHandler(ui_lsvPhotoList_SelectionChanged);
			if (this.ui_grdEmptyView != null)
			{
				this.ui_grdEmptyView.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ui_grdEmptyView_IsVisibleChanged);
			}
			if (view != null && view.Columns != null)
			{
				view.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
			}
		}

		/// <summary>
		/// Removing a delegate that is not attached has no effect, so this can run before any
		/// AddEventHandler; the new delegates compare equal to the attached ones because they wrap
		/// the same method on the same instance.
		/// </summary>
		private void RemoveEventHandler()
		{
			this.ui_lsvPhotoList.PreviewMouseUp -= new System.Windows.Input.MouseButtonEventHandler(ui_lsvPhotoList_PreviewMouseUp);
			this.ui_lsvPhotoList.PreviewMouseDown -= new System.Windows.Input.MouseButtonEventHandler(ui_lsvPhotoList_PreviewMouseDown);
			this.ui_lsvPhotoList.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(ui_lsvPhotoList_PreviewKeyDown);
			this.ui_lsvPhotoList.SortChangedEvent -= new SortableListView.SortChanged(ui_lsvList_SortChangedEvent);
			this.ui_lsvPhotoList.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(ui_lsvPhotoList_IsEnabledChanged);
			this.ui_lsvPhotoList.SelectionChanged -= new SelectionChangedEventHandler(ui_lsvPhotoList_SelectionChanged);
			if (this.ui_grdEmptyView != null)
			{
				this.ui_grdEmptyView.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(ui_grdEmptyView_IsVisibleChanged);
			}
			if (view != null && view.Columns != null)
			{
				view.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
			}
		}

		/// <summary>
		/// Drops all tracked group checkboxes; GroupCheckBox_Loaded starts a new list when the
		/// headers load again.
		/// </summary>
		private void PhotoManagerView_UnLoaded(object senter, RoutedEventArgs e)
		{
			if (groupCheckBoxList != null)
			{
				groupCheckBoxList.Clear();
			}
			groupCheckBoxList = null;
		}

		private void PhotoManagerView_Loaded(object sender, RoutedEventArgs e)
		{
			//객체가 Unload 되면 Event Handler가 새로 지정되지 않는 문제가 있어 Event Handler Control 코드를
			//Loaded Event에서 추가 정리해 주어 Unload 후 다시 Load되었을때 Event Handler가 자동 생성해 주도록 수정(지우고 다시 추가함)
			RemoveEventHandler();
			AddEventHandler();
		}

		/// <summary>
		/// A ContextMenu kept in resources is not in this control's visual tree, so it does not
		/// inherit the DataContext; it is handed the new one on each change.
		/// </summary>
		void PhotoManagerView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ContextMenu menu = this.FindResource("PhotoManagerContextMenu") as ContextMenu;
			if (menu != null)
			{
				menu.DataContext = e.NewValue;
			}
		}

		/// <summary>
		/// Both view-type radio buttons are cleared first. While the empty-data view is visible
		/// they stay cleared; once it hides, the saved view type is applied again and its button
		/// checked.
		/// </summary>
		private void ui_grdEmptyView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is bool)
			{
				ui_rdb_List.IsChecked = false;
				ui_rdb_Thumbnail.IsChecked = false;

				if ((bool)e.NewValue)//Visible==true,데이터가 없을때
				{
					return;
				}


				if ((ViewType)Settings.Default.PhotoListViewType == ViewType.LIST_VIEW)
				{
					ui_rdb_List.IsChecked = true;
					ChangeListType(ViewType.LIST_VIEW);
				}
				else
				{
					ui_rdb_Thumbnail.IsChecked = true;
					ChangeListType(ViewType.THUMBNAIL_VIEW);
				}
			}
		}
		private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			//Note : ListBox에 그려지는 Data가 없을때 강제 Refresh 유도
			this.ui_OverLayListView.UpdatePartView();
		}
		/// <summary>
		/// Re-applies the current view type, which resets style, grouping and radio buttons.
		/// </summary>
		private void OnApplyGroupingStyle(object sender, RoutedEventArgs e)
		{
			ChangeListType(this.ui_lsvPhotoList.CurrentViewType);
		}

		/// <summary>
		/// The mouse-down on the list goes to the view model, which tells the host's drag helper
		/// whether a drag may start from there.
		/// </summary>
		private void ui_lsvPhotoList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			PhotoManagerVM vm = this.DataContext as PhotoManagerVM;
			if (vm != null)
			{
				// The mouse event args themselves are the command parameter.
				vm.PreviewMouseLeftButtonDownCommand.Execute(e);
			}
		}

		//초기 그룹 설정 시
		private void DefaultView_ListChanged(object sender, ListChangedEventArgs e)
		{
			// One-shot: the handler detaches itself and clears the flag before re-applying the
			// view type, so later table changes do not run it again.
			var vm = this.DataContext as PhotoManagerVM;
			if (vm != null && vm.ItemsTable != null && vm.ItemsTable.DefaultView != null)
			{
				vm.ItemsTable.DefaultView.ListChanged -= new ListChangedEventHandler(DefaultView_ListChanged);
				IsItemsTableEventUsed = false;
				ChangeListType(this.ui_lsvPhotoList.CurrentViewType);
			}
		}
		#region GridView Header Setting
		/// <summary>
		/// Turns the stored resource-key strings into localized header texts, keeping the stored
		/// order; unknown keys are skipped, so the result can be shorter than the stored list. For
		/// example stored "Res.MNU_FileName", "Res.MNU_Rating" give the current-language texts of
		/// those two resources.
		/// </summary>
		private ArrayList GetHeaders()
		{
			ArrayList HeaderArray = new ArrayList();

			foreach (var Header in Settings.Default.PhotoColumnHeader)
			{
				if (Header.ToString() == "Res.MNU_FileName")
				{
					HeaderArray.Add(Res.MNU_FileName);
				}
				else if (Header.ToString() == "Res.MNU_Rating")
				{
					HeaderArray.Add(Res.MNU_Rating);
				}
				else if (Header.ToString() == "Res.MNU_CreateDate")
				{
					HeaderArray.Add(Res.MNU_CreateDate);
				}
				else if (Header.ToString() == "Res.MNU_ShootingDate")
				{
					HeaderArray.Add(Res.MNU_ShootingDate);
				}
				else if (Header.ToString() == "Res.MNU_EditDate")
				{
					HeaderArray.Add(Res.MNU_EditDate);
				}
				else if (Header.ToString() == "Res.MNU_FileSize")
				{
					HeaderArray.Add(Res.MNU_FileSize);
				}
				else if (Header.ToString() == "Res.MNU_Resolution")
				{
					HeaderArray.Add(Res.MNU_Resolution);
				}
				else if (Header.ToString() == "Res.MSG_Tag")
				{
					HeaderArray.Add(Res.MSG_Tag);
				}
				else if (Header.ToString() == "Res.MNU_FileFormat")
				{
					HeaderArray.Add(Res.MNU_FileFormat);
				}
				else if (Header.ToString() == "Res.MNU_CameraModel")
				{
					HeaderArray.Add(Res.MNU_CameraModel);
				}
			}

			return HeaderArray;
		}

		/// <summary>
		/// Reverse of GetHeaders: maps a localized header text back to the key string kept in
		/// settings, or an empty string when the text matches none. It compares against the current
		/// language's texts.
		/// </summary>
		public string GetResourceName(string strHeaderInfo)
		{
			if (strHeaderInfo == Res.MNU_FileName)
			{
				return "Res.MNU_FileName";
			}
			else if (strHeaderInfo == Res.MNU_Rating)
			{
				return "Res.MNU_Rating";
			}
			else if (strHeaderInfo == Res.MNU_CreateDate)
			{
				return "Res.MNU_CreateDate";
			}
			else if (strHeaderInfo == Res.MNU_ShootingDate)
			{
				return "Res.MNU_ShootingDate";
			}
			else if (strHeaderInfo == Res.MNU_EditDate)
			{
				return "Res.MNU_EditDate";
			}
			else if (strHeaderInfo == Res.MNU_FileSize)
			{
				return "Res.MNU_FileSize";
			}
			else if (strHeaderInfo == Res.MNU_Resolution)
			{
				return "Res.MNU_Resolution";
			}
			else if (strHeaderInfo == Res.MSG_Tag)
			{
				return "Res.MSG_Tag";
			}
			else if (strHeaderInfo == Res.MNU_FileFormat)
			{
				return "Res.MNU_FileFormat";
			}
			else if (strHeaderInfo == Res.MNU_CameraModel)
			{
				return "Res.MNU_CameraModel";
			}

			return "";
		}

		/// <summary>
		/// Builds the grid's columns from the markup-defined set and the stored settings; stored
		/// headers default to six keys when none are saved. Null-header columns keep their markup
		/// position and shift every named column after them by one; a named column found in the
		/// stored list goes to its stored index plus that shift, and one not found is moved to
		/// columnList as hidden. Stored widths are then applied to the named columns in order, or
		/// current widths saved when none are stored.
		/// </summary>
		private void InitPhotoListView()
		{
			view = this.FindResource("ui_lsvGridView") as GridView;

			if (Settings.Default.PhotoColumnHeader == null || Settings.Default.PhotoColumnHeader.Count <= 0)
			{
				Settings.Default.PhotoColumnHeader = new ArrayList();

				Settings.Default.PhotoColumnHeader.Add("Res.MNU_FileName");
				Settings.Default.PhotoColumnHeader.Add("Res.MNU_Resolution");
				Settings.Default.PhotoColumnHeader.Add("Res.MNU_ShootingDate");
				Settings.Default.PhotoColumnHeader.Add("Res.MNU_EditDate");
				Settings.Default.PhotoColumnHeader.Add("Res.MNU_FileSize");
				Settings.Default.PhotoColumnHeader.Add("Res.MNU_Rating");
			}

			if (Settings.Default.PhotoColumnHeaderSize == null)
			{
				Settings.Default.PhotoColumnHeaderSize = new ArrayList();
			}

			ArrayList HeaderArray = GetHeaders();
			Dictionary<int, Object> ColumnArray = new Dictionary<int, Object>();
			int nPadding = 0;


			// Example: markup columns null, null, FileName, Rating, FileSize with stored headers
			// FileName, FileSize. The two null headers take keys 0 and 1 and make the shift 2,
			// FileName gets 0 + 2 and FileSize 1 + 2, Rating goes to columnList, and the grid ends
			// up as null, null, FileName, FileSize.
			foreach (SortableGridViewColumn Column in view.Columns)
			{
				bool bRemove = false;

				if (Column.Header == null)
				{
					int nPos = view.Columns.IndexOf(Column);
					ColumnArray.Add(nPos, Column);
					nPadding++;
				}
				else
				{
					string strHeader = Column.Header.ToString();

					foreach (Object Header in HeaderArray)
					{
						if (strHeader.Equals(Header.ToString()))
						{
							int nPos = HeaderArray.IndexOf(strHeader);
							ColumnArray.Add(nPos + nPadding, Column);
							bRemove = true;
							break;
						}
					}

					if (!bRemove)
					{
						columnList.Add(Column);
					}
				}
			}


			foreach (SortableGridViewColumn RemoveColumn in columnList)
			{
				view.Columns.Remove(RemoveColumn);
			}

			// The grid is emptied and refilled from keys 0 up to the number of kept columns, which
			// puts the columns in stored order.
			int nCnt = ColumnArray.Count;
			view.Columns.Clear();

			for (int i = 0; i < nCnt; i++)
			{
				if (ColumnArray.ContainsKey(i))
				{
					view.Columns.Add(ColumnArray[i] as SortableGridViewColumn);
				}
			}

			// With no stored widths, the current widths of the named columns become the stored
			// list.
			if (Settings.Default.PhotoColumnHeaderSize.Count == 0)
			{
				foreach (SortableGridViewColumn Column in view.Columns)
				{
					if (Column.Header != null)
						Settings.Default.PhotoColumnHeaderSize.Add(Column.Width);
				}
			}
			else
			{
				// Stored widths are indexed by named columns only, so each null-header column
				// raises the shift. Example: with two null-header columns and stored widths 200
				// and 120, the column at position 2 takes 200 and the one at position 3 takes 120;
				// a column with no stored entry keeps its width.
				nPadding = 0;
				foreach (SortableGridViewColumn Column in view.Columns)
				{
					if (Column.Header == null)
					{
						nPadding++;
						continue;
					}
					else
					{
						int nPos = view.Columns.IndexOf(Column);

						if (Settings.Default.PhotoColumnHeaderSize.Count <= nPos - nPadding)
						{
							nPadding++;
							continue;
						}
						if (nPos - nPadding < 0)
						{
							nPadding++;
							continue;
						}
						else
						{
							// Entries are unboxed as double, the type saved by the loop above.
							Column.Width = (double)Settings.Default.PhotoColumnHeaderSize[nPos - nPadding];
						}
					}
				}
			}
		}
		/// <summary>
		/// Shows a hidden column again by its header text. It returns if a column with that header
		/// is already shown or if no hidden one matches. The column gets its last actual width, or
		/// 100 when it has none, then goes into the grid and its key into the stored header list at
		/// a place derived from currentHederindex, and leaves columnList.
		/// </summary>
		private void AddListViewColumn(string headerName)
		{
			// The grid used here is the list's current View, not the static property.
			GridView view = ui_lsvPhotoList.View as GridView;
			if (view == null) { return; }
			bool isExistedHeader = false;
			foreach (SortableGridViewColumn column in view.Columns)
			{
				if (column.Header == null)
					continue;

				if (string.IsNullOrEmpty(column.Header.ToString()))
					continue;

				if (headerName.Equals(column.Header.ToString()))
				{
					isExistedHeader = true;
					break;
				}
			}
			if (isExistedHeader) { return; }

			//Note : RemoveColumn List 중에서 원하는 column 찾음
			SortableGridViewColumn tempColumn = null;
			foreach (SortableGridViewColumn column in columnList)
			{
				if (headerName.Equals(column.Header.ToString()))
				{
					tempColumn = column;
					break;
				}
			}

			if (tempColumn != null)
			{
				if (!double.IsNaN(tempColumn.ActualWidth) && tempColumn.ActualWidth > 0)
				{
					tempColumn.Width = tempColumn.ActualWidth;
				}
				else
				{
					tempColumn.Width = 100;
				}


				if (currentHederindex < 0)
				{
					view.Columns.Add(tempColumn);
					Settings.Default.PhotoColumnHeader.Add(GetResourceName(tempColumn.HeaderInfo));
				}
				else
				{
					try
					{
						// Near the front the column is placed at grid position 3 and stored as the
						// second header; otherwise the grid uses currentHederindex and the stored
						// list one less.
						if (currentHederindex < 3) //File Name, Thumbnail
						{
							view.Columns.Insert(3, tempColumn);
							Settings.Default.PhotoColumnHeader.Insert(1, GetResourceName(tempColumn.HeaderInfo));
						}
						else
						{
							view.Columns.Insert(currentHederindex, tempColumn);
							Settings.Default.PhotoColumnHeader.Insert(currentHederindex - 1, GetResourceName(tempColumn.HeaderInfo));
						}
					}
					catch
					{

					}
				}
				columnList.Remove(tempColumn);
			}
		}


		//Note : Header의 CheckBox를 눌렀을때 Click Event
		private void ListViewHeader_Click(object sender, RoutedEventArgs e)
		{
			// Header checkbox that selects or clears every item in the list.
			CheckBox cb = sender as CheckBox;
			if (cb != null)
			{
				if (cb.IsChecked == true)
				{
					this.ui_lsvPhotoList.SelectAll();
				}
				else
				{
					this.ui_lsvPhotoList.UnselectAll();
				}
			}
		}

		//Note : Selected Menu Item Checked Event
		private void ListViewHeader_ContextMenu_Checked(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem == null) { return; }

			// The menu item's text is the localized column header, which AddListViewColumn matches
			// against hidden columns.
			string headerName = menuItem.Header.ToString();
			if (string.IsNullOrEmpty(headerName)) { return; }

			AddListViewColumn(headerName);
		}

		//Note : Selected Menu Item Unchecker Event
		private void ListViewHeader_ContextMenu_Unchecked(object sender, RoutedEventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem == null) { return; }

			GridView view = ui_lsvPhotoList.View as GridView;
			if (view == null) { return; }

			// With two or fewer columns, null-header ones included, nothing is removed and the
			// menu item is ticked again.
			if (view.Columns.Count <= 2)
			{
				menuItem.IsChecked = true;
				return;
			}

			string columnName = menuItem.Header.ToString();
			if (string.IsNullOrEmpty(columnName)) { return; }

			RemoveListViewColumn(columnName);
		}

		//Note : Context Menu Open Event
		private void ListViewHeader_ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Records where the right-clicked header sits and ticks each menu item whose text
			// matches a shown column. The index counts only non-null-header columns before the
			// target; it stays 0 when the target has no column or a null header.
			GridView view = ui_lsvPhotoList.View as GridView;
			ContextMenu menu = sender as ContextMenu;
			GridViewColumnHeader target = menu.PlacementTarget as GridViewColumnHeader;
			currentHederindex = 0;
			foreach (SortableGridViewColumn column in view.Columns)
			{
				if (target.Column == null)//Attach할 곳이 없으면 가장 뒤로 보낸다.
				{
					currentHederindex = 0;
					break;
				}
				if (column.Header != null && target.Column.Header != null)
				{
					if (target.Column.Header.ToString() == column.Header.ToString())
						break;
					currentHederindex++;

					if (column.Header != null && string.IsNullOrEmpty(column.Header.ToString()))
						continue;
				}
			}

			if (view == null || menu == null) { return; }

			for (int i = 0; i < menu.Items.Count; i++)
			{
				MenuItem menuItem = menu.Items[i] as MenuItem;
				if (menuItem != null)
				{
					bool bChecked = false;

					foreach (SortableGridViewColumn column in view.Columns)
					{
						if (column.Header != null && !string.IsNullOrEmpty(column.Header.ToString()))
						{
							if (menuItem.Header.ToString().Equals(column.Header.ToString()))
							{
								bChecked = true;
								break;
							}
						}
					}

					menuItem.IsChecked = bChecked;
				}
			}
		}


		/// <summary>
		/// Resets columns to fixed widths chosen by header text. For a null-header column the
		/// header template is instantiated, and if its second child is a TextBlock showing the
		/// file-name text, the width is pinned to the current actual width. Any exception is logged
		/// and a message box shown.
		/// </summary>
		private void ui_autorow(object sender, RoutedEventArgs e)
		{
			GridView view = ui_lsvPhotoList.View as GridView;
			try
			{
				foreach (GridViewColumn i in view.Columns)
				{
					if (i.Header == null)
					{
						if (i.HeaderTemplate != null)
						{
							DockPanel dp = i.HeaderTemplate.LoadContent() as DockPanel;

							if (dp != null && dp.Children.Count > 1)
							{
								TextBlock blk = dp.Children[1] as TextBlock;

								if (blk != null && blk.Text.Equals(Res.MNU_FileName))
								{
									i.Width = i.ActualWidth;
								}
							}
						}
						continue;
					}
					if (!string.IsNullOrEmpty(i.Header.ToString()))
					{
						if (i.Header.ToString() == Res.MNU_FileName) i.Width = 261;
						else if (i.Header.ToString() == Res.MNU_Rating) i.Width = 40;
						else if (i.Header.ToString() == Res.MNU_CreateDate) i.Width = 165;
						else if (i.Header.ToString() == Res.MNU_ShootingDate) i.Width = 165;
						else if (i.Header.ToString() == Res.MNU_EditDate) i.Width = 165;
						else if (i.Header.ToString() == Res.MNU_FileSize) i.Width = 126;
						else if (i.Header.ToString() == Res.MNU_Resolution) i.Width = 112;
						else if (i.Header.ToString() == Res.MSG_Tag) i.Width = 96;
						else if (i.Header.ToString() == Res.MNU_FileFormat) i.Width = 96;
						else if (i.Header.ToString() == Res.MNU_CameraModel) i.Width = 154;
					}
				}
			}
			catch (Exception ex)
			{
				KiesLogger.Log(ex.ToString());
				MessageBox.Show("err");
			}

		}

		/// <summary>
		/// Restores the default column set: widths are reset, stored widths and headers cleared,
		/// and the six default keys stored. Named columns outside the defaults join columnList,
		/// hidden defaults are put back, and the grid is reordered like InitPhotoListView, by
		/// default index plus the count of null-header columns before it. This works on the static
		/// GridView.
		/// </summary>
		private void ui_InitializeColumn(object sender, RoutedEventArgs e)
		{
			ui_autorow(new object(), new RoutedEventArgs());
			Settings.Default.PhotoColumnHeaderSize.Clear();

			//For migration to initialize header column
			Settings.Default.PhotoColumnHeader.Clear();
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_FileName");
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_Resolution");
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_ShootingDate");
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_EditDate");
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_FileSize");
			Settings.Default.PhotoColumnHeader.Add("Res.MNU_Rating");


			ArrayList HeaderArray = GetHeaders();
			Dictionary<int, Object> ColumnArray = new Dictionary<int, Object>();
			int nPadding = 0;

			foreach (SortableGridViewColumn Column in view.Columns)
			{
				bool bRemove = false;

				if (Column.Header != null)
				{
					string strHeader = Column.Header.ToString();

					foreach (Object Header in HeaderArray)
					{
						if (strHeader.Equals(Header.ToString()))
						{
							bRemove = true;
							break;
						}
					}

					if (!bRemove)
					{
						columnList.Add(Column);
					}
				}
			}

			// Each listed column is taken out of the grid, and the ones whose header is a default
			// are appended again, so hidden defaults become visible.
			foreach (SortableGridViewColumn AdColumn in columnList)
			{
				view.Columns.Remove(AdColumn);
				string strHeader = AdColumn.Header.ToString();

				foreach (string Header in HeaderArray)
				{
					if (strHeader.Equals(Header))
					{
						view.Columns.Add(AdColumn);
					}
				}
			}

			foreach (SortableGridViewColumn Column in view.Columns)
			{
				if (Column.Header == null)
				{
					int nPos = view.Columns.IndexOf(Column);
					ColumnArray.Add(nPos, Column);
					nPadding++;
				}
				else
				{
					// Looked up by HeaderInfo rather than by Header.
					int nPos = HeaderArray.IndexOf(Column.HeaderInfo);
					ColumnArray.Add(nPos + nPadding, Column);
				}
			}

			int nCnt = view.Columns.Count;
			view.Columns.Clear();

			for (int i = 0; i < nCnt; i++)
			{
				if (ColumnArray.ContainsKey(i))
				{
					view.Columns.Add(ColumnArray[i] as SortableGridViewColumn);
				}
			}

			// The width list was cleared above, so the reset widths are stored here.
			if (Settings.Default.PhotoColumnHeaderSize.Count == 0)
			{
				foreach (SortableGridViewColumn Column in view.Columns)
				{
					if (Column.Header != null)
						Settings.Default.PhotoColumnHeaderSize.Add(Column.Width);
				}
			}
		}

		/// <summary>
		/// Hides a shown column by header text: it leaves the grid, joins columnList, and its key
		/// leaves the stored header list. Stored widths are not changed.
		/// </summary>
		private void RemoveListViewColumn(string headerName)
		{
			GridView view = ui_lsvPhotoList.View as GridView;
			SortableGridViewColumn tempColumn = null;
			foreach (SortableGridViewColumn column in view.Columns)
			{
				if (column.Header != null && headerName.Equals(column.Header.ToString()))
				{
					tempColumn = column;
					break;
				}
			}

			if (tempColumn != null)
			{
				view.Columns.Remove(tempColumn);
				if (!columnList.Contains(tempColumn))
				{
					columnList.Add(tempColumn);
					//remove String
					Settings.Default.PhotoColumnHeader.Remove(GetResourceName(tempColumn.HeaderInfo));
				}
			}
		}
		#endregion


		#region "Thumbnail Change Event"

		/// <summary>
		/// Snaps the thumbnail slider to the middle of its range when the value comes within 8
		/// percent of the midpoint. Example: with range 0 to 200 the midpoint is 100 and the band
		/// is 8, so any value strictly between 92 and 108 becomes 100. Setting Value raises this
		/// handler again with 100, which is inside the band and leaves the value as it is.
		/// </summary>
		private void ui_sldThumbnailSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			double mid = 0;
			double padding = 0;
			Slider sld = e.Source as Slider;
			if (sld != null)
			{
				mid = (sld.Minimum + sld.Maximum) / 2;
				padding = mid * 0.08;
				if ((e.NewValue < mid + padding) && (e.NewValue > mid - padding))
				{
					sld.Value = mid;
				}
			}
		}
		#endregion

		#region GroupCheckBox Sorting Event

		/// <summary>
		/// Only the hide case acts, rebuilding the drag adorner and returning keyboard focus to the
		/// list.
		/// </summary>
		void PhotoView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Boolean param = (Boolean)e.NewValue;
			if (param == false)
			{
				//scroll position발생이슈 로 쓰레기 등이 보일 수 있다.
				this.ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
				Keyboard.Focus(ui_lsvPhotoList);
			}
		}
		#endregion

		/// <summary>
		/// Shows the thumbnail size slider only in thumbnail view and only when the toolbar has
		/// more spare width than the slider needs. Example: an area 900 wide with controls summing
		/// to 600 leaves 300, above 205, so the slider shows. ChangeListType calls this with null
		/// arguments, which it does not read.
		/// </summary>
		private void ui_FunctionArea_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			SavebrdTabAreaWidth = ui_FunctionArea.ActualWidth;
			SaveTabAreardbGridWidth = this.ui_btnAdd.ActualWidth + ui_btnDelete.ActualWidth + ui_btnSendToDevice.ActualWidth + ui_tbSearch.ActualWidth + ui_bdViewMode.ActualWidth;
			EmptyArea = SavebrdTabAreaWidth - SaveTabAreardbGridWidth;
			ui_panThumbnailSlider.Visibility = Visibility.Collapsed;
			if (EmptyArea > Savescale_sliderWidth && ui_lsvPhotoList.CurrentViewType == ViewType.THUMBNAIL_VIEW)
			{
				ui_panThumbnailSlider.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// The all/starred buttons show only when the tab area is at least 726 wide.
		/// </summary>
		private void ui_brdTabArea_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.ui_brdTabArea.ActualWidth >= Savescale_allmStarWidth - 4)
			{
				ui_rdbViewAllnStar.Visibility = Visibility.Visible;
			}
			else
			{
				ui_rdbViewAllnStar.Visibility = Visibility.Collapsed;
			}

		}

		/// <summary>
		/// The slider panel hides once its own width drops below 201.
		/// </summary>
		private void ui_panThumbnailSlider_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (ui_panThumbnailSlider.ActualWidth >= Savescale_sliderWidth - 4)
			{
				ui_panThumbnailSlider.Visibility = Visibility.Visible;
			}
			else
			{
				ui_panThumbnailSlider.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// The list background is removed while children animate their moves and restored when the
		/// animation completes; lastListViewBackgournd holds it in between.
		/// </summary>
		private void AnimatedVirtualizingStackPanel_ChildMoveAnimationStarted(object sender, EventArgs e)
		{
			this.lastListViewBackgournd = ui_lsvPhotoList.Background;
			ui_lsvPhotoList.Background = null;
		}

		private void AnimatedVirtualizingStackPanel_ChildMoveAnimationCompleted(object sender, EventArgs e)
		{
			ui_lsvPhotoList.Background = lastListViewBackgournd;
			lastListViewBackgournd = null;
		}

		/// <summary>
		/// Star and All clicks rebuild the drag adorner and, only if the clicked radio button ended
		/// checked, set the view model's starred filter.
		/// </summary>
		private void part_tgb_Star_Click(object sender, RoutedEventArgs e)
		{
			ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
			RadioButton rabtn = sender as RadioButton;
			PhotoManagerVM vm = this.DataContext as PhotoManagerVM;
			if (rabtn != null)
			{
				if (rabtn.IsChecked.Value == true)
				{
					if (vm != null)
					{
						vm.IsStarMarkedView = true;
					}
				}
			}
		}


		private void part_tgb_All_Click(object sender, RoutedEventArgs e)
		{
			ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
			RadioButton rabtn = sender as RadioButton;
			PhotoManagerVM vm = this.DataContext as PhotoManagerVM;
			if (rabtn != null)
			{
				if (rabtn.IsChecked.Value == true)
				{
					if (vm != null)
					{
						vm.IsStarMarkedView = false;
					}
				}
			}
		}

		private Brush lastListViewBackgournd;

		#region Grouping Style Check Related
		/// <summary>
		/// Registers each group header checkbox as it is created and sets its first tick: checked
		/// when every item is selected, otherwise checked only if all of its group's items are.
		/// </summary>
		private void GroupCheckBox_Loaded(object sender, RoutedEventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (groupCheckBoxList == null)
			{
				groupCheckBoxList = new List<CheckBox>();
			}
			groupCheckBoxList.Add(cb);

			if (this.ui_lsvPhotoList.Items.Count == this.ui_lsvPhotoList.SelectedItems.Count)
			{
				cb.IsChecked = true;
			}
			else
			{
				CheckSelectionOfGroupBox(cb);
			}
		}

		private void GroupCheckBox_Unloaded(object sender, RoutedEventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (groupCheckBoxList != null && groupCheckBoxList.Contains(cb))
			{
				groupCheckBoxList.Remove(cb);
			}
		}

		private void GroupCheckBox_Click(object sender, RoutedEventArgs e)
		{
			//실제 체크 박스에만 Event Handling
			CheckBox cb = e.Source as CheckBox;

			if (cb == null) { return; }
			// Checking goes to CheckedGroupCheckBox and unchecking to UncheckedGroupCheckBox.
			if (cb.IsChecked == true)
			{
				CheckedGroupCheckBox(cb);
			}
			else
			{
				UncheckedGroupCheckBox(cb);
			}
		}

		//실제 System 그룹 선택 버튼이 눌려 있을 경우 Group 에 해당하는 CheckBox is Checked Status소스를 가져옴 
		private void CheckedGroupCheckBox(CheckBox cb)
		{
			// Only exactly Ctrl or exactly Shift keeps the existing selection; no modifier, or
			// both together, clears it and unticks every other group box first.
			if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
			{
				// 컨트럴 버튼 또는 쉬프트키가 Down되어 있지 않으면 리스트 뷰 SelectAll 을 통해 다른 Group 체크 상태를 해제함
				this.ui_lsvPhotoList.UnselectAll();
				//다른 체크 박스의 체크 상태는 Unchecked 로 해제함
				if (groupCheckBoxList != null)
				{
					foreach (CheckBox groupCB in groupCheckBoxList)
					{
						if (groupCB != cb)
						{
							groupCB.IsChecked = false;

						}
					}
				}
			}
			//그룹 선택에서 중복되서 컬렉션이 생성되는 경우가 있어 다음과 같이 생성
			CollectionViewGroup cvg = cb.DataContext as CollectionViewGroup;
			if (cvg != null)
			{
				try
				{
					ui_lsvPhotoList.SetSelectedItemsByForce(cvg.Items);
					// UnselectAll above raises SelectionChanged with nothing selected, which
					// unticks every group box, this one included; this ticks it again.
					if (cb.IsChecked == false)
					{
						//리스트 선택 시에도 Group는 체크가 되지만 현재 Group이 잔존할 수 있기 때문에 Checked 상태로 보정
						cb.IsChecked = true;
					}
				}
				catch (Exception ex)
				{
					KiesLogger.Log("GroupCheckBox_Checked : " + ex.ToString());
				}
			}
		}

		/// <summary>
		/// Unticking a group with no modifier while more items are selected than the group holds
		/// narrows the selection to that group and keeps the box ticked: 10 selected and a group of
		/// 4 unticked leaves those 4 selected. Otherwise the group's items leave the selection.
		/// Either way each item's generated container has its check mark updated.
		/// </summary>
		private void UncheckedGroupCheckBox(CheckBox cb)
		{
			CollectionViewGroup cvg = cb.DataContext as CollectionViewGroup;
			if (cvg == null) { return; }
			//Ctrl 키도 Down되지 않았고 다른 Photos가 선택되어 있는 상태에서 선택된 Group를 체크 해제 했을때는 전체 리스트 중에서 선택된 리스트를 해당 Group 영역만 선택
			//이하(else) 경우는 선택된 리스트 중에서 해당 Group 영역을 해제 시킴
			if (Keyboard.Modifiers == (ModifierKeys.None)
				&& ui_lsvPhotoList.SelectedItems.Count > cvg.ItemCount)
			{
				ui_lsvPhotoList.SelectedItems.Clear();
				foreach (DataRowView data in cvg.Items)
				{
					ui_lsvPhotoList.SelectedItems.Add(data);
					cb.IsChecked = true;
					MultiDragListViewItem film = this.ui_lsvPhotoList.ItemContainerGenerator.ContainerFromItem(data) as MultiDragListViewItem;
					if (film != null)
					{
						film.IsItemChecked = true;
					}
				}
			}
			else
			{
				foreach (DataRowView data in cvg.Items)
				{
					ui_lsvPhotoList.SelectedItems.Remove(data);
					MultiDragListViewItem film = this.ui_lsvPhotoList.ItemContainerGenerator.ContainerFromItem(data) as MultiDragListViewItem;
					if (film != null)
					{
						film.IsItemChecked = false;
					}
				}
			}
		}

		/// <summary>
		/// Clicks on a group checkbox are left to its Click handler. Any other mouse-up recomputes
		/// every group box from the selection, or with nothing selected runs UncheckedGroupCheckBox
		/// for each, which clears the item check marks of every group.
		/// </summary>
		private void ui_lsvPhotoList_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is CheckBox)
			{
				CheckBox originCheckBox = e.OriginalSource as CheckBox;
				if (originCheckBox != null && originCheckBox.DataContext is CollectionViewGroup)
				{
					return;
				}
			}
			if (this.ui_lsvPhotoList.SelectedItems.Count > 0 && this.groupCheckBoxList != null)
			{
				foreach (CheckBox cb in groupCheckBoxList)
				{
					CheckSelectionOfGroupBox(cb);
				}
			}
			else if (this.groupCheckBoxList != null)
			{
				foreach (CheckBox cb in groupCheckBoxList)
				{
					UncheckedGroupCheckBox(cb);
				}
			}
		}
		#endregion

		/// <summary>
		/// In thumbnail view a press anywhere on the list gives it keyboard focus.
		/// </summary>
		private void ui_lsvPhotoList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ui_lsvPhotoList != null && this.ui_lsvPhotoList.CurrentViewType == ViewType.THUMBNAIL_VIEW)
			{
				this.ui_lsvPhotoList.Focus();
			}
		}
		private void ui_lsvPhotoList_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this.ui_lsvPhotoList != null && this.ui_lsvPhotoList.CurrentViewType == ViewType.THUMBNAIL_VIEW)
			{
				return;
			}

			KeyEventArgs eventArg = e;
			if (eventArg != null)
			{
				if (eventArg.Key == Key.Return) { return; }
				if (eventArg.Key == Key.Space) { return; }
				if (eventArg.Key == Key.Right) { return; }
				if (eventArg.Key == Key.End) { return; }
			}
		}

		/// <summary>
		/// Column clicks replace the stored sort only in list view; an empty sort name is ignored.
		/// </summary>
		private void ui_lsvList_SortChangedEvent(object sender, SortableListView.SortMember e)
		{
			//List View에서 Column을 Click했을때 호출 됩니다.
			if (e.SortName.Length <= 0) { return; }

			if (this.ui_lsvPhotoList.CurrentViewType == ViewType.LIST_VIEW)
			{
				ListSortType = e;
			}
		}

		/// <summary>
		/// When the list becomes enabled while visible, it takes focus again.
		/// </summary>
		void ui_lsvPhotoList_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is bool && (bool)e.NewValue == true)
			{
				ListView view = sender as ListView;

				if (view != null && view.IsVisible && view.IsEnabled)
				{
					view.Focus();
				}
			}
		}

		void ui_lsvPhotoList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The view model acts on the photos selected here (open, slide show, information, turn).
			PhotoManagerVM selectionVM = this.DataContext as PhotoManagerVM;
			if (selectionVM != null)
			{
				selectionVM.SelectedItems = this.ui_lsvPhotoList.SelectedItems;
				selectionVM.SelectedItem = this.ui_lsvPhotoList.SelectedItem;
			}

			// The group boxes are then synced: nothing selected unticks all, everything selected
			// ticks all, and when items were removed each ticked box is unticked if any of its
			// items is no longer selected. Additions that do not complete a group are left to the
			// mouse-up handler.
			if (this.groupCheckBoxList == null) { return; }

			if (this.ui_lsvPhotoList.SelectedItems != null)
			{
				if (this.ui_lsvPhotoList.SelectedItems.Count == 0)
				{
					foreach (CheckBox checkbox in groupCheckBoxList)
					{
						checkbox.IsChecked = false;
					}
				}
				else if (this.ui_lsvPhotoList.SelectedItems.Count == this.ui_lsvPhotoList.Items.Count)
				{
					foreach (CheckBox checkbox in groupCheckBoxList)
					{
						checkbox.IsChecked = true;
					}
				}
				else if (e.RemovedItems != null && e.RemovedItems.Count > 0)
				{
					foreach (CheckBox checkbox in groupCheckBoxList)
					{
						if (checkbox.IsChecked == true)
						{
							CollectionViewGroup cvg = checkbox.DataContext as CollectionViewGroup;
							if (cvg != null)
							{
								// Stays true only while every item of the group is selected; the
								// loop stops at the first one that is not.
								bool bChecked = true;

								foreach (object item in cvg.Items)
								{
									bChecked = this.ui_lsvPhotoList.SelectedItems.Contains(item);

									if (!bChecked)
									{
										break;
									}
								}
								if ((bool)checkbox.IsChecked != bChecked)
								{
									checkbox.IsChecked = bChecked;
								}
							}
						}
					}
				}
			}
		}
		#region Wholeselection 변경시 저장된 정보를 사진 으로 호출시 스크롤 위치를 잡기 위한 코드
		// ＝＝＝＝＝＝ 가장 큰 인덱스 구하기 ＝＝＝＝＝＝
		private int GetHighestIndexFromSelectedItems()
		{
			// Largest position in Items of any selected item, or 0 with no selection: items at 3,
			// 7 and 5 give 7. An item not found gives -1, which never beats the starting 0, and an
			// exception during the scan is logged and the highest index so far returned.
			if (this.ui_lsvPhotoList.SelectedItems != null && this.ui_lsvPhotoList.SelectedItems.Count > 0)
			{
				int n = 0;

				try
				{
					IEnumerator etor = this.ui_lsvPhotoList.SelectedItems.GetEnumerator();

					while (etor.MoveNext())
					{
						int i = this.ui_lsvPhotoList.Items.IndexOf(etor.Current);

						if (n < i)
							n = i;
					}
				}
				catch (Exception ex)
				{
					KiesLogger.Log(ex.Message);
				}

				return n;
			}
			else
				return 0;
		}
		#endregion
		#region Wholeselection 변경시 저장된 정보를 저장하기 위한 코드
		/// <summary>
		/// Writes the list sort as direction text then column name, the order the constructor reads
		/// back, and saves the settings at once.
		/// </summary>
		public void SavePhotoSortMember()
		{
			if (Settings.Default.PhotoSortedItemListTemp == null)
			{
				Settings.Default.PhotoSortedItemListTemp = new ArrayList();
			}
			else
			{
				Settings.Default.PhotoSortedItemListTemp.Clear();
			}
			Settings.Default.PhotoSortedItemListTemp.Add(this.ListSortType.SortDirection.ToString());
			Settings.Default.PhotoSortedItemListTemp.Add(this.ListSortType.SortName);
			Settings.Default.Save();
		}
		#endregion

		#region "View Delete"

		/// <summary>
		/// Undoes state that outlives this instance: the Loaded hook, so a later load attaches no
		/// handlers; the one-time table handler if still attached; the static current drag item;
		/// the shared ItemsSourceUpdater; and the shared GridView's columns.
		/// </summary>
		public void DeleteView()
		{
			this.Loaded -= new RoutedEventHandler(PhotoManagerView_Loaded);

			if (IsItemsTableEventUsed)
			{
				var vm = this.DataContext as PhotoManagerVM;
				if (vm != null)
				{
					if (vm.ItemsTable != null && vm.ItemsTable.DefaultView != null)
					{
						vm.ItemsTable.DefaultView.ListChanged -= new ListChangedEventHandler(DefaultView_ListChanged);
					}
				}
			}
			//Note: DropCursorAdorner가 VisualTree에 상주하는 문제가 있어서 다음의 구문을 추가(DropCursorAdorner 내부에서 IsPhotoPage의 Binding 문제)
			MultiDragListViewItem.CurrentItem = null;
			ItemsSourceUpdater.Instance.Dispose();
			if (_view != null && _view.Columns != null)
			{
				_view.Columns.Clear();
			}

			// Runs before _view is nulled, because RemoveEventHandler reads the view property,
			// which would otherwise create a new empty GridView and detach from that one instead.
			this.RemoveEventHandler();
			_view = null;
		}
		#endregion

		#region Common Functions.

		/// <summary>
		/// Ticks a group box only when every item of its group is selected. A group larger than the
		/// selection cannot be, so it is unticked without scanning: a group of 5 with 3 selected is
		/// unticked at once.
		/// </summary>
		private void CheckSelectionOfGroupBox(CheckBox checkbox)
		{
			CollectionViewGroup cvg = checkbox.DataContext as CollectionViewGroup;
			if (cvg != null)
			{
				if (cvg.ItemCount <= this.ui_lsvPhotoList.SelectedItems.Count)
				{
					bool bCheck = true;
					foreach (object data in cvg.Items)
					{
						if (!this.ui_lsvPhotoList.SelectedItems.Contains(data))
						{
							bCheck = false;
							break;
						}
					}
					if (checkbox.IsChecked != bCheck)
					{
						checkbox.IsChecked = bCheck;
					}

				}
				else
				{
					checkbox.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Depth-first search of the visual tree: each child is tested, then its own subtree,
		/// before the next sibling, and the first match is returned, or null when none is found.
		/// </summary>
		private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
		{
			T child = default(T);
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; i++)
			{
				Visual visual = (Visual)VisualTreeHelper.GetChild(parent, i);
				child = visual as T;
				if (child == null)
				{
					child = GetVisualChild<T>(visual);
				}
				if (child != null)
				{
					break;
				}
			}
			return child;
		}

		#endregion

		#region PhotoGroupControlEvent

		/// <summary>
		/// Switches the list between its two styles and does nothing while the empty-data view is
		/// visible. List view clears grouping and sorting on the shared CollectionViewSource and
		/// queues the column sort and overlay virtualization set-up; thumbnail view adds the
		/// thumbnail group style, rebuilds grouping and turns overlay virtualization off. Both end
		/// by checking whether the slider fits.
		/// </summary>
		private void ChangeListType(ViewType listViewKind)
		{
			if (this.ui_grdEmptyView.Visibility == Visibility.Visible)
				return;

			ui_rdb_List.IsChecked = false;
			ui_rdb_Thumbnail.IsChecked = false;

			if (listViewKind == ViewType.LIST_VIEW)
			{
				Style listViewStyle = this.FindResource("stl_mdlPhotoListView") as Style;
				if (listViewStyle != null)
				{
					this.ui_lsvPhotoList.Style = listViewStyle;

					CollectionViewSource cvs = this.FindResource("groupingSource") as CollectionViewSource;
					if (cvs != null)
					{
						cvs.GroupDescriptions.Clear();
						cvs.SortDescriptions.Clear();
					}
				}

				if (!ShowDuplicated)
				{
					ui_rdb_List.IsChecked = true;
				}

				// Queued at Render priority, so the sort and overlay set-up run after the current
				// work has finished rather than inside it.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
				{
					this.ui_lsvPhotoList.Sort(ListSortType, this.ui_lsvPhotoList);
					ListViewOverlayVirtualizerHelper.SetUpdater(this.ui_lsvPhotoList, ItemsSourceUpdater.Instance);
					ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(this.ui_lsvPhotoList, true);
					this.ui_OverLayListView.UpdatePartView();
				}));
				ui_FunctionArea_SizeChanged(null, null);
			}
			else
			{
				Style thumbnailViewStyle = this.FindResource("stl_mdlPhotoThumbnailView") as Style;
				if (thumbnailViewStyle != null)
				{
					this.ui_lsvPhotoList.Style = thumbnailViewStyle;
				}

				this.ui_rdb_Thumbnail.IsChecked = true;

				GroupStyle gs = this.FindResource("groupStyle_Thumbnail") as GroupStyle;
				if (gs != null)
				{
					this.ui_lsvPhotoList.GroupStyle.Add(gs);
				}

				// ChangeGroupDescription checks the saved view type, not the kind passed here,
				// before grouping.
				ChangeGroupDescription();
				ListViewOverlayVirtualizerHelper.SetIsOverlayVirtualization(this.ui_lsvPhotoList, false);
				ui_FunctionArea_SizeChanged(null, null);
			}
		}

		/// <summary>
		/// Rebuilds thumbnail grouping from GroupingType and SortType. DeferRefresh makes the view
		/// refresh once when the block ends instead of after each change. All grouping radio
		/// buttons are cleared, then one group description plus a sort on the same property are
		/// added and that kind's button checked; for None nothing is added and no button checked.
		/// The drag adorner is rebuilt after the refresh.
		/// </summary>
		private void ChangeGroupDescription()
		{
			if ((ViewType)Settings.Default.PhotoListViewType == ViewType.LIST_VIEW)
			{
				return;
			}

			CollectionViewSource cvs = this.FindResource("groupingSource") as CollectionViewSource;
			if (cvs != null)
			{
				using (cvs.DeferRefresh())
				{
					cvs.GroupDescriptions.Clear();
					cvs.SortDescriptions.Clear();

					this.ui_rdbDate.IsChecked = false;
					this.ui_rdbMonth.IsChecked = false;
					this.ui_rdbYear.IsChecked = false;
					this.ui_rdbTag.IsChecked = false;
					this.ui_rdbFolder.IsChecked = false;

					if (this.GroupingType == PhotoGroupingKind.Day)
					{
						cvs.GroupDescriptions.Add(new PropertyGroupDescription("DatePictured", this.DayConverter));
						cvs.SortDescriptions.Add(new SortDescription("DatePictured", SortType));
						this.ui_rdbDate.IsChecked = true;
					}
					else if (this.GroupingType == PhotoGroupingKind.Month)
					{
						cvs.GroupDescriptions.Add(new PropertyGroupDescription("DatePictured", this.MonthConverter));
						cvs.SortDescriptions.Add(new SortDescription("DatePictured", SortType));
						this.ui_rdbMonth.IsChecked = true;
					}
					else if (this.GroupingType == PhotoGroupingKind.Year)
					{
						cvs.GroupDescriptions.Add(new PropertyGroupDescription("DatePictured", this.YearConverter));
						cvs.SortDescriptions.Add(new SortDescription("DatePictured", SortType));
						this.ui_rdbYear.IsChecked = true;
					}
					else if (this.GroupingType == PhotoGroupingKind.Tag)
					{
						cvs.GroupDescriptions.Add(new PropertyGroupDescription("Keyword"));
						cvs.SortDescriptions.Add(new SortDescription("Keyword", SortType));
						this.ui_rdbTag.IsChecked = true;
					}
					else if (this.GroupingType == PhotoGroupingKind.Folder)
					{
						cvs.GroupDescriptions.Add(new PropertyGroupDescription("FilePath", this.FolderConverter));
						cvs.SortDescriptions.Add(new SortDescription("FilePath", SortType));
						this.ui_rdbFolder.IsChecked = true;
					}
				}
				this.ui_lsvPhotoList.CreateGroupTilePanelDragAdorner();
			}
		}

		#endregion
	}
}
