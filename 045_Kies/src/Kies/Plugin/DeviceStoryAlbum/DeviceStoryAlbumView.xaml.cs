/*
 * Code-behind for a user control that hosts a sortable list view and takes its orders from a view
 * model through three two-way-bound dependency properties. On its first Loaded it picks a
 * column-set mode from the view model's connection mode, restores a saved sort (direction and
 * column name) from application settings, binds UIUpdate, UseViewEMemoryType and AddFileFinished,
 * and queues the first sort at ContextIdle priority. After that the view model drives the view by
 * setting those properties: UIUpdate refreshes and re-sorts the list, MusicAddFinish focuses it,
 * and UseViewEMemoryType checks the matching memory radio button. Sort changes made in the list
 * view are kept in ListSortType, and SaveDeviceStoryAlbumSortMember writes them back to settings
 * when a caller invokes it.
 */
using Kies.UI.Controls;
using Kies.Plugin.DeviceStoryAlbum.Properties;
using Kies.Plugin.DeviceCommonLib;
using Kies.UI.Util.Behaviors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Kies.Interface.Device;
using Kies.UI.Util;
using System.Windows.Interop;
using Kies.MVVM;
using System.Windows.Data;
using System.Windows.Shell;
using System.Collections;
using Kies.Interface;

namespace Kies.Plugin.DeviceStoryAlbum
{
    public partial class DeviceStoryAlbumView : UserControl
    {
        /// <summary>
        /// Local mode that picks the column set; Loaded maps Kies.Interface.Device.ConnectionMode
        /// onto these three values.
        /// </summary>
        enum ConnectionMode
        {
            General,
            FENLEVEL,
            MTP,
        };
        private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();

        ConnectionMode connType = ConnectionMode.General;

        private int currentHederIndex = 0;

        /// <summary>
        /// The sort in effect: seeded from settings in Loaded, replaced by
        /// ui_lsvList_SortChangedEvent, applied by SortUpdate and persisted by
        /// SaveDeviceStoryAlbumSortMember.
        /// </summary>
        private SortableListView.SortMember ListSortType;

        /// <summary>
        /// Lets the setup in Loaded run once, because WPF raises Loaded again each time the control
        /// re-enters the visual tree.
        /// </summary>
        private bool bLoad = false;
        /// <summary>
        /// Holds the list view's background while a child move animation runs so it can be restored
        /// when the animation completes.
        /// </summary>
        private Brush lastListViewBackgournd = null;

        public DeviceStoryAlbumView()
        {
            this.InitializeComponent();

            this.Loaded += MusicManagerView_Loaded;
            ui_listview.Items.CurrentChanged += new EventHandler(Items_CurrentChanged);
            ui_listview.LayoutUpdated += ui_listview_LayoutUpdated;
        }

        /// <summary>
        /// Stores the sort as two entries, the direction string at index 0 and the column name at
        /// index 1, which is the layout Loaded reads back. Clearing first makes a second save
        /// replace the entries rather than append to them. Example: descending by Artist is stored
        /// as "Descending", "Artist".
        /// </summary>
        public void SaveDeviceStoryAlbumSortMember()
        {
            if (Settings.Default.DeviceMusicSortedItemListTemp == null)
            {
                Settings.Default.DeviceMusicSortedItemListTemp = new ArrayList();
            }
            else
            {
                Settings.Default.DeviceMusicSortedItemListTemp.Clear();
            }

            Settings.Default.DeviceMusicSortedItemListTemp.Add(ListSortType.SortDirection.ToString());
            Settings.Default.DeviceMusicSortedItemListTemp.Add(ListSortType.SortName);
            Settings.Default.Save();
        }

        /// <summary>
        /// Bound two-way to the view model's AddFileFinished in Loaded.
        /// </summary>
        public static readonly DependencyProperty MusicAddFinishProperty = DependencyProperty.Register("MusicAddFinish", typeof(Boolean), typeof(DeviceStoryAlbumView), new PropertyMetadata(false, MusicAddFinishPropertyChanged));

        private static void MusicAddFinishPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceStoryAlbumView p = o as DeviceStoryAlbumView;

            if (p != null && p.MusicAddFinish)
            {
                // Writing false re-enters this callback, where the MusicAddFinish check stops it.
                // The false also flows back through the binding, so the next true counts as a
                // change and fires the callback again.
                p.MusicAddFinish = false;
                p.ui_listview.Focus();
            }
        }

        public Boolean MusicAddFinish
        {
            get { return (Boolean)GetValue(MusicAddFinishProperty); }
            set { SetValue(MusicAddFinishProperty, value); }
        }

        /// <summary>
        /// One-shot trigger bound two-way to the view model's UIUpdate; UIUpdatetBack resets it
        /// after acting.
        /// </summary>
        public static readonly DependencyProperty UIUpdateProperty = DependencyProperty.Register("UIUpdate", typeof(Boolean), typeof(DeviceStoryAlbumView), new PropertyMetadata(false, UIUpdateCall));

        private static void UIUpdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceStoryAlbumView p = o as DeviceStoryAlbumView;

            if (p != null)
            {
                p.UIUpdatetBack();
            }
        }
        public Boolean UIUpdate
        {
            get { return (Boolean)GetValue(UIUpdateProperty); }
            set { SetValue(UIUpdateProperty, value); }
        }
        public void UIUpdatetBack()
        {
            // Acts only on true, so the reset to false below re-enters through UIUpdateCall and
            // does nothing.
            if (UIUpdate)
            {
                ui_listview.Items.Refresh();

                ui_listview.UpdateLayout();

                // SortUpdate dispatches again at ContextIdle, so the re-sort runs only after the
                // refreshed items and any pending layout and render work have been processed.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                {
                    SortUpdate();
                }));

                UIUpdate = false;
            }
        }

        /// <summary>
        /// The change callback fires only when the value actually changes, so a bound value equal
        /// to the Total default does not run UseViewEMemoryTypeBack.
        /// </summary>
        public static readonly DependencyProperty UseViewEMemoryTypeProperty = DependencyProperty.Register("UseViewEMemoryType",
            typeof(EMemoryType),
            typeof(DeviceStoryAlbumView),
            new PropertyMetadata(EMemoryType.Total, UseViewEMemoryTypeCall));

        private static void UseViewEMemoryTypeCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceStoryAlbumView p = o as DeviceStoryAlbumView;

            if (p != null)
            {
                p.UseViewEMemoryTypeBack();
            }
        }
        public EMemoryType UseViewEMemoryType
        {
            get { return (EMemoryType)GetValue(UseViewEMemoryTypeProperty); }
            set { SetValue(UseViewEMemoryTypeProperty, value); }
        }

        #region EventHandler
        /// <summary>
        /// Mirrors the view model's memory type onto the matching radio button. Each button is set
        /// only when IsChecked is exactly false, so a null (indeterminate) state is left as it is.
        /// Memory types other than the five listed change nothing.
        /// </summary>
        public void UseViewEMemoryTypeBack()
        {
            EMemoryType eMemoryType = UseViewEMemoryType;

            switch (eMemoryType)
            {
                case EMemoryType.Total:
                    if (ui_rdb_Total.IsChecked == false)
                    {
                        ui_rdb_Total.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal:
                    if (ui_rdb_Internal.IsChecked == false)
                    {
                        ui_rdb_Internal.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal2:
                    if (ui_rdb_Internal_2.IsChecked == false)
                    {
                        ui_rdb_Internal_2.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal3:
                    if (ui_rdb_Internal_3.IsChecked == false)
                    {
                        ui_rdb_Internal_3.IsChecked = true;
                    }
                    break;
                case EMemoryType.External:
                    if (ui_rdb_external_1.IsChecked == false)
                    {
                        ui_rdb_external_1.IsChecked = true;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Applies ListSortType at ContextIdle priority so the sort runs after pending layout and
        /// rendering.
        /// </summary>
        private void SortUpdate()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
               {
                   ui_listview.Sort(ListSortType, ui_listview);
               }));
        }

        private void MusicManagerView_Loaded(object sender, RoutedEventArgs e)
        {
            if (bLoad == false)
            {
                bLoad = true;
            }
            else
            {
                return;
            }

            // If DataContext is not yet a DeviceStoryAlbumViewVM when Loaded fires, connType falls
            // back to General.
            DeviceStoryAlbumViewVM viewmodel2 = DataContext as DeviceStoryAlbumViewVM;

            if (viewmodel2 != null)
            {
                // MTP, General, MTPMTP and APPAOAMTP all share the MTP column set. Only FENLEVEL gets
                // its own set, and any other mode, or a missing view model, uses General.
                if (viewmodel2.getConMode() == Kies.Interface.Device.ConnectionMode.FENLEVEL)
                {
                    connType = ConnectionMode.FENLEVEL;
                }

                else if (viewmodel2.getConMode() == Kies.Interface.Device.ConnectionMode.MTP || viewmodel2.getConMode() == Kies.Interface.Device.ConnectionMode.General ||
                    viewmodel2.getConMode() == Kies.Interface.Device.ConnectionMode.MTPMTP || viewmodel2.getConMode() == Kies.Interface.Device.ConnectionMode.APPAOAMTP)
                {
                    connType = ConnectionMode.MTP;
                }
                else
                {
                    connType = ConnectionMode.General;
                }
            }
            else
            {
                connType = ConnectionMode.General;
            }

            InitMusicListView();

            // Starts in the list view, which is the only view type where
            // ui_lsvList_SortChangedEvent records sort changes.
            ui_rdbList.IsChecked = true;

            //for reset sort type from view.
            List<string> list = new List<string>();
            list.Add("Title");
            list.Add("Artist");
            list.Add("Album");

            // Reads the two entries written by SaveDeviceStoryAlbumSortMember. Any stored
            // direction other than "Ascending" gives Descending, and a null entry falls back to
            // Ascending or to Title. Example: a saved list of "Descending", "Album" restores Album
            // descending, and with no saved list the sort is Title ascending.
            if (Settings.Default.DeviceMusicSortedItemListTemp != null)
            {
                if (Settings.Default.DeviceMusicSortedItemListTemp[0] != null)
                {
                    if (Settings.Default.DeviceMusicSortedItemListTemp[0].ToString() == "Ascending")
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

                if (Settings.Default.DeviceMusicSortedItemListTemp[1] != null)
                {
                    ListSortType.SortName = Settings.Default.DeviceMusicSortedItemListTemp[1].ToString();
                }
                else
                {
                    ListSortType.SortName = "Title";
                }
            }
            else
            {
                ListSortType.SortDirection = ListSortDirection.Ascending;
                ListSortType.SortName = "Title";
            }

            // Set after both branches, so every path ends with the UserCustomize level and the
            // Title, Artist, Album base list.
            ListSortType.SortLevel = SortKind.UserCustomize;
            ListSortType.BaseSortList = list;

            //UI에 강제 업데이트를 요구하는 DependencyProperty 등록
            Binding uiUpdate_Binding = new Binding("UIUpdate");
            uiUpdate_Binding.Mode = BindingMode.TwoWay;
            this.SetBinding(UIUpdateProperty, uiUpdate_Binding);

            Binding useViewEMemoryType_Binding = new Binding("UseViewEMemoryType");
            useViewEMemoryType_Binding.Mode = BindingMode.TwoWay;
            this.SetBinding(UseViewEMemoryTypeProperty, useViewEMemoryType_Binding);

            Binding musicAddFinish_Binding = new Binding("AddFileFinished");
            musicAddFinish_Binding.Mode = BindingMode.TwoWay;
            this.SetBinding(MusicAddFinishProperty, musicAddFinish_Binding);

            // The first sort is queued at ContextIdle. If the restored sort throws for any reason,
            // the list is sorted by Title ascending instead.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
               {
                   try
                   {
                       ui_listview.Sort(ListSortType, ui_listview);
                   }
                   catch
                   {
                       ui_listview.Sort("Title", ListSortDirection.Ascending);
                   }
               }));
        }

        private void ui_listview_LayoutUpdated(object sender, EventArgs e)
        {
        }

        private void Items_CurrentChanged(object sender, EventArgs e)
        {
        }

        private void InitMusicListView()
        {
        }

        /// <summary>
        /// A context menu taken from resources is not part of the visual tree and does not inherit
        /// DataContext, so the new context is copied onto it to keep its bindings pointing at the
        /// same view model.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ContextMenu cMenu = base.FindResource("ctm_MusicManager") as ContextMenu;
            if (cMenu != null)
            {
                cMenu.DataContext = e.NewValue;
            }
        }

        private void SelectAllMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            if (menu != null)
            {
                var dataContext = menu.DataContext;
            }
        }

        private void ui_lsvList_SortChangedEvent(object sender, SortableListView.SortMember e)
        {
            // An empty sort name is ignored, so ListSortType keeps the previous sort.
            if (e.SortName.Length <= 0)
                return;

            // The sort is remembered only in the list (raw-data) view, so sorts made in other view types
            // are neither restored nor saved.
            if (ui_listview.CurrentViewType == ViewType.LIST_VIEW)
            {
                ListSortType = e;
            }
        }

        #region Others
        /// <summary>
        /// The header check box selects or clears every row; an unchecked or null state both lead
        /// to UnselectAll.
        /// </summary>
        private void ListViewHeader_Click(object sender, RoutedEventArgs e)
        {
            CheckBox headerCheckBox = sender as CheckBox;
            if (headerCheckBox != null)
            {
                if (headerCheckBox.IsChecked == true)
                {
                    this.ui_listview.SelectAll();
                }
                else
                {
                    this.ui_listview.UnselectAll();
                }
            }
        }
        #endregion //Others

        private void ui_listview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ui_List_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focuses the list only when it has just become enabled and is also visible.
            if (e.NewValue is bool && (bool)e.NewValue == true)
            {
                ListView lv = sender as ListView;
                if (lv != null)
                {
                    if (lv.IsVisible && lv.IsEnabled)
                        lv.Focus();
                }
            }
        }

        /// <summary>
        /// Started and Completed work as a pair: Completed puts back whatever brush Started saved,
        /// then clears the saved value.
        /// </summary>
        private void AnimatedPanel_ChildMoveAnimationStarted(object sender, EventArgs e)
        {
            lastListViewBackgournd = ui_listview.Background;
            ui_listview.Background = null;
        }

        private void AnimatedPanel_ChildMoveAnimationCompleted(object sender, EventArgs e)
        {
            ui_listview.Background = lastListViewBackgournd;
            lastListViewBackgournd = null;
        }
    }
}
