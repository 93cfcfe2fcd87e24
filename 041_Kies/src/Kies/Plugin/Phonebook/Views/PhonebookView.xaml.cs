/*
 * Drives a contacts view with a list, a resizable detail column (pnlRichInfo) and two toolbars,
 * one for the device and one for local files. Event handlers are attached when the view loads and
 * detached on unload or in RemoveView. Many entry points (toggle, double click, Enter, new or
 * edit) open or close the detail column through ShowDetailedView. That method starts a
 * BackgroundWorker, which waits 300 ms and then runs a 300 ms width animation on the UI thread.
 * The toolbar size handlers collapse or restore toolbar parts depending on the free width. The
 * fields savedLength, gla and the cached part widths are shared between the animation, splitter
 * and toolbar code. Dependency properties bound to the DataContext carry the current service, a
 * tab-refresh flag and a calendar-reset flag, and their callbacks push selection into the account
 * and service lists or into the edit view's date pickers.
 */
using System;
using System.IO;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Threading;
using System.Windows.Data;

using Kies.UI.Controls;
using Kies.UI.Util;
using Phonebook.Properties;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class PhonebookView : UserControl
    {
        /// <summary>
        /// RemoveView empties this GridView's columns and sets the field to null.
        /// </summary>
        private GridView _backUpGridView = new GridView();
       
        /// <summary>
        /// Defaults to false. OnPhonebookViewLoaded binds it two-way to
        /// ContentViewModel.IsNewSoResetCalendar on the DataContext of that moment, so a change in
        /// either direction runs OnResetCalendarNowChanged.
        /// </summary>
        public static DependencyProperty ResetCalendarNowProperty = DependencyProperty.Register(
         "ResetCalendarNow", typeof(bool), typeof(PhonebookView), new PropertyMetadata(false, new PropertyChangedCallback(PhonebookView.OnResetCalendarNowChanged)));

        public bool ResetCalendarNow
        {
            get
            {
                return (bool)GetValue(ResetCalendarNowProperty);
            }
            set
            {
                SetValue(ResetCalendarNowProperty, value);
            }
        } 

        /// <summary>
        /// The one width animation for the detail column. ShowDetailedView creates it on first use
        /// and subscribes gla_Completed. Unload and RemoveView detach that handler and set the
        /// field to null, so the next open or close builds a new one.
        /// </summary>
        private ColumnDefinitionAnimation gla;
        /// <summary>
        /// Direction of the animation now running: true while opening, false while closing.
        /// gla_Completed reads it to pick the final width and MinWidth.
        /// </summary>
        private bool isNotShowingRichInfo;
        /// <summary>
        /// Width the detail column reopens at. Closing sets it, so does the end of a splitter drag
        /// and every toolbar layout pass. While it is Auto or has a value of 0, opening uses 328
        /// instead.
        /// </summary>
        private GridLength savedLength;

        /// <summary>
        /// Created on the first ShowDetailedView call. While it is busy, further open or close
        /// requests are dropped.
        /// </summary>
        private BackgroundWorker bgwAnimation;

        /// <summary>
        /// Set to true just before the worker starts and back to false in RunWorkerCompleted. While
        /// it is true, a close request returns at once.
        /// </summary>
        private bool _isShowRichInfoIsRunning;

        /// <summary>
        /// Stays false until OnTabSelected has run once. Until then, an IService change is ignored
        /// by OnTabSelected.
        /// </summary>
        private bool _isLoadedFlag;

        /// <summary>
        /// Opens the detail column only when its width is 0. A column that is already open is left
        /// as it is.
        /// </summary>
        private void DoubleClickedPhonebookListViewOpenRichInfo(object sender, RoutedEventArgs e)
        {
            if (this.pnlRichInfo.Width.Value == 0)
            {
                ShowDetailedView(true);
            }
        }

        /// <summary>
        /// Copies the new bool to each visible date picker in the edit view. The edit view is found
        /// by name and each picker is found by name inside it. A missing or hidden picker is
        /// skipped. An exception while setting one picker is swallowed, so the other picker is
        /// still handled.
        /// </summary>
        public static void OnResetCalendarNowChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PhonebookView pv = obj as PhonebookView;
            if (pv != null && args.NewValue is bool)
            {
                // FindName looks in this view's namescope. If the edit view is not found there,
                // nothing happens.
                PhonebookEditView editView = pv.FindName("uc_PhonebookEditView") as PhonebookEditView;
                if (editView != null)
                {
                    Kies.UI.Controls.DatePicker birth = editView.FindName("ui_tbxDateData1") as Kies.UI.Controls.DatePicker;
                    if (birth != null && birth.Visibility == Visibility.Visible)
                    {
                        try
                        {
                            if ((bool)args.NewValue)
                            {
                                birth.ResetCalendarNow = true;
                            }
                            else
                            {
                                birth.ResetCalendarNow = false;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Handled on its own, whatever happened with the birth picker above.
                    Kies.UI.Controls.DatePicker anniversary = editView.FindName("ui_tbxAnniversaryData") as Kies.UI.Controls.DatePicker;
                    if (anniversary != null && anniversary.Visibility == Visibility.Visible)
                    {
                        try
                        {
                            if ((bool)args.NewValue)
                            {
                                anniversary.ResetCalendarNow = true;
                            }
                            else
                            {
                                anniversary.ResetCalendarNow = false;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On a run where the stored setting IsDetailViewGuidedForTheFirstTime is false, the
        /// constructor hooks CurrentChanged so that the first selection opens the detail column. It
        /// then saves the flag as true at once, so later runs skip this. Loaded and Unloaded are
        /// hooked last, and the toggle starts checked.
        /// </summary>
        public PhonebookView(string deviceName)
        {
            InitializeComponent();
            DeviceName = deviceName;
            if (global::Phonebook.Properties.Settings.Default.IsDetailViewGuidedForTheFirstTime == false)
            {
                // OnItemsCurrentChanged later swaps this for a one-time SelectionChanged handler
                // and removes itself.
                this.uc_ListView.lsvOne.Items.CurrentChanged += new System.EventHandler(OnItemsCurrentChanged);

                global::Phonebook.Properties.Settings.Default.IsDetailViewGuidedForTheFirstTime = true;
                global::Phonebook.Properties.Settings.Default.Save();
            }

            // Loaded attaches the child handlers and Unloaded detaches them, so each load and
            // unload pair leaves no extra subscriptions.
            this.Loaded += new RoutedEventHandler(OnPhonebookViewLoaded);
            this.Unloaded += new RoutedEventHandler(OnPhonebookViewUnloaded);

            // ShowDetailedView also sets IsChecked to true when it closes the column, so the
            // toggle starts in the state that means closed.
            this.TgbRichInfo.IsChecked = true;           
        }

        private void OnCloseServiceButtonClick(object sender, RoutedEventArgs e)
        {
            ShowDetailedView(false);
        }

        /// <summary>
        /// Attaches every child event handler that OnPhonebookViewUnloaded and RemoveView later
        /// detach, builds the three bindings and runs one toolbar layout pass.
        /// </summary>
        void OnPhonebookViewLoaded(object sender, RoutedEventArgs e)
        {
            this.uc_ListView.lsvOne.PreviewMouseDoubleClick += new MouseButtonEventHandler(lsvOne_PreviewMouseDoubleClick);
            this.uc_ListView.lsvOne.PreviewKeyDown += new KeyEventHandler(OnLsvOnePreviewKeyDown);
            uc_ListView.SizeChanged += new SizeChangedEventHandler(OnUcListViewSizeChanged);
            // Context-menu add and edit, and both new-contact buttons, all go to
            // OnNewContactsButtonClick, which opens the detail column if it is closed.
            uc_ListView.ContextMenuAddNewItemClicked += new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            uc_ListView.ContextMenuEditItemClicked += new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            // The list and group radio buttons share one handler. All view radio buttons end in
            // CheckToolBarSize, because switching views changes the toolbar width available.
            ui_rdbListView.Checked += new RoutedEventHandler(OnRdbListViewChecked);
            ui_rbdGroupdView.Checked += new RoutedEventHandler(OnRdbListViewChecked);
            ui_rdbCardView.Checked += new RoutedEventHandler(OnRdbCardViewChecked);
            ui_rdbMergeView.Checked += new RoutedEventHandler(OnMergeViewChecked);

            ui_LoaclrdbListView.Checked += new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrbdGroupdView.Checked += new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrdbCardView.Checked += new RoutedEventHandler(OnRdbCardViewChecked);
            ui_LoaclrdbMergeView.Checked += new RoutedEventHandler(OnMergeViewChecked);
            TgbRichInfo.Click += new RoutedEventHandler(OnToggleButtonClick);
            GetFromPcButton.IsVisibleChanged += new DependencyPropertyChangedEventHandler(GetFromPcButton_IsVisibleChanged);
            OpenPCFile.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OpenPCFile_IsVisibleChanged);
            NewContactsButton.Click += new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);
            LocalNewContactsButton.Click += new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);

            // The Source is set explicitly to the DataContext present at load time. A later
            // DataContext change therefore does not move this binding; it is rebuilt on the next
            // load.
            Binding resetCalendarNowBinding = new Binding();
            resetCalendarNowBinding.Source = this.DataContext;
            resetCalendarNowBinding.Path = new PropertyPath("ContentViewModel.IsNewSoResetCalendar");
            resetCalendarNowBinding.Mode = BindingMode.TwoWay;
            resetCalendarNowBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SetBinding(ResetCalendarNowProperty, resetCalendarNowBinding);

            // set current service

            Binding currentServiceBinding = new Binding("CurrentService");
            currentServiceBinding.Mode = BindingMode.TwoWay;
            // No Source is set here, so CurrentService and IsTabRefresh resolve against the
            // DataContext and follow it when it changes. Their change callbacks lead to
            // OnTabSelected.
            this.SetBinding(CurrentServiceProperty, currentServiceBinding);

            Binding refreshServiceBinding = new Binding("IsTabRefresh");
            refreshServiceBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(IsTabRefreshProperty, refreshServiceBinding);

            // Runs one layout pass for whichever toolbar is visible, using its ActualWidth because
            // there are no size-change arguments here.
            CheckToolBarSize();

            // While there is no DataContext the whole view is collapsed, and it becomes visible
            // again as soon as one is set.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(PhonebookView_DataContextChanged);
        }

        /// <summary>
        /// when user select right tab,it will be set
        /// </summary>
        public IService CurrentService
        {
            get
            {
                return (IService)base.GetValue(CurrentServiceProperty);
            }
            set
            {
                SetValue(CurrentServiceProperty, value);
            }
        }

        /// <summary>
        /// Ignores null and unchanged values. Any other value is passed to OnTabSelected under the
        /// type "IService".
        /// </summary>
        private static void OnCurrentServicePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null || args.NewValue == args.OldValue)
            {
                return;
            }
            PhonebookView ucView = depObj as PhonebookView;
            if (ucView == null)
            {
                return;
            }
            ucView.OnTabSelected("IService", (IService)args.NewValue);
        }

        /// <summary>
        /// Has no default value, so CurrentService starts as null and the first non-null value
        /// raises the callback.
        /// </summary>
        public static readonly DependencyProperty CurrentServiceProperty =
            DependencyProperty.Register("CurrentService", typeof(IService), typeof(PhonebookView), new PropertyMetadata(new PropertyChangedCallback(OnCurrentServicePropertyChanged)));

        /// <summary>
        /// Defaults to false, so only a later change to true triggers a refresh.
        /// </summary>
        public static readonly DependencyProperty IsTabRefreshProperty =
            DependencyProperty.Register("IsTabRefresh", typeof(bool), typeof(PhonebookView), new PropertyMetadata(new PropertyChangedCallback(OnIsTabRefreshPropertyChanged)));
        
        /// <summary>
        /// when click the info icon or service list,it will be set to true
        /// to refresh the content of right view
        /// </summary>
        public bool IsTabRefresh
        {
            get
            {
                return (bool)base.GetValue(IsTabRefreshProperty);
            }
            set
            {
                base.SetValue(IsTabRefreshProperty, value);
            }
        }

        /// <summary>
        /// Only a change to true reaches OnTabSelected. OnTabSelected then sets the view model's
        /// IsTabRefresh back to false, which the two-way binding carries back here without a second
        /// refresh.
        /// </summary>
        private static void OnIsTabRefreshPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null || args.NewValue == args.OldValue || (bool)args.NewValue == false)
            {
                return;
            }

            PhonebookView ucView = depObj as PhonebookView;
            if (ucView == null)
            {
                return;
            }
            ucView.OnTabSelected("IsTabRefresh", null);
        }

        private void PhonebookView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Moves the device save tooltip whenever the get-from-PC button appears or disappears,
        /// because that changes where the save button sits in the toolbar.
        /// </summary>
        void GetFromPcButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetDeviceSaveToolTipPosition();
        }      

        /// <summary>
        /// The work is queued at Loaded priority so it runs after layout and reads current
        /// positions. The top-left corner of SaveButton is converted into ui_GridToolBar
        /// coordinates, and Btb_Save is placed 5 px to the right of it and 5 px below the button's
        /// height. Example: button at X=220 with height 30 gives a margin of (225, 35, 0, 0). An X
        /// of 0 leaves the margin unchanged.
        /// </summary>
        private void SetDeviceSaveToolTipPosition()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)delegate
            {
                try
                {
                    if (SaveButton != null && Btb_Save != null && SaveButton.Visibility == Visibility.Visible)
                    {
                        GeneralTransform t = SaveButton.TransformToVisual(ui_GridToolBar);
                        if (t != null)
                        {
                            Point p = t.Transform(new Point(0, 0));
                            if (p.X != 0)
                            {
                                Btb_Save.Margin = new Thickness(p.X + 5, SaveButton.ActualHeight + 5, 0, 0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            });
        }       

        /// <summary>
        /// Same placement as the device version, but for SavePCFile and Btb_LocalSave inside
        /// ui_GridLocalToolBar. Example: X=140 with height 28 gives a margin of (145, 33, 0, 0).
        /// </summary>
        private void SetPcSaveToolTipPosition()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)delegate
            {
                try
                {
                    if (SavePCFile != null && Btb_LocalSave != null && SavePCFile.Visibility == Visibility.Visible)
                    {
                        GeneralTransform t = SavePCFile.TransformToVisual(ui_GridLocalToolBar);
                        if (t != null)
                        {
                            Point p = t.Transform(new Point(0, 0));
                            if (p.X != 0)
                            {
                                Btb_LocalSave.Margin = new Thickness(p.X+5, SavePCFile.ActualHeight+5, 0, 0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            });
        }

        void OpenPCFile_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetPcSaveToolTipPosition();
        }

        private void OnMergeViewChecked(object sender, RoutedEventArgs e)
        {
            CheckToolBarSize();
        }

        /// <summary>
        /// Opens the detail column when Enter is pressed on a list item. The check on
        /// OriginalSource means Enter from any other focused element inside the list does nothing.
        /// </summary>
        private void OnLsvOnePreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // if press Enter key.
                MultiDragListViewItem item = e.OriginalSource as MultiDragListViewItem;
                if (item != null)
                {   
                    if (this.pnlRichInfo.Width.Value == 0)
                    {
                        ShowDetailedView(true);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes each subscription made in OnPhonebookViewLoaded. A new delegate for the same
        /// method and target removes the matching handler. The animation is dropped, and the
        /// ResetCalendarNow binding is cleared; the next load builds it again.
        /// </summary>
        void OnPhonebookViewUnloaded(object sender, RoutedEventArgs e)
        {
            this.uc_ListView.lsvOne.PreviewMouseDoubleClick -= new MouseButtonEventHandler(lsvOne_PreviewMouseDoubleClick);
            this.uc_ListView.lsvOne.PreviewKeyDown -= new KeyEventHandler(OnLsvOnePreviewKeyDown);
            uc_ListView.SizeChanged -= new SizeChangedEventHandler(OnUcListViewSizeChanged);
            uc_ListView.ContextMenuAddNewItemClicked -= new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            uc_ListView.ContextMenuEditItemClicked -= new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            ui_rdbListView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_rbdGroupdView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_rdbCardView.Checked -= new RoutedEventHandler(OnRdbCardViewChecked);
            ui_rdbMergeView.Checked -= new RoutedEventHandler(OnMergeViewChecked);

            ui_LoaclrdbListView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrbdGroupdView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrdbCardView.Checked -= new RoutedEventHandler(OnRdbCardViewChecked);
            ui_LoaclrdbMergeView.Checked -= new RoutedEventHandler(OnMergeViewChecked);
            TgbRichInfo.Click -= new RoutedEventHandler(OnToggleButtonClick);
            GetFromPcButton.IsVisibleChanged -=new DependencyPropertyChangedEventHandler(GetFromPcButton_IsVisibleChanged);
            OpenPCFile.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OpenPCFile_IsVisibleChanged);
            NewContactsButton.Click -= new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);
            LocalNewContactsButton.Click -= new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);

            if (gla != null)
            {
                gla.Completed -= new EventHandler(gla_Completed);
                gla = null;
            }

            BindingOperations.ClearBinding(this, ResetCalendarNowProperty);
        }

        /// <summary>
        /// Acts only once the list is 130 px wide or less. The group column then gives up the
        /// amount the list changed, but only while the list is shrinking, and never goes below 170.
        /// Otherwise the detail column gives up the absolute change, whether the list grew or
        /// shrank, and never goes below 260. Example: group column 200 with a 20 px shrink gives
        /// 180, while a 50 px shrink gives 150, clamped to 170. Example: detail column 300 with a
        /// 60 px change gives 240, clamped to 260.
        /// </summary>
        private void OnUcListViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (((PhonebookListView)sender).ActualWidth <= 130)
            {
                if (ui_GroupViewColumnDefinition.ActualWidth > 170)
                {
                    if ((e.NewSize.Width - e.PreviousSize.Width) < 0)
                    {
                        double w = ui_GroupViewColumnDefinition.ActualWidth - Math.Abs(e.NewSize.Width - e.PreviousSize.Width);
                        if (w >= 170)
                        {
                            ui_GroupViewColumnDefinition.Width = new GridLength(w);
                        }
                        else
                        {
                            ui_GroupViewColumnDefinition.Width = new GridLength(170);
                        }
                    }
                }
                else
                {
                    double w = pnlRichInfo.ActualWidth - Math.Abs(e.NewSize.Width - e.PreviousSize.Width);
                    if (w > 260)
                    {
                        pnlRichInfo.Width = new GridLength(w);
                    }
                    else
                    {
                        pnlRichInfo.Width = new GridLength(260);
                    } 
                }
            }
        }

        /// <summary>
        /// Decides from the element that was hit whether the double click landed outside an item
        /// row. The hit counts if it is the items panel, a Border whose DataContext is a
        /// PhonebookDetailViewModel, a Grid whose templated parent is a ScrollViewer, or a
        /// TextBlock with no DataContext. Only such hits open a closed detail column.
        /// </summary>
        private void lsvOne_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            bool IsEmptyPartArea = false;

            if(e.OriginalSource is VirtualizingStackPanel)
            {
                IsEmptyPartArea = true;
            }
            else if (e.OriginalSource is VirtualizingTilePanel)
            {
                IsEmptyPartArea = true;
            }
            else
            {
                // The Border test and the Grid and TextBlock tests exclude each other: a Border
                // hit never reaches the Grid or TextBlock checks.
                Border border = e.OriginalSource as Border;
                if (border != null)
                {
                    if(border.DataContext is PhonebookDetailViewModel)
                    {
                        IsEmptyPartArea = true;
                    }
                }
                else
                {
                    Grid grid = e.OriginalSource as Grid;
                    if(grid != null && grid.TemplatedParent != null)
                    {
                        if(grid.TemplatedParent is ScrollViewer)
                        {
                            IsEmptyPartArea = true;
                        }
                    }

                    TextBlock tb = e.OriginalSource as TextBlock;
                    if(tb != null && tb.DataContext == null)
                    {
                        IsEmptyPartArea = true;
                    }
                }
            }

            if (IsEmptyPartArea)
            {
                if (this.pnlRichInfo.Width.Value == 0)
                {
                    ShowDetailedView(true);
                }
            }         
        }

        private string _deviceName = string.Empty;
        /// <summary>
        /// The getter returns the stored name formatted into Res.MSG_BringUpYourContacts, not the
        /// raw name. The setter stores the raw name.
        /// </summary>
        public string DeviceName
        {
            get
            {
                string stringMessage = string.Format(Res.MSG_BringUpYourContacts,_deviceName);

                return stringMessage;
            }
            set
            {
                _deviceName = value;
            }
        }       

        /// <summary>
        /// Waits until the list has an ItemsSource. It then clears the selection, so the user's
        /// first pick raises SelectionChanged, attaches the one-time opener and detaches itself.
        /// While ItemsSource is null it stays attached and does nothing.
        /// </summary>
        private void OnItemsCurrentChanged(object sender, EventArgs e)
        {
            if (this.uc_ListView.lsvOne.ItemsSource != null)
            {
                this.uc_ListView.lsvOne.SelectedItem = null;
                this.uc_ListView.lsvOne.SelectedIndex = -1;
                this.uc_ListView.lsvOne.SelectionChanged += new SelectionChangedEventHandler(lsvOneShowRichInfoForTheFirstTime);
                this.uc_ListView.lsvOne.Items.CurrentChanged -= new EventHandler(OnItemsCurrentChanged);
            }
        }

        /// <summary>
        /// Opens the detail column on the first selection change and then detaches itself, so later
        /// selections do not open it automatically.
        /// </summary>
        private void lsvOneShowRichInfoForTheFirstTime(object sender, SelectionChangedEventArgs e)
        {
            if (this.pnlRichInfo.Width.Value == 0)
            {
                ShowDetailedView(true);
            }
            this.uc_ListView.lsvOne.SelectionChanged -= new SelectionChangedEventHandler(lsvOneShowRichInfoForTheFirstTime);
        }

        private void OnRdbCardViewChecked(object sender, RoutedEventArgs e)
        {
            if (uc_ListView != null && uc_ListView.lsvOne != null)
            {
                CheckToolBarSize();
            }
        }

        private void OnRdbListViewChecked(object sender, RoutedEventArgs e)
        {
            if (uc_ListView != null && uc_ListView.lsvOne != null)
            {
                CheckToolBarSize();
            }
        }

        /// <summary>
        /// Check the toolBar width by the window size changed
        /// </summary>
        private void CheckToolBarSize()
        {
            // When both toolbars are visible, the local toolbar is handled and the device toolbar
            // is not. Passing null arguments makes each handler measure its toolbar's ActualWidth
            // instead of a new size from an event.
            if (ui_GridLocalToolBar != null && ui_GridLocalToolBar.Visibility == Visibility.Visible)
            {
                OnGridLocalToolBarSizeChanged(null, null);
            }
            else if (ui_GridViewToolBar != null && ui_GridViewToolBar.Visibility == Visibility.Visible)
            {
                OnGridDeviceToolBarSizeChanged(null, null);
            }
        }

        /// <summary>
        /// A width other than 0 counts as open and leads to closing; a width of exactly 0 leads to
        /// opening.
        /// </summary>
        private void OnToggleButtonClick(object sender, RoutedEventArgs e)
        {           
            if (this.pnlRichInfo.Width.Value != 0)
            {
                ShowDetailedView(false);
            }
            else
            {
                ShowDetailedView(true);
            }
        }        

        /// <summary>
        /// The argument true means open and false means close. Opening while the column already has
        /// width returns at once, and so does closing while an earlier run is still flagged. Any
        /// request while the worker is busy also returns. Otherwise the animation's From and To are
        /// set, the toggle state is flipped, and the worker starts. Example: the first opening has
        /// savedLength 0, so it animates from the current width 0 to 328 over 300 ms.
        /// </summary>
        private void ShowDetailedView(bool isNotCurrentlyShowingRichInfo)
        {
            if (bgwAnimation == null)
            {
                // Handlers are attached once, here, when the worker is created, so repeated calls
                // never stack DoWork or RunWorkerCompleted handlers.
                bgwAnimation = new BackgroundWorker();
                InitializeBackgroundWorker();
            }
            
            if (isNotCurrentlyShowingRichInfo)
            {
                if (pnlRichInfo.Width.Value != 0)
                {
                    return;
                }
            }
            else
            {
                if (_isShowRichInfoIsRunning)
                {
                    return;
                }
            }
            
            if(bgwAnimation.IsBusy)
            {
                return;
            }

            // Stored in a field because gla_Completed runs later and needs to know which final
            // width to apply.
            isNotShowingRichInfo = isNotCurrentlyShowingRichInfo;

            if (gla == null)
            {
                gla = new ColumnDefinitionAnimation();
                gla.Completed += new EventHandler(gla_Completed);
            }
            
            if (isNotCurrentlyShowingRichInfo)
            {
                // 328 is also the MinWidth that gla_Completed sets after an opening finishes.
                if (this.savedLength.IsAuto || this.savedLength.Value == 0)
                {
                    this.savedLength = new GridLength(328);
                }

                double nowSize = pnlRichInfo.ActualWidth;
                gla.From = new GridLength(nowSize);
                gla.To = this.savedLength;
                // The toggle is unchecked while the column is open and checked while it is closed.
                this.TgbRichInfo.IsChecked = false;
            }
            else
            {
                // MinWidth is dropped before closing, so the final width of 0 set in gla_Completed
                // is not held up by the 328 minimum that an earlier opening applied.
                pnlRichInfo.MinWidth = 0;
                double nowSize = pnlRichInfo.ActualWidth;
                // Remembers the width being closed away, so the next opening returns to it.
                this.savedLength = new GridLength(nowSize);

                gla.From = new GridLength(nowSize);
                gla.To = new GridLength(0);

                this.TgbRichInfo.IsChecked = true;
            }
            // The worker also sleeps 300 ms before starting the animation, so a toggle takes about
            // 600 ms in total.
            gla.Duration = new TimeSpan(0, 0, 0, 0, 300);
            // Set before RunWorkerAsync so that a close request arriving before the worker
            // completes is dropped.
            _isShowRichInfoIsRunning = true;

            bgwAnimation.RunWorkerAsync();
            
        }
               
        private void InitializeBackgroundWorker()
        {
            bgwAnimation.DoWork += new DoWorkEventHandler(OnBgwShowRichInfoDoWork);
            bgwAnimation.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBgwShowRichInfoRunWorkerCompleted);
        }

        /// <summary>
        /// Runs on a worker thread. After the sleep, both steps are sent to the UI thread through
        /// the dispatcher, because UI elements may only be touched on that thread. The worker then
        /// completes at once, so _isShowRichInfoIsRunning clears at about the time the animation
        /// starts, not when it ends.
        /// </summary>
        private void OnBgwShowRichInfoDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);

            pnlRichInfo.Dispatcher.BeginInvoke(new Action(() =>
            {
                pnlRichInfo.IsAnimationCompleted = false;
            }));

            this.gridMain.Dispatcher.BeginInvoke(new Action(() =>
            {
                // SnapshotAndReplace swaps out any width animation still on the column, and the
                // new one runs from the stored From value to To.
                this.ui_panPhoneBookContent.ColumnDefinitions[1].BeginAnimation(ColumnDefinition.WidthProperty, gla, HandoffBehavior.SnapshotAndReplace);
            }));
        }

        private void OnBgwShowRichInfoRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _isShowRichInfoIsRunning = false;
         }
        
        /// <summary>
        /// Writes the final width and MinWidth as local values, then removes the animation by
        /// passing null. Once the animation is removed, the local width shows and a splitter drag
        /// can change it again; a finished animation would otherwise keep holding its last value.
        /// </summary>
        private void gla_Completed(object sender, EventArgs e)
        {
            if (isNotShowingRichInfo)
            {
                this.pnlRichInfo.MinWidth = 328;
                this.pnlRichInfo.Width = this.savedLength;
            }
            else
            {
                this.pnlRichInfo.MinWidth = 0;
                this.pnlRichInfo.Width = new GridLength(0);
            }
             
            this.ui_panPhoneBookContent.ColumnDefinitions[1].BeginAnimation(ColumnDefinition.WidthProperty, null);           
            pnlRichInfo.IsAnimationCompleted = true;
        }

        private void OnNewContactsButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.pnlRichInfo.Width.Value == 0)
            {
                ShowDetailedView(true);
            }
        }

        /// <summary>
        /// When the context list moves to index 1 or above, the visible toolbar is forced into list
        /// view and its group and card buttons are unchecked. Index 0 or no selection leaves the
        /// view as it is.
        /// </summary>
        private void OnContextAreaListBoxItemSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox ctrl = sender as ListBox;

            if (ctrl != null)
            {
                if (ctrl.SelectedIndex >= 1)
                {
                    if (ui_GridViewToolBar.Visibility == Visibility.Visible)
                    {
                        if (!ui_rdbListView.IsChecked.GetValueOrDefault(false))
                        {
                            ui_rbdGroupdView.IsChecked = false;
                            ui_rdbCardView.IsChecked = false;
                            ui_rdbListView.IsChecked = true;
                        }
                    }
                    else if (ui_GridLocalToolBar.Visibility == Visibility.Visible)
                    {
                        if (!ui_LoaclrdbListView.IsChecked.GetValueOrDefault(false))
                        {
                            ui_LoaclrdbCardView.IsChecked = false;
                            ui_LoaclrbdGroupdView.IsChecked = false;
                            ui_LoaclrdbListView.IsChecked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save the right layout width to use when reopen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridSplitterDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {   
            // Only the saved value changes here. The column keeps its current width, which the
            // next closing and opening then restore.
            savedLength = new GridLength(pnlRichInfo.ActualWidth);
        }

        /// <summary>
        /// These fields cache each toolbar part's width while it is still visible. A collapsed
        /// element reports an ActualWidth of 0, and the restore checks need the real width to know
        /// when a part fits again.
        /// </summary>
        private double LocalGridSaveBtnWidth;
        private double LocalSearchBoxWidth;
        private double LocalGridViewToolBarWidth;
        /// <summary>
        /// Stays 0 until the first time ContactFileInfo is collapsed, and its restore check is
        /// chosen by comparing it with ContactFileInfo.MinWidth.
        /// </summary>
        private double ContactFileInfoWidth;
        private double DeviceSearchBoxWidth;
        private double DevicePCFuncBtnsWidth;
        private double DeviceGridViewToolBarWidth;
        /// <summary>
        /// Takes the first values for most cached widths from the laid-out sizes.
        /// ContactFileInfoWidth is not set here.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LocalGridSaveBtnWidth = ui_GridSaveBtn.ActualWidth;
            LocalSearchBoxWidth = ctr_LoaclSearchBox.ActualWidth;
            LocalGridViewToolBarWidth = (ui_GridLoaclViewToolBar as FrameworkElement).ActualWidth;
            DeviceSearchBoxWidth = ctr_SearchBox.ActualWidth;
            DeviceGridViewToolBarWidth = (ui_GridViewToolBar as FrameworkElement).ActualWidth;
            DevicePCFuncBtnsWidth = ui_PCFuncBtns.ActualWidth;            
        }

        /// <summary>
        /// Hides at most one part per call when space is short, in this order: search box, view
        /// switcher, save button. It shows parts again in this order: save button, view switcher,
        /// search box. Example: a 600 px toolbar with 580 px of parts and 30 px of margins gives
        /// -10, so the search box is collapsed.
        /// </summary>
        private void OnGridDeviceToolBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double MIN_ELEMENTS_WIDTH = 0;
                double CURRENT_ELEMENTS_WIDTH = 0;
                // Adds up the widths of the visible parts and, separately, their left and right
                // margins. For the view switcher the cached width is used instead of its
                // ActualWidth.
                if (this.ui_GridNewDelToolbar.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ui_GridNewDelToolbar.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_GridNewDelToolbar.Margin.Left + this.ui_GridNewDelToolbar.Margin.Right;
                }

                if (this.ui_PCFuncBtns.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ui_PCFuncBtns.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_PCFuncBtns.Margin.Left + this.ui_PCFuncBtns.Margin.Right;
                }

                if (this.ctr_SearchBox.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ctr_SearchBox.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ctr_SearchBox.Margin.Left + this.ctr_SearchBox.Margin.Right;
                }

                if (this.ui_GridViewToolBar.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += DeviceGridViewToolBarWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_GridViewToolBar.Margin.Left + this.ui_GridViewToolBar.Margin.Right;
                }

                double width = 0;
                // Called with event arguments, this uses the toolbar's new width. Called with null
                // from CheckToolBarSize, it uses ui_GridToolBar's current ActualWidth.
                if (e != null)
                {
                    width = e.NewSize.Width - CURRENT_ELEMENTS_WIDTH - MIN_ELEMENTS_WIDTH;
                }
                else
                {
                    width = this.ui_GridToolBar.ActualWidth - CURRENT_ELEMENTS_WIDTH - MIN_ELEMENTS_WIDTH;
                }

                if (width < 0)
                {
                    if (this.ctr_SearchBox.Visibility == Visibility.Visible)
                    {
                        DeviceSearchBoxWidth = this.ctr_SearchBox.ActualWidth;
                        this.ctr_SearchBox.Visibility = Visibility.Collapsed;
                        // A call without event arguments collapses the view switcher together with
                        // the search box, after caching the switcher's width, so that call can
                        // remove two parts.
                        if (e == null)
                        {
                            DeviceGridViewToolBarWidth = (this.ui_GridViewToolBar as FrameworkElement).ActualWidth;
                            this.ui_GridViewToolBar.Visibility = Visibility.Collapsed;
                        }                        
                    }
                    else if (this.ui_GridViewToolBar.Visibility == Visibility.Visible)
                    {
                        this.ui_GridViewToolBar.Visibility = Visibility.Collapsed;
                    }
                    else if (this.ui_GridSaveBtn.Visibility == Visibility.Visible)
                    {
                        // The save button's width is cached into DevicePCFuncBtnsWidth, and the
                        // restore check below compares against that same field.
                        DevicePCFuncBtnsWidth = this.ui_GridSaveBtn.ActualWidth;
                        this.ui_GridSaveBtn.Visibility = Visibility.Collapsed;  
                    }                                     
                }
                else
                {
                    // Each part comes back once the free width exceeds its cached width. The view
                    // switcher also needs the save button visible, and the search box needs both
                    // of them visible. All checks use the same free width, which is not reduced as
                    // parts return. Example: free width 120 with the save button cached at 80 and
                    // the switcher at 150 brings back only the save button.
                    if (width > DevicePCFuncBtnsWidth && ui_GridSaveBtn.Visibility == Visibility.Collapsed)
                    {
                        ui_GridSaveBtn.Visibility = Visibility.Visible;
                    }

                    if (this.ui_GridSaveBtn.Visibility == Visibility.Visible)
                    {
                        if (width > DeviceGridViewToolBarWidth && this.ui_GridViewToolBar.Visibility == Visibility.Collapsed)
                        {
                            this.ui_GridViewToolBar.Visibility = Visibility.Visible;
                        }

                        if (width > DeviceSearchBoxWidth && this.ui_GridViewToolBar.Visibility == Visibility.Visible && this.ctr_SearchBox.Visibility == Visibility.Collapsed)
                        {
                            this.ctr_SearchBox.Visibility = Visibility.Visible;
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }                       

            // After each pass, savedLength follows the detail column's current width. If the
            // column is closed at that moment, savedLength becomes 0 and the next opening falls
            // back to 328.
            if (savedLength.Value != pnlRichInfo.ActualWidth)
            {                
                savedLength = new GridLength(pnlRichInfo.ActualWidth);
            }
        }

        /// <summary>
        /// Same collapse and restore scheme as the device toolbar, with six parts. ContactFileInfo
        /// is counted at no less than its MinWidth.
        /// </summary>
        private void OnGridLocalToolBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double CURRENT_ELEMENTS_WIDTH = 0;
                double MIN_ELEMENTS_WIDTH = 0;
                if (ctr_LoaclSearchBox != null && ctr_LoaclSearchBox.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += ctr_LoaclSearchBox.ActualWidth;
                    MIN_ELEMENTS_WIDTH += ctr_LoaclSearchBox.Margin.Left + ctr_LoaclSearchBox.Margin.Right;
                }
                if (ui_GridLoaclViewToolBar != null && ui_GridLoaclViewToolBar.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += ui_GridLoaclViewToolBar.ActualWidth;
                    MIN_ELEMENTS_WIDTH += ui_GridLoaclViewToolBar.Margin.Left + ui_GridLoaclViewToolBar.Margin.Right;
                }
                if (this.ui_GridLocalNewDelToolbar != null && this.ui_GridLocalNewDelToolbar.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ui_GridLocalNewDelToolbar.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_GridLocalNewDelToolbar.Margin.Left + this.ui_GridLocalNewDelToolbar.Margin.Right;
                }
                if (this.ui_GridSaveFileBtn != null && this.ui_GridSaveFileBtn.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ui_GridSaveFileBtn.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_GridSaveFileBtn.Margin.Left + this.ui_GridSaveFileBtn.Margin.Right;
                }
                if (this.ui_DeviceFuncBtns != null && this.ui_DeviceFuncBtns.Visibility == Visibility.Visible)
                {
                    CURRENT_ELEMENTS_WIDTH += this.ui_DeviceFuncBtns.ActualWidth;
                    MIN_ELEMENTS_WIDTH += this.ui_DeviceFuncBtns.Margin.Left + this.ui_GridLoaclViewToolBar.Margin.Right;
                }
                if (ContactFileInfo != null && ContactFileInfo.Visibility == Visibility.Visible)
                {
                    if(ContactFileInfo.ActualWidth <= ContactFileInfo.MinWidth)
                    {
                        CURRENT_ELEMENTS_WIDTH += ContactFileInfo.MinWidth;
                    }
                    else
                    {
                        CURRENT_ELEMENTS_WIDTH += ContactFileInfo.ActualWidth;
                    }
                    
                    MIN_ELEMENTS_WIDTH += this.ContactFileInfo.Margin.Right + this.ContactFileInfo.Margin.Left;
                }

                double width = 0;
                // With event arguments only the part widths are subtracted from the new width.
                // Without arguments the margins are subtracted as well.
                if (e != null)
                {
                    width = e.NewSize.Width - CURRENT_ELEMENTS_WIDTH;
                }
                else
                {
                    width = this.ui_GridLocalToolBar.ActualWidth - CURRENT_ELEMENTS_WIDTH - MIN_ELEMENTS_WIDTH;
                }

                // Collapses only the first visible part in this order: search box, view switcher,
                // file info, save button. Its width is cached just before it is collapsed.
                if (width < 0)
                {
                    if (ctr_LoaclSearchBox.Visibility == Visibility.Visible)
                    {
                        LocalSearchBoxWidth = ctr_LoaclSearchBox.ActualWidth;
                        ctr_LoaclSearchBox.Visibility = Visibility.Collapsed;
                    }
                    else if (ui_GridLoaclViewToolBar.Visibility == Visibility.Visible)
                    {
                        LocalGridViewToolBarWidth = (this.ui_GridLoaclViewToolBar as FrameworkElement).ActualWidth;                        
                        ui_GridLoaclViewToolBar.Visibility = Visibility.Collapsed;
                    }
                    else if (this.ContactFileInfo != null && this.ContactFileInfo.Visibility == Visibility.Visible)
                    {
                        ContactFileInfoWidth = ContactFileInfo.ActualWidth;
                        this.ContactFileInfo.Visibility = Visibility.Collapsed;
                    }
                    else if (this.ui_GridSaveFileBtn.Visibility == Visibility.Visible)
                    {
                        LocalGridSaveBtnWidth = ui_GridSaveFileBtn.ActualWidth;
                        ui_GridSaveFileBtn.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Brings parts back in this order: save button, file info, view switcher,
                    // search box. When file info returns, the space it takes is subtracted from
                    // the width. The view switcher and the search box are then tested against file
                    // info's current width plus the free width, compared with MinWidth plus each
                    // part's cached width. Example: ActualWidth 100, MinWidth 100 and free width
                    // 60 give 160. That beats a switcher cached at 50 (150) but not a search box
                    // cached at 80 (180).
                    if (width > LocalGridSaveBtnWidth && ui_GridSaveFileBtn.Visibility == Visibility.Collapsed)
                    {
                        ui_GridSaveFileBtn.Visibility = Visibility.Visible;
                    }

                    if (this.ui_GridSaveFileBtn.Visibility == Visibility.Visible)
                    {
                        // While the cached width is at or below MinWidth (for example 0 before any
                        // collapse), file info returns once the free width beats MinWidth, and
                        // MinWidth plus its margins are taken from the width.
                        if (ContactFileInfoWidth <= ContactFileInfo.MinWidth)
                        {
                            if (width > ContactFileInfo.MinWidth && this.ContactFileInfo.Visibility == Visibility.Collapsed)
                            {
                                this.ContactFileInfo.Visibility = Visibility.Visible;
                                width = width - (ContactFileInfo.MinWidth + ContactFileInfo.Margin.Left + ContactFileInfo.Margin.Right);
                            }
                        }
                        else
                        {
                            if (width > ContactFileInfoWidth && this.ContactFileInfo.Visibility == Visibility.Collapsed)
                            {
                                this.ContactFileInfo.Visibility = Visibility.Visible;
                                width = width - ContactFileInfoWidth;
                            }
                        }

                        if (this.ContactFileInfo.Visibility == Visibility.Visible && (ContactFileInfo.ActualWidth + width) >= (ContactFileInfo.MinWidth))
                        {
                            if ((ContactFileInfo.ActualWidth + width) > (ContactFileInfo.MinWidth + LocalGridViewToolBarWidth) && ui_GridLoaclViewToolBar.Visibility == Visibility.Collapsed)
                            {
                                ui_GridLoaclViewToolBar.Visibility = Visibility.Visible;
                            }

                            if (this.ui_GridLoaclViewToolBar.Visibility == Visibility.Visible && (ContactFileInfo.ActualWidth + width) > (ContactFileInfo.MinWidth + LocalSearchBoxWidth)
                                && this.ui_GridLoaclViewToolBar.Visibility == Visibility.Visible && this.ctr_LoaclSearchBox.Visibility == Visibility.Collapsed)
                            {
                                this.ctr_LoaclSearchBox.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }                
            }
            catch(Exception ex)
            {
                throw ex;
            }

            // Keeps savedLength equal to the detail column's current width, as in the device pass.
            if (savedLength.Value != pnlRichInfo.ActualWidth)
            {
                savedLength = new GridLength(pnlRichInfo.ActualWidth);
            }
        }

        /// <summary>
        /// Sizes the tooltip's template once, then places the local save tooltip next to
        /// SavePCFile.
        /// </summary>
        private void OnLocalSaveToolTipButtonVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                SetSaveToolTipWidthHeight(btn);
            }
            SetPcSaveToolTipPosition();
        }

        /// <summary>
        /// Set before the queued sizing runs, so sizing happens only once for whichever save
        /// tooltip button shows first, and it is not retried if the template parts were missing.
        /// </summary>
        bool _hasSetSaveToolTipWidthHeight = false;
        /// <summary>
        /// Runs at Loaded priority so the tooltip border has been measured. It finds the named
        /// template parts inside the button, then sets the row named PART_ROW_DEFINITION to the
        /// border's height and the column named PART_COLUMN_DEFINITION to its width. Only the first
        /// match of each is changed. A missing part leaves the sizes unchanged.
        /// </summary>
        private void SetSaveToolTipWidthHeight(Button btn)
        {
            if(_hasSetSaveToolTipWidthHeight == false)
            {
                _hasSetSaveToolTipWidthHeight = true;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
                {
                    Grid grid = VisualTreeSearch.GetDescendantByName((DependencyObject)btn, "PART_GRID") as Grid;
                    if (grid != null)
                    {
                        Border border = VisualTreeSearch.GetDescendantByName((DependencyObject)btn, "PART_tbkTipGuideInfo") as Border;
                        if (border != null)
                        {
                            foreach (RowDefinition rd in grid.RowDefinitions)
                            {
                                if (rd.Name.Equals("PART_ROW_DEFINITION"))
                                {
                                    rd.Height = new GridLength(border.ActualHeight);
                                    break;
                                }
                            }

                            foreach (ColumnDefinition cd in grid.ColumnDefinitions)
                            {
                                if (cd.Name.Equals("PART_COLUMN_DEFINITION"))
                                {
                                    cd.Width = new GridLength(border.ActualWidth);
                                    break;
                                }
                            }
                        }
                    }
                }));
            }                   
        }

        /// <summary>
        /// Device counterpart of OnLocalSaveToolTipButtonVisibleChanged: sizes the template once,
        /// then places Btb_Save.
        /// </summary>
        private void OnSaveToolTipButtonVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                SetSaveToolTipWidthHeight(btn);
            }
            SetDeviceSaveToolTipPosition();
        }

        #region common
        /// <summary>
        /// Does more teardown than Unloaded. It also drops the backup GridView and detaches the
        /// first-run CurrentChanged handler. It clears every binding on this control, not only
        /// ResetCalendarNow, and resets the style of this control and the list's style, DataContext
        /// and template. Finally it asks both child views to run their own RemoveView.
        /// </summary>
        internal void RemoveView()
        {
            if(_backUpGridView != null)
            {
                _backUpGridView.Columns.Clear();
                _backUpGridView = null;
            }
            this.uc_ListView.lsvOne.PreviewMouseDoubleClick -= new MouseButtonEventHandler(lsvOne_PreviewMouseDoubleClick);
            this.uc_ListView.lsvOne.PreviewKeyDown -= new KeyEventHandler(OnLsvOnePreviewKeyDown);
            uc_ListView.SizeChanged -= new SizeChangedEventHandler(OnUcListViewSizeChanged);
            uc_ListView.ContextMenuAddNewItemClicked -= new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            uc_ListView.ContextMenuEditItemClicked -= new PhonebookListView.ContextMenuClickedEventHandler(OnNewContactsButtonClick);
            ui_rdbListView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_rbdGroupdView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_rdbCardView.Checked -= new RoutedEventHandler(OnRdbCardViewChecked);
            ui_rdbMergeView.Checked -= new RoutedEventHandler(OnMergeViewChecked);

            ui_LoaclrdbListView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrbdGroupdView.Checked -= new RoutedEventHandler(OnRdbListViewChecked);
            ui_LoaclrdbCardView.Checked -= new RoutedEventHandler(OnRdbCardViewChecked);
            ui_LoaclrdbMergeView.Checked -= new RoutedEventHandler(OnMergeViewChecked);
            TgbRichInfo.Click -= new RoutedEventHandler(OnToggleButtonClick);
            GetFromPcButton.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(GetFromPcButton_IsVisibleChanged);
            OpenPCFile.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OpenPCFile_IsVisibleChanged);
            NewContactsButton.Click -= new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);
            LocalNewContactsButton.Click -= new System.Windows.RoutedEventHandler(OnNewContactsButtonClick);
            this.uc_ListView.lsvOne.Items.CurrentChanged -= new EventHandler(OnItemsCurrentChanged);

            if (gla != null)
            {
                gla.Completed -= new EventHandler(gla_Completed);
                gla = null;
            }

            // Removing the CurrentService and IsTabRefresh bindings as well means later view model
            // changes no longer reach OnTabSelected.
            BindingOperations.ClearAllBindings(this);

            this.ClearValue(StyleProperty);

            this.uc_ListView.ClearValue(StyleProperty);
            this.uc_ListView.ClearValue(DataContextProperty);
            this.uc_ListView.ClearValue(TemplateProperty);

            this.uc_ListView.RemoveView();
            this.uc_GroupView.RemoveView();
        }
        #endregion

        /// <summary>
        /// The local layout pass can itself show or hide ContactFileInfo, so one pass can set off
        /// another through this handler.
        /// </summary>
        private void ContactFileInfo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.OnGridLocalToolBarSizeChanged(null, null);
        }

        /// <summary>
        /// Only the checked state acts: All passes false and Favorite passes true to
        /// FavoriteListTypeChange on the main view model.
        /// </summary>
        private void OnAllClicked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            if (btn != null)
            {
                if (btn.IsChecked.Value)
                {
                    PhonebookMainViewModel membm = this.DataContext as PhonebookMainViewModel;
                    if (membm != null)
                    {
                        membm.FavoriteListTypeChange(false);
                    }
                }
            }
        }

        private void OnFavoriteClicked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            if (btn != null)
            {
                if (btn.IsChecked.Value)
                {
                    PhonebookMainViewModel membm = this.DataContext as PhonebookMainViewModel;
                    if (membm != null)
                    {
                        membm.FavoriteListTypeChange(true);
                    }
                }
            }
        }        

        /// <summary>
        /// Acts only while the drop-down is open and a Tag is set. When the chosen account is not
        /// the current sync account (compared by reference), the ListBoxItem held in Tag is
        /// selected, which moves the group list to this combo box's group.
        /// </summary>
        private void ui_cbxAccounts_TabComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox ctrl = sender as ComboBox;
            if (ctrl != null)
            {
                if (ctrl.IsDropDownOpen && ctrl.Tag != null)
                {
                    if (ctrl.SelectionBoxItem != (object)(this.DataContext as PhonebookMainViewModel).CurrentSyncAccount)
                    {
                        ((sender as ComboBox).Tag as ListBoxItem).IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the overlay on every change. When the group list has items but nothing is
        /// selected, OnTabSelected reselects the group that holds the current account.
        /// </summary>
        private void ui_lbSyncAccountsGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.uc_ListView.ui_OverLayListView.UpdatePartView();
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                if (lb.Items != null && lb.Items.Count > 0 && lb.SelectedIndex == -1)
                {
                    OnTabSelected("ui_lbSyncAccountsGroup_SelectionChanged", null);
                }
            }
        }

        /// <summary>
        /// The type string picks one of three routes. "IsTabRefresh", while the service is
        /// unchanged, selects the first group and resets the view model flag. "IService" is ignored
        /// before the first call; after that, the list-item clearing and a possible regroup are
        /// queued at Loaded priority. The selection-changed type regroups at once. Whatever the
        /// route, the loaded flag is set at the end.
        /// </summary>
        private void OnTabSelected(string type, object data)
        {
            PhonebookMainViewModel datacontext = this.DataContext as PhonebookMainViewModel;
            if (type == "IsTabRefresh" && datacontext.IsCurrentServiceChanged == false)
            {
                if (datacontext != null)
                {
                    if (ui_lbSyncAccountsGroup.Items != null && ui_lbSyncAccountsGroup.Items.Count > 0)
                    {
                        ui_lbSyncAccountsGroup.SelectedIndex = 0;
                        datacontext.IsTabRefresh = false;
                    }                   
                }

            }
            else if (type == "IService" && data is IService && _isLoadedFlag)
            {
                // Queued so the item containers exist. ContainerFromItem returns null for items
                // without a generated container, and those items are skipped.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,(Action)(()=>
                {
                    // For a phone-stored service the account group items are deselected; for any
                    // other service the service list items are deselected.
                    if ((data as IService).StorageLocation == StorageLocationType.Phone)
                    {
                        foreach (var item in ui_lbSyncAccountsGroup.Items)
                        {
                            ListBoxItem lbItem = ui_lbSyncAccountsGroup.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                            if (lbItem != null)
                            {
                                lbItem.IsSelected = false;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in ui_tbServices.Items)
                        {
                            ListBoxItem lbItem = ui_tbServices.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                            if (lbItem != null)
                            {
                                lbItem.IsSelected = false;
                            }
                        }
                    }
                    
                    // Regrouping and resetting the flag happen only when the view model reports a
                    // service change, so a repeat of the same service changes only the selection
                    // clearing above.
                    if (datacontext.IsCurrentServiceChanged)
                    {
                        OnSyncAccountsGroupSelected(datacontext);
                        datacontext.IsCurrentServiceChanged = false;
                    }    
                }));                
            }

            if (type == "ui_lbSyncAccountsGroup_SelectionChanged")
            {
                OnSyncAccountsGroupSelected(this.DataContext as PhonebookMainViewModel);
            }

            _isLoadedFlag = true;
        }

        /// <summary>
        /// Works only for a service not stored on the phone. It walks the groups to find the group,
        /// and the position inside it, whose account name equals the current account's name, then
        /// selects that group. Example: groups [x, y] and [z] with current account y give group 0
        /// and position 1, so the list gets index 0 and the combo box index 1. If no name matches,
        /// indexOfGroup ends equal to the number of groups.
        /// </summary>
        private void OnSyncAccountsGroupSelected(PhonebookMainViewModel datacontext)
        {
            if (datacontext != null && datacontext.SyncAccounts != null && datacontext.CurrentSyncAccount != null && datacontext.CurrentService != null)
            {
                if (datacontext.CurrentService.StorageLocation != StorageLocationType.Phone)
                {
                    if (ui_lbSyncAccountsGroup.Items != null && ui_lbSyncAccountsGroup.Items.Count > 0)
                    {
                        if (datacontext.SyncAccountsGroup.Groups != null)
                        {
                            int selectedIndexOfGroup = -1;
                            int indexOfGroup = 0;
                            foreach (CollectionViewGroup group in datacontext.SyncAccountsGroup.Groups)
                            {
                                int indexOfComboBox = 0;
                                foreach (PhonebookSyncAccountViewModel account in group.Items)
                                {
                                    if (account.Name == datacontext.CurrentSyncAccount.Name)
                                    {
                                        selectedIndexOfGroup = indexOfComboBox;
                                        break;
                                    }
                                    indexOfComboBox++;
                                }
                                if (selectedIndexOfGroup > -1)
                                {
                                    break;
                                }
                                indexOfGroup++;
                            }
                            ui_lbSyncAccountsGroup.SelectedIndex = indexOfGroup;
                            // A match at position 0 leaves the combo box selection unchanged.
                            if (selectedIndexOfGroup > 0)
                            {
                                try
                                {
                                    // The combo box named ui_cbxAccounts is looked up inside the
                                    // selected group's item container. If the container is not
                                    // generated or the combo box is not found, the exception is
                                    // swallowed and only the group selection stays.
                                    ComboBox comboBox = VisualTreeHelperEx.FindChildElementByName(ui_lbSyncAccountsGroup.ItemContainerGenerator.ContainerFromItem(ui_lbSyncAccountsGroup.Items[indexOfGroup]) as ListBoxItem, "ui_cbxAccounts") as ComboBox;
                                    comboBox.SelectedIndex = selectedIndexOfGroup;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }        
    }
}
