/*
 * Turns clicks, context commands and library selection into PodCastCommandArgs objects and passes
 * each through CallCommand, which runs MainVM.PodCastCommand only when its CanExecute allows. The
 * page views own the selected items, so the view pulls them through its events:
 * BottomButtonClickEvent supplies the list for a bottom button, IsSelectAllEvent vets select-all,
 * and SelectAllEvent pushes the check state back. Some args carry answers back: after
 * GetNewGroupNameArgs, CreateAddChannelVMArgs and PreviewCloseArgs run, the view reads the field
 * the view model filled. The library's context menu works in two steps: ContextMenuOpening records
 * the row under the mouse, and LibraryCommand_Executed consumes it.
 */
namespace CalleVex.Widget.PodCast.View
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Common;
    using CalleVex.UI.Events;
    using CalleVex.Widget.PodCast.Commands;
    using CalleVex.Widget.PodCast.Common;
    using CalleVex.Widget.PodCast.View.Popup;
    using CalleVex.Widget.PodCast.ViewModel;

    /// <summary>
    /// The podcast widget's main view: the library of groups and channels on the left, the page
    /// that MainVM.Content names in the middle (all channels, one channel, downloads) and the
    /// select-all box and action buttons below. The page views find it as their visual parent
    /// and talk to it through the events and methods here; every action ends in a
    /// PodCastCommandArgs sent to MainVM.PodCastCommand.
    /// </summary>
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Every subscriber to an event built on these delegates runs, but for a return-valued
        /// delegate the caller receives only the last subscriber's result.
        /// </summary>
        public delegate IList BottomButtonClick();
        public delegate void SelectAll(bool isSelect);
        public delegate bool IsSelectAll();
        public delegate void ChannelSelectionChanged();
        public delegate bool IsListHasItems();

        /// <summary>The page showing hands back its selected items.</summary>
        public event BottomButtonClick BottomButtonClickEvent;
        public event SelectAll SelectAllEvent;
        /// <summary>
        /// Asked before select-all takes effect; a false answer unchecks the box again.
        /// </summary>
        public event IsSelectAll IsSelectAllEvent;
        public event ChannelSelectionChanged ChannelSelectionChangedEvent;
        public event IsListHasItems IsListHasItemsEvent;

        /// <summary>One list helper per page, so sort state survives when a page view is rebuilt.</summary>
        public Dictionary<PageType, ListViewManager> ListViewMng = new Dictionary<PageType, ListViewManager>();

        /// <summary>The items a drag from the post lists or the channel list carries.</summary>
        public IList _dragSource;
        public IList _channelDragSource;

        /// <summary>
        /// Set when the library's context menu opens and cleared after the library command runs; a
        /// null value suppresses the menu.
        /// </summary>
        private LibraryAreaItem _libraryMenuItem;

        public MainView()
        {
            InitializeComponent();
            // The library list becomes both a drag source, tagged with the "PodCastLibrary"
            // format, and a drop target, through DragDropManager's attached properties.
            ui_lbxLibrary.SetValue(DragDropManager.DragSourceProperty, new LibraryDragSourceAdvisor { SupportedFormat = "PodCastLibrary" });
            ui_lbxLibrary.SetValue(DragDropManager.DropTargetProperty, new LibraryDropTargetAdvisor());
            ui_lbxLibrary.ContextMenuOpening += ui_lbxLibrary_ContextMenuOpening;
            this.Loaded += OnLoaded;
        }

        private MainVM ViewModel
        {
            get { return DataContext as MainVM; }
        }

        public PageType PageType
        {
            get { return ViewModel == null ? PageType.Empty : ViewModel.CurrentPageType; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again whenever the control re-enters the visual tree; unhooking keeps a
            // later load from resetting the page to all channels.
            this.Loaded -= OnLoaded;
            // The view opens on the list of all channels.
            CallCommand(this, new SetPageArgs(PageType.AllChannel));
        }

        /// <summary>Sends a command to the view model.</summary>
        public void CallCommand(object sender, PodCastCommandArgs args)
        {
            // A command the view model refuses, or any command sent before DataContext holds a
            // MainVM, is dropped without notice.
            if (ViewModel != null && ViewModel.PodCastCommand.CanExecute(args))
            {
                ViewModel.PodCastCommand.Execute(args);
            }
        }

        /// <summary>The page showing reports whether its list has rows.</summary>
        public void CurrentItemCheck(bool hasItems)
        {
            // A page with no rows disables the box and also clears it, so an empty page never
            // shows as all selected.
            ui_chkSelectAll.IsEnabled = hasItems;
            if (!hasItems)
            {
                ui_chkSelectAll.IsChecked = false;
            }
        }

        public void PlayPostItem(object sender, ListViewItem item, EventArgs e)
        {
            // Download rows carry their post in PostInfo; a row with neither kind of DataContext
            // plays nothing.
            PodCastPostItem postItem = item.DataContext as PodCastPostItem;
            if (postItem == null && item.DataContext is PodCastDownloadInfo)
            {
                postItem = ((PodCastDownloadInfo)item.DataContext).PostInfo;
            }
            if (postItem != null)
            {
                CallCommand(sender, new PlayPostItemArgs(postItem));
            }
        }

        /// <summary>Turns a context command of a page into its PodCastCommandArgs.</summary>
        public void ContextCommand_Executed(object sender, object target, ExecutedRoutedEventArgs e)
        {
            IList items = TargetItems(target);
            RoutedUICommand command = e.Command as RoutedUICommand;
            if (command == null)
            {
                return;
            }
            string name = command.Name;
            PodCastCommandArgs args = null;

            // Commands are matched by Name, so a page's item command and its main-menu twin share
            // one branch. Select and unselect only change the box and notify the page, without
            // reaching the view model.
            if (name == ContextCommands.SelectAll.Name || name == ContextCommands.SelectAllMain.Name)
            {
                RaiseSelectAll(true);
            }
            else if (name == ContextCommands.Unselect.Name)
            {
                RaiseSelectAll(false);
            }
            else if (name == ContextCommands.UpdateChannel.Name || name == ContextCommands.UpdateInLibraryChannel.Name || name == ContextCommands.UpdateInLibraryGroup.Name)
            {
                args = new UpdateArgs(items);
            }
            else if (name == ContextCommands.SubscriptionChannel.Name || name == ContextCommands.SubscriptionInLibrary.Name)
            {
                args = new SubscriptionArgs(items);
            }
            else if (name == ContextCommands.CancelSubscriptionChannel.Name || name == ContextCommands.CancelSubscriptionInLibrary.Name)
            {
                args = new CancelSubscriptionArgs(items);
            }
            else if (name == ContextCommands.ChannelInfoChannel.Name || name == ContextCommands.ChannelInfo.Name)
            {
                // Only the first target is shown, and only when it is a channel; anything else
                // sends nothing.
                if (items.Count > 0 && items[0] is PodCastChannelInfo)
                {
                    args = new ChannelInfoArgs((PodCastChannelInfo)items[0]);
                }
            }
            else if (name == ContextCommands.SendToDeviceItems.Name || name == ContextCommands.SendToDevice.Name)
            {
                args = new SendToDeviceOpenArgs(items);
            }
            else if (name == ContextCommands.BurnCDItems.Name || name == ContextCommands.BurnCD.Name)
            {
                args = new BurnCDOpenArgs(items);
            }
            else if (name == ContextCommands.BurnCDDataItems.Name || name == ContextCommands.BurnCDData.Name)
            {
                args = new BurnCDDataArgs(items);
            }
            else if (name == ContextCommands.BurnCDAudioItems.Name || name == ContextCommands.BurnCDAudio.Name)
            {
                args = new BurnCDAudioArgs(items);
            }
            else if (name == ContextCommands.DeletePostItem.Name || name == ContextCommands.DeleteChannel.Name
                || name == ContextCommands.DeleteInLibraryChannel.Name || name == ContextCommands.DeleteInLibraryGroup.Name)
            {
                args = new DeleteArgs(items);
            }
            else if (name == ContextCommands.ReadContents.Name || name == ContextCommands.ReadAllContentsChannel.Name || name == ContextCommands.ReadAllContentsInLibrary.Name)
            {
                args = new ReadContentsArgs(items);
            }
            else if (name == ContextCommands.UnReadContents.Name || name == ContextCommands.UnReadAllContentsChannel.Name || name == ContextCommands.UnReadAllContentsInLibrary.Name)
            {
                args = new UnReadContentsArgs(items);
            }
            else if (name == ContextCommands.Download.Name)
            {
                args = new DownloadArgs(items);
            }
            else if (name == ContextCommands.CancelDownload.Name)
            {
                args = new CancelDownloadArgs(items);
            }
            else if (name == ContextCommands.UpdateAllChannels.Name)
            {
                args = new UpdateAllChannelseArgs();
            }
            else if (name == ContextCommands.DownloadSetting.Name)
            {
                args = new DownloadSettingArgs();
            }
            else if (name == ContextCommands.ImportChannelList.Name)
            {
                args = new ImportChannelListArgs();
            }
            else if (name == ContextCommands.ExportChannelList.Name)
            {
                args = new ExportChannelListArgs();
            }
            else if (name == ContextCommands.AddGroup.Name)
            {
                // Group creation takes two round trips: the view model first writes a new name
                // into nameArgs, then AddGroupArgs carries that name back. If the first command is
                // refused, NewGroupName keeps whatever value GetNewGroupNameArgs starts with.
                GetNewGroupNameArgs nameArgs = new GetNewGroupNameArgs();
                CallCommand(sender, nameArgs);
                args = new AddGroupArgs(nameArgs.NewGroupName, true);
            }
            else if (name == ContextCommands.AddChannel.Name || name == ContextCommands.AddChannelInLibrary.Name)
            {
                // Adding a channel opens a dialog instead of sending args, so args stays null
                // here.
                AddChannel();
            }

            // args stays null for select, unselect, add channel and any unmatched command, so
            // nothing further is sent.
            if (args != null)
            {
                CallCommand(sender, args);
            }
        }

        public void ContextCommand_CanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            IList items = TargetItems(target);
            RoutedUICommand command = e.Command as RoutedUICommand;
            PodCastCommandArgs args = null;
            // Only the two burn commands ask the view model; every other command is enabled
            // whenever a MainVM is present.
            if (command != null && (command.Name == ContextCommands.BurnCDAudioItems.Name || command.Name == ContextCommands.BurnCDAudio.Name))
            {
                args = new BurnCDAudioArgs(items);
            }
            else if (command != null && (command.Name == ContextCommands.BurnCDDataItems.Name || command.Name == ContextCommands.BurnCDData.Name))
            {
                args = new BurnCDDataArgs(items);
            }
            e.CanExecute = ViewModel != null && (args == null || ViewModel.PodCastCommand.CanExecute(args));
        }

        /// <summary>The guard of the widget's close: true keeps the panel open.</summary>
        public bool PreviewClose()
        {
            // The view model signals a veto through CancelClose; if the command is refused, the
            // flag keeps its initial value.
            PreviewCloseArgs args = new PreviewCloseArgs();
            CallCommand(this, args);
            return args.CancelClose;
        }

        public void Close()
        {
            CallCommand(this, new CloseArgs());
        }

        /// <summary>
        /// A ListBox gives its live SelectedItems, an IList passes through as is, a single object
        /// becomes a one-item list, and null becomes an empty one. For example, the library row
        /// under a menu arrives as a list holding just that row.
        /// </summary>
        private static IList TargetItems(object target)
        {
            if (target is ListBox)
            {
                return ((ListBox)target).SelectedItems;
            }
            if (target is IList)
            {
                return (IList)target;
            }
            ArrayList items = new ArrayList();
            if (target != null)
            {
                items.Add(target);
            }
            return items;
        }

        private void RaiseSelectAll(bool isSelect)
        {
            ui_chkSelectAll.IsChecked = isSelect;
            if (SelectAllEvent != null)
            {
                SelectAllEvent(isSelect);
            }
        }

        private void AddChannel()
        {
            CreateAddChannelVMArgs args = new CreateAddChannelVMArgs();
            CallCommand(this, args);
            if (args.AddChannelVM != null)
            {
                AddressDlg popup = new AddressDlg();
                popup.DataContext = args.AddChannelVM;
                PopupHelper.ModalPopup(popup, Res.PCW_AddChannel);
            }
        }

        private void ui_chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            bool isSelect = ui_chkSelectAll.IsChecked == true;
            // Checking the box needs the page's consent; unchecking always passes, and with no
            // IsSelectAllEvent subscriber checking passes too.
            if (isSelect && IsSelectAllEvent != null && !IsSelectAllEvent())
            {
                ui_chkSelectAll.IsChecked = false;
                return;
            }
            RaiseSelectAll(isSelect);
        }

        private void BottomButton_Click(object sender, RoutedEventArgs e)
        {
            if (BottomButtonClickEvent == null)
            {
                return;
            }
            // The page must return a list, because the ArrayList copy constructor throws on null;
            // the copy keeps the args from following later selection changes.
            IList items = new ArrayList(BottomButtonClickEvent());
            PodCastCommandArgs args = null;
            // The button is told apart by the sender's identity; any other sender sends nothing.
            if (sender == ui_btnDownload)
            {
                args = new DownloadArgs(items);
            }
            else if (sender == ui_btnUpdate)
            {
                args = new UpdateArgs(items);
            }
            else if (sender == ui_btnDelete)
            {
                args = new DeleteArgs(items);
            }
            else if (sender == ui_btnSendToDevice)
            {
                args = new SendToDeviceOpenArgs(items);
            }
            else if (sender == ui_btnBurnCD)
            {
                args = new BurnCDOpenArgs(items);
            }
            if (args != null)
            {
                CallCommand(this, args);
            }
        }

        private void ui_btnAllChannel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the library selection raises SelectionChanged with no item, which switches
            // no page because only a channel row does.
            ui_lbxLibrary.SelectedItem = null;
            CallCommand(this, new SetPageArgs(PageType.AllChannel));
        }

        private void ui_btnDownloads_Click(object sender, RoutedEventArgs e)
        {
            ui_lbxLibrary.SelectedItem = null;
            CallCommand(this, new SetPageArgs(PageType.DownloadContents));
            // Unlike the all-channels button, this one also tells the page that the channel
            // selection changed.
            RaiseChannelSelectionChanged();
        }

        private void ui_lbxLibrary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ChannelList.SelectedItem (bound) has already loaded the channel's posts.
            if (ui_lbxLibrary.SelectedItem is PodCastChannelInfo)
            {
                // Group rows and a cleared selection leave the page as it is.
                CallCommand(this, new SetPageArgs(PageType.Channel));
                RaiseChannelSelectionChanged();
            }
        }

        private void RaiseChannelSelectionChanged()
        {
            if (ChannelSelectionChangedEvent != null)
            {
                ChannelSelectionChangedEvent();
            }
        }

        private void ui_lbxLibrary_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            // The row is taken from the DataContext of the element under the mouse; over empty
            // space there is none, and Handled cancels the menu.
            _libraryMenuItem = source == null ? null : source.DataContext as LibraryAreaItem;
            if (_libraryMenuItem == null)
            {
                e.Handled = true;
            }
        }

        /// <summary>The library's own commands act on the row the menu was opened over.</summary>
        private void LibraryCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The recorded row goes in as the target, so it becomes a one-item list; clearing it
            // afterwards stops a stale row from being used by a later menu.
            ContextCommand_Executed(this, _libraryMenuItem, e);
            _libraryMenuItem = null;
        }

        private void DownloadContents_Loaded(object sender, RoutedEventArgs e)
        {
            DownloadContentsView view = (DownloadContentsView)sender;
            // The DownloadBox is created on the first load only; later loads of the same view keep
            // it.
            if (view.ui_cclMain.Content == null)
            {
                view.ui_cclMain.Content = new DownloadBox();
            }
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            // Invoke blocks until the delegate has run on the UI thread; WidgetNamespace is the
            // simple name of the assembly that holds this view.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                WidgetEventAgent.CallEvent(this, new PopupEasyGuideArgs()
                {
                    WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name,
                    EventName = WidgetEventName.PopupEasyguide,
                    Destination = WidgetEventDestination.HomeThumbnail,
                });
            }));
        }
    }
}
