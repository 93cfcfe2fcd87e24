/*
 * Runs a small wizard that adds a podcast channel by URL or modifies an existing one, shown as a
 * modal popup. The DataContext supplies the command, the mode, the channel, and the group list
 * through bindings, and the selected group is pushed back one way. Each action builds a typed args
 * object, runs it through PodCastCommand, then reads its Result and ResultString. Loading shows
 * the Basic page and fills the group combo box. Next checks in add mode whether the URL already
 * exists, then starts an availability check on the Continue page. The check's ResultCalled
 * callback moves on to the Result page, or in modify mode asks the user or modifies directly, and
 * Confirm finally adds the channel. ChangeStep switches the visible panels and buttons, but only
 * while the host frame is present and not closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.PodCast.View.Popup
{
    public partial class AddressDlg : UserControl
    {
        /// <summary>
        /// Bound in the constructor to the DataContext's PodCastCommand. OnNextClick and
        /// OnConrifmClick throw if the binding yields no command.
        /// </summary>
        public static readonly DependencyProperty PodCastCommandProperty =
          DependencyProperty.Register("PodCastCommand",
                                      typeof(ICommand),
                                      typeof(AddressDlg),
                                      new PropertyMetadata(null));

        public static readonly DependencyProperty ChannelInfoProperty =
         DependencyProperty.Register("ChannelInfo",
                                     typeof(PodCastChannelInfo),
                                     typeof(AddressDlg),
                                     new PropertyMetadata(null));

        public static readonly DependencyProperty IsModifyProperty =
         DependencyProperty.Register("IsModify",
                                     typeof(bool),
                                     typeof(AddressDlg),
                                     new PropertyMetadata(false));

        /// <summary>
        /// The default in the metadata is a single collection instance, shared by every AddressDlg
        /// whose binding supplies no value.
        /// </summary>
        public static readonly DependencyProperty GroupCollectionProperty =
         DependencyProperty.Register("GroupCollection",
                                     typeof(ObservableCollection<PodCastGroupInfo>),
                                     typeof(AddressDlg),
                                     new PropertyMetadata(new ObservableCollection<PodCastGroupInfo>()));

        public static readonly DependencyProperty SelectedGroupInfoProperty =
         DependencyProperty.Register("SelectedGroupInfo",
                                     typeof(PodCastGroupInfo),
                                     typeof(AddressDlg),
                                     new PropertyMetadata(null));

        /// <summary>
        /// Kept so OnUnloaded can detach the callback if the dialog goes away before the
        /// availability result arrives.
        /// </summary>
        private IsURLAvailableArgs argsURLAvailable;
        /// <summary>
        /// Cached in OnLoaded and nulled in OnUnloaded. While it is null, ChangeStep and the
        /// failure branch of OnURLAvailableResultCalled do nothing.
        /// </summary>
        private MessageBoxFrame subFrame;
        /// <summary>
        /// Items for the group combo box: a NoGroup placeholder first, then the groups sorted by
        /// SortOrder, then groups added later at the end. It is typed object so it can hold both
        /// kinds.
        /// </summary>
        private ObservableCollection<object> _groupList;
        public AddressDlg()
        {
            InitializeComponent();
            // These bindings have no Source, so they resolve against the inherited DataContext.
            SetBinding(PodCastCommandProperty, "PodCastCommand");
            SetBinding(IsModifyProperty, "IsModify");
            SetBinding(ChannelInfoProperty, "ChannelInfo");
            SetBinding(GroupCollectionProperty, "GroupCollection");
            SetBinding(SelectedGroupInfoProperty, new Binding("SelectedGroupInfo") { Mode = BindingMode.OneWayToSource });
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            ui_btnBack.Click += OnBackClick;
            ui_btnNext.Click += OnNextClick;
            ui_btnConrifm.Click += OnConrifmClick;
            ui_btnCancel.Click += OnCancelClick;
            ui_btnGroup.Click += OnAddGroupClick;
        }

        /// <summary>
        /// Filled only from command results: with the added channel after a successful Confirm, or
        /// with the already-existing channel when the URL is a duplicate.
        /// </summary>
        public PodCastChannelInfo DlgChannelInfo { get; set; }

        public ICommand PodCastCommand
        {
            get
            {
                return (ICommand)GetValue(AddressDlg.PodCastCommandProperty);
            }
        }

        public PodCastChannelInfo ChannelInfo
        {
            get
            {
                return (PodCastChannelInfo)GetValue(AddressDlg.ChannelInfoProperty);
            }
        }

        public bool IsModify
        {
            get
            {
                return (bool)GetValue(AddressDlg.IsModifyProperty);
            }
        }

        public ObservableCollection<PodCastGroupInfo> GroupCollection
        {
            get
            {
                return (ObservableCollection<PodCastGroupInfo>)GetValue(AddressDlg.GroupCollectionProperty);
            }
        }

        public PodCastGroupInfo SelectedGroupInfo
        {
            get
            {
                return (PodCastGroupInfo)GetValue(AddressDlg.SelectedGroupInfoProperty);
            }
            set
            {
                SetValue(AddressDlg.SelectedGroupInfoProperty, value);
            }
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs only once, because a second pass would add another NoGroup and duplicate every
            // group in _groupList.
            Loaded -= OnLoaded;
            subFrame = GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            // subFrame must be set before this call, otherwise ChangeStep ignores it and the Basic
            // page is never configured.
            ChangeStep(PageStatus.Basic);

            if (GroupCollection != null)
            {
                GroupCollection.CollectionChanged += GroupCollection_CollectionChanged;
            }

            SetGroupList();
            // Queued at ContextIdle so focusing runs after pending higher-priority layout work,
            // when the URL box can accept focus.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new SetFocusInput(SetFocusGroupInput));
        }

   

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            subFrame = null;
            if (GroupCollection != null)
            {
                GroupCollection.CollectionChanged -= GroupCollection_CollectionChanged;
            }
            // Detaching stops a late availability result from driving an unloaded dialog.
            if (argsURLAvailable != null)
            {
                argsURLAvailable.ResultCalled -= OnURLAvailableResultCalled;
                argsURLAvailable = null;
            }

            ui_btnBack.Click -= OnBackClick;
            ui_btnNext.Click -= OnNextClick;
            ui_btnConrifm.Click -= OnConrifmClick;
            ui_btnCancel.Click -= OnCancelClick;
            ui_btnGroup.Click -= OnAddGroupClick;
        }

        private void OnAddGroupClick(object sender, RoutedEventArgs e)
        {
            // The command supplies a default group name, used both as the name dialog's initial
            // text and as the fallback for blank input.
            GetNewGroupNameArgs args = new GetNewGroupNameArgs();
            PodCastCommand.Execute(args);
            GroupNameDlg groupNameDlg = new GroupNameDlg(args.NewGroupName);
            if (PopupHelper.ModalPopup(this, groupNameDlg, PodcastConstFactory.ADDGROUP) == MessageBoxResult.OK)
            {
                string newName = "";
                if (string.IsNullOrEmpty(groupNameDlg.ui_txbGroup.Text) || string.IsNullOrEmpty(groupNameDlg.ui_txbGroup.Text.Trim()))
                {
                    newName = args.NewGroupName;
                }
                else
                {
                    newName = groupNameDlg.ui_txbGroup.Text;
                }
                AddGroupArgs addGroup = new AddGroupArgs(newName);
                PodCastCommand.Execute(addGroup);
                if (addGroup.Result == CommandResult.Fail)
                {
                    PopupHelper.Error(this, addGroup.ResultString);
                    // On failure the error is shown and the whole add-group flow restarts with a
                    // freshly requested default name, repeating until a name is accepted or the
                    // user cancels.
                    OnAddGroupClick(ui_btnGroup, null);
                }
            }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel is written into the hosting frame's result before the popup closes.
            MessageBoxFrame approveFrame = GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
            if (approveFrame != null)
            {
                approveFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            }
            PopupHelper.Close(this);
        }

        private void OnConrifmClick(object sender, RoutedEventArgs e)
        {

            if (PodCastCommand == null)
            {
                throw new System.NotSupportedException("AddressDlg:OnNextClick PodCastCommand binding fail");
            }

            AddChannelExecute();
        }

        /// <summary>
        /// On success the channel returned by the command is kept in DlgChannelInfo, and the frame
        /// result is set to OK before closing. On failure the dialog stays open and shows the
        /// error.
        /// </summary>
        private void AddChannelExecute()
        {
            var addChannelArgs = new AddChannelArgs(ChannelInfo);
            PodCastCommand.Execute(addChannelArgs);
            if (addChannelArgs.Result == CommandResult.Success)
            {
                DlgChannelInfo = addChannelArgs.ChannelInfo;
                MessageBoxFrame approveFrame = GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
                if (approveFrame != null)
                {
                    approveFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                PopupHelper.Close(this);
            }
            else
            {
                PopupHelper.Error(this, addChannelArgs.ResultString);
            }
        }

        /// <summary>
        /// Reached only from OnURLAvailableResultCalled in modify mode. Unlike AddChannelExecute,
        /// it leaves DlgChannelInfo unchanged.
        /// </summary>
        private void ModifyChannelExecute()
        {
            var setChannelArgs = new ModifyChannelArgs(ChannelInfo);
            PodCastCommand.Execute(setChannelArgs);
            if (setChannelArgs.Result == CommandResult.Success)
            {
                MessageBoxFrame approveFrame = GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;
                if (approveFrame != null)
                {

                    approveFrame.ReturnMessageBoxResult = MessageBoxResult.OK;
                }

                PopupHelper.Close(this);
            }
            else
            {
                PopupHelper.Error(this, setChannelArgs.ResultString);
            }
        }

        private void OnNextClick(object sender, RoutedEventArgs e)
        {
            if (PodCastCommand == null)
            {
                throw new System.NotSupportedException("AddressDlg:OnNextClick PodCastCommand binding fail");
            }

            //add wizard 경우에는 바로 플러그인을 가져 온다.
            if (!IsModify)
            {
                IsURLExistArgs isURLExistArgs = new IsURLExistArgs(ui_txtURL.Text);
                PodCastCommand.Execute(isURLExistArgs);
                if (isURLExistArgs.Result != CommandResult.Success)
                {
                    DlgChannelInfo = isURLExistArgs.ExistChannelInfo;
                    PopupHelper.Error(this, isURLExistArgs.ResultString);
                    PopupHelper.Close(this);
                    return;
                }
            }

            argsURLAvailable = new IsURLAvailableArgs(ui_txtURL.Text);
            // The callback is subscribed and the Continue page shown before Execute, so a result
            // raised during Execute is not missed. Continue also disables Next and Cancel while
            // waiting.
            argsURLAvailable.ResultCalled += OnURLAvailableResultCalled;
            ChangeStep(PageStatus.Continue);
            PodCastCommand.Execute(argsURLAvailable);

            // A failure that is already set when Execute returns sends the dialog back to the
            // Basic page here; later outcomes arrive through OnURLAvailableResultCalled.
            if (argsURLAvailable.Result != CommandResult.Success)
            {
                PopupHelper.Error(this, argsURLAvailable.ResultString);
                ChangeStep(PageStatus.Basic);
                return;
            }
        }

        private void OnURLAvailableResultCalled(PodCastCommandArgs args)
        {
            // Unsubscribes at once, so each availability check is handled a single time.
            args.ResultCalled -= OnURLAvailableResultCalled;
            if (args.Result == CommandResult.Success)
            {
                // In add mode a successful check leads to the Result page, where Confirm adds the
                // channel. In modify mode the command decides whether the channel counts as new:
                // if not Success, the user chooses between the Result page (Yes) and the Basic
                // page (No); if Success, the channel is modified in place.
                if (!IsModify)
                {
                    ChangeStep(PageStatus.Result);
                }
                else
                {
                    IsNewChannelArgs isNewChannelArgs = new IsNewChannelArgs();
                    isNewChannelArgs.NewChannelInfo = ChannelInfo;
                    PodCastCommand.Execute(isNewChannelArgs);
                    if (isNewChannelArgs.Result != CommandResult.Success)
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this, PodcastConstFactory.MESSAGE_MODIFYCHANNELALERT, Res.CDB_NOTICE_TITLE, MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                        {
                            ChangeStep(PageStatus.Result);
                        }
                        else
                        {
                            ChangeStep(PageStatus.Basic);
                        }
                    }
                    else
                    {
                        ModifyChannelExecute();
                    }
                }
            }
            else
            {
                // Failures are reported only while the frame exists and its close was not clicked,
                // so closing during a check shows no error.
                if (subFrame != null && !subFrame.IsCloseClick)
                {
                    ChangeStep(PageStatus.Basic);
                    PopupHelper.Error(this, args.ResultString);
                }
            }
        }

        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            ChangeStep(PageStatus.Basic);
        }


        /// <summary>
        /// Basic is URL entry, Continue is waiting with a progress bar and disabled buttons, and
        /// Result is the second panel with Back and Confirm.
        /// </summary>
        private enum PageStatus
        {
            Basic,
            Continue,
            Result
        }

        private void ChangeStep(PageStatus ps)
        {
            // Calls that arrive during teardown, with no frame or with its close clicked, leave
            // the UI untouched.
            if (subFrame != null && !subFrame.IsCloseClick)
            {
                switch (ps)
                {
                    case PageStatus.Basic:
                        ui_stpStep1.Visibility = Visibility.Visible;
                        ui_dkpStep2.Visibility = Visibility.Collapsed;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;

                        ui_prgWait.Visibility = Visibility.Collapsed;
                        
                        ui_btnNext.IsEnabled = true;
                        ui_btnCancel.IsEnabled = true;
                        // In modify mode the Next button is labelled Confirm, but clicking it
                        // still goes through OnNextClick, which skips the existence check.
                        if (IsModify)
                        {
                            subFrame.Title = PodcastConstFactory.MODIFYCHANNEL;
                            ui_tbxTopMessage.Text = PodcastConstFactory.MESSAGE_MODIFYCHANNEL;
                            ui_btnNext.Content = Res.CMN_Confirm;
                        }
                        else
                        {
                            subFrame.Title = PodcastConstFactory.ADDCHANNEL;
                            ui_tbxTopMessage.Text = PodcastConstFactory.MESSAGE_ADDCHANNEL;
                            ui_btnNext.Content = Res.CMN_Next;
                        }
                        break;
                    case PageStatus.Continue:
                        ui_stpStep1.Visibility = Visibility.Visible;
                        ui_dkpStep2.Visibility = Visibility.Collapsed;
                        ui_btnBack.Visibility = Visibility.Collapsed;
                        ui_btnNext.Visibility = Visibility.Visible;
                        ui_btnConrifm.Visibility = Visibility.Collapsed;

                        ui_prgWait.Visibility = Visibility.Visible;
                        
                        ui_btnNext.IsEnabled = false;
                        ui_btnCancel.IsEnabled = false;
                        break;
                    case PageStatus.Result:
                        ui_stpStep1.Visibility = Visibility.Collapsed;
                        ui_dkpStep2.Visibility = Visibility.Visible;
                        ui_btnBack.Visibility = Visibility.Visible;
                        ui_btnNext.Visibility = Visibility.Collapsed;
                        ui_btnConrifm.Visibility = Visibility.Visible;

                        ui_prgWait.Visibility = Visibility.Collapsed;

                        ui_btnNext.IsEnabled = true;
                        ui_btnCancel.IsEnabled = true;
                        // The Result page is always titled as adding a channel, even when it is
                        // reached from modify mode after the user chooses Yes.
                        subFrame.Title = PodcastConstFactory.ADDCHANNEL;
                        break;
                    default:
                        throw new System.NotSupportedException("AddressDlg:ChangeStep Unknown parameter.");
                }
            }
        }

        /// <summary>
        /// Any item that is not a PodCastGroupInfo, such as the NoGroup placeholder, writes null to
        /// SelectedGroupInfo.
        /// </summary>
        private void ui_cbxGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmbox = sender as ComboBox;
            if (cmbox != null)
            {
                if (cmbox.SelectedItem is PodCastGroupInfo)
                {
                    SetValue(SelectedGroupInfoProperty, (PodCastGroupInfo)cmbox.SelectedItem);
                }
                else
                {
                    SetValue(SelectedGroupInfoProperty, null);
                }
            }
        }

        private void GroupCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only the first new item is used. It is appended after the sorted groups, whatever
            // its SortOrder, and selected right away.
            if (e.NewItems[0] is PodCastGroupInfo)
            {
                _groupList.Add(e.NewItems[0]);
                ui_cbxGroup.SelectedIndex = _groupList.Count - 1;
            }
        }


        private void SetGroupList()
        {
            // The NoGroup entry is added on every call, so this relies on OnLoaded running only
            // once.
            if (_groupList == null) { _groupList = new ObservableCollection<object>(); }
            NoGroup noGroup = new NoGroup();
            noGroup.Name = PodcastConstFactory.NoGroup;
            _groupList.Add(noGroup);

            foreach (PodCastGroupInfo info in SortGroup(GroupCollection))
            {
                _groupList.Add(info);
            }
            ui_cbxGroup.ItemsSource = _groupList;
        }

        /// <summary>
        /// Returns a new collection and leaves the bound one unchanged; null or empty input gives
        /// an empty result.
        /// </summary>
        private ObservableCollection<PodCastGroupInfo> SortGroup(ObservableCollection<PodCastGroupInfo> groupCollection)
        {
            ObservableCollection<PodCastGroupInfo> sortedGroupCollection = new ObservableCollection<PodCastGroupInfo>();

            if (groupCollection == null || groupCollection.Count == 0 )
            {
                return sortedGroupCollection;
            }

            foreach (PodCastGroupInfo info in groupCollection)
            {
                sortedGroupCollection.Add(info);
            }

            // For each item i, scans left for the first j where item i sorts before item j and
            // after item j-1 (or j is 0), then moves it there. Example with SortOrders [3,1,2]:
            // i=1 moves 1 to index 0, giving [1,3,2]; i=2 finds 2<3 and 1<2 at j=1, giving
            // [1,2,3].
            for (int i = 1; i < sortedGroupCollection.Count; i++)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (sortedGroupCollection[i].SortOrder < sortedGroupCollection[j].SortOrder)
                    {
                        if (j == 0 || sortedGroupCollection[j - 1].SortOrder < sortedGroupCollection[i].SortOrder)
                        {
                            PodCastGroupInfo Item = sortedGroupCollection[i];
                            sortedGroupCollection.Remove(Item);
                            sortedGroupCollection.Insert(j, Item);
                            break;
                        }
                    }
                }
            }
            return sortedGroupCollection;
        }
        
        private void SetFocusGroupInput()
        {
            ui_txtURL.Focus();
            // Moves the caret to the end of any existing URL text instead of selecting it.
            ui_txtURL.SelectionStart = ui_txtURL.Text.Length;
        }


        /// <summary>
        /// Delegate type used to queue SetFocusGroupInput through BeginInvoke in OnLoaded.
        /// </summary>
        private delegate void SetFocusInput();
    }
    /// <summary>
    /// Placeholder item that is always first in the group combo box; only Name is set in this code.
    /// </summary>
    public class NoGroup
    {
        public string Name { get; set; }
        public int NID { get; set; }
    }
}
