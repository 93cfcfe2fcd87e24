/*
 * Popup that edits one podcast channel's settings: default-setting use, how many posts to keep,
 * how many new posts to download automatically, and the group. The command, group collection and
 * group id come from bindings to properties of the same names on the DataContext. The channel
 * object itself is assigned through PodCastChannelInfo and must be set before Loaded fires.
 * OnLoaded fills the controls from the channel, and Confirm writes the choices back into that same
 * object. Confirm and Cancel both record a MessageBoxResult on the hosting MessageBoxFrame, when
 * there is one, and close the popup. Groups added through PodCastCommand show up in the group
 * combo box through GroupCollection's change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Widget.PodCast.Common;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.View.Popup;
using CalleVex.Widget.PodCast.Controls;

namespace CalleVex.Widget.PodCast.View.Popup
{
    public partial class ChannelInfo : UserControl
    {
        public static readonly DependencyProperty PodCastCommandProperty =
                DependencyProperty.Register("PodCastCommand",
                                            typeof(ICommand),
                                            typeof(ChannelInfo),
                                            new PropertyMetadata(null));

        /// <summary>
        /// The default collection in the metadata is a single instance created once when the
        /// property is registered.
        /// </summary>
        public static readonly DependencyProperty GroupCollectionProperty =
                    DependencyProperty.Register("GroupCollection",
                                                typeof(ObservableCollection<PodCastGroupInfo>),
                                                typeof(ChannelInfo),
                                                new PropertyMetadata(new ObservableCollection<PodCastGroupInfo>()));

        /// <summary>
        /// The property type is int, so reading GroupNID before the binding supplies a value
        /// returns the int default.
        /// </summary>
        public static readonly DependencyProperty GroupNIDProperty =
                                    DependencyProperty.Register("GroupNID",
                                                                typeof(int),
                                                                typeof(ChannelInfo),
                                                                new PropertyMetadata(default(int)));

        /// <summary>
        /// Read without a null check in OnLoaded, OnConrifmClick and SetGroupList, so it has to be
        /// assigned before the control loads.
        /// </summary>
        private PodCastChannelInfo _PodCastChannelInfo;
        private ObservableCollection<object> _groupList;

        public ChannelInfo()
        {
            InitializeComponent();

            // A string path binds to the property of that name on the inherited DataContext.
            this.SetBinding(PodCastCommandProperty, "PodCastCommand");
            this.SetBinding(GroupCollectionProperty, "GroupCollection");
            this.SetBinding(GroupNIDProperty, "GroupNID");

            Loaded += this.OnLoaded;
            Unloaded += this.OnUnloaded;

            ui_btnConrifm.Click += this.OnConrifmClick;
            ui_btnCancel.Click += this.OnCancelClick;
            ui_btnAddGroup.Click += this.OnAddGroupClick;
        }

        /// <summary>
        /// Both the Loaded and Unloaded handlers detach themselves after their first run. So the
        /// load-time setup runs at most once for each instance.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= this.OnUnloaded;

            ui_btnConrifm.Click -= this.OnConrifmClick;
            ui_btnCancel.Click -= this.OnCancelClick;
            ui_btnAddGroup.Click -= this.OnAddGroupClick;
            GroupCollection.CollectionChanged -= GroupCollection_CollectionChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= this.OnLoaded;
            ui_spnChannelInfo.DataContext = PodCastChannelInfo;

            ui_chbDefault.IsChecked = PodCastChannelInfo.UseDefaultSetting;

            //Remained Post count initial
            List<CbbItem> rempostlist = new List<CbbItem>();
            CbbItem cbbitem;

            // Produces the values 0, 10, 20, 30, 40 and 50. Zero is labelled as all posts, and the
            // others use the NEWITEMS format with the count.
            for (int i = 0; i <= 50; i += 10)
            {
                cbbitem = new CbbItem();
                cbbitem.ItemValue = i;
                if (i == 0)
                {
                    cbbitem.ItemString = PodcastConstFactory.ALLPOST;
                }
                else
                {
                    cbbitem.ItemString = string.Format(PodcastConstFactory.NEWITEMS, i);
                }
                rempostlist.Add(cbbitem);
            }

            ui_cbbRemainedPost.ItemsSource = rempostlist;
            ui_cbbRemainedPost.SelectedValue = PodCastChannelInfo.MaintainedPostCount;

            //Auto Download count 
            List<CbbItem> downloadlist = new List<CbbItem>();
           
            cbbitem = new CbbItem();
            cbbitem.ItemValue = 0;
            cbbitem.ItemString = PodcastConstFactory.NOTDOWNLOAD;
            downloadlist.Add(cbbitem);

            // Together with the entries around this loop, the auto-download choices are 0 (no
            // download), 1, 3, 5 and 10.
            for (int i = 1; i <=5; i += 2)
            {

                cbbitem = new CbbItem();
                cbbitem.ItemValue = i;
                cbbitem.ItemString = string.Format(PodcastConstFactory.NEWITEMS,
                                                   i);
                downloadlist.Add(cbbitem);

            }
            cbbitem = new CbbItem();
            cbbitem.ItemValue = 10;
            cbbitem.ItemString = string.Format(PodcastConstFactory.NEWITEMS,
                                                   cbbitem.ItemValue);
            downloadlist.Add(cbbitem);

            ui_cbbAutoDownload.ItemsSource = downloadlist;
            ui_cbbAutoDownload.SelectedValue = PodCastChannelInfo.AutoDownloadPostCount;

            //Group list initial
            if (GroupCollection != null)
            {
                GroupCollection.CollectionChanged += GroupCollection_CollectionChanged;
            }

            SetGroupList();
        }

        #region Properties

        public ICommand PodCastCommand
        {
            get
            {
                return (ICommand)GetValue(PodCastCommandProperty);
            }
        }

        public ObservableCollection<PodCastGroupInfo> GroupCollection
        {
            get
            {
                return (ObservableCollection<PodCastGroupInfo>)GetValue(GroupCollectionProperty);
            }
        }

        public int GroupNID
        {
            get
            {
                return (int)GetValue(GroupNIDProperty);
            }
        }

        public PodCastChannelInfo PodCastChannelInfo
        {
            get
            {
                return _PodCastChannelInfo;
            }
            set
            {
                _PodCastChannelInfo = value;
            }
        }
        #endregion

        /// <summary>
        /// On Conrifm Click
        /// </summary>
        /// <param name="sender">Null</param>
        /// <param name="e">Null</param>
        private void OnConrifmClick(object sender, RoutedEventArgs e)
        {
            // Without a bound command, this throws instead of saving or closing.
            if (PodCastCommand == null)
            {
                throw new NotSupportedException("ChannelInfo:OnConrifmClick PodCastCommand binding fail");
            }

            PodCastGroupInfo selectedGroup = ui_cbbGroup.SelectedItem as PodCastGroupInfo;
            if (selectedGroup != null)
            {
                this.PodCastChannelInfo.GroupNID = selectedGroup.NID;

            }
            // The choices are written straight into the channel object held by this control.
            // Cancel leaves that object untouched.
            this.PodCastChannelInfo.UseDefaultSetting = ui_chbDefault.IsChecked.Value;
            this.PodCastChannelInfo.MaintainedPostCount = (int)ui_cbbRemainedPost.SelectedValue;
            this.PodCastChannelInfo.AutoDownloadPostCount = (int)ui_cbbAutoDownload.SelectedValue;

            this.PodCastChannelInfo.GroupNID = (int)ui_cbbGroup.SelectedValue;

            // The value of MainSubFrameProperty is used only when it is a MessageBoxFrame. In that
            // case OK is stored as its result before the popup closes.
            CalleVex.UI.Controls.MessageBoxFrame tmpMessageFram = this.GetValue(DependencyProperties.MainSubFrameProperty) as CalleVex.UI.Controls.MessageBoxFrame;
            if (tmpMessageFram != null)
            {
                tmpMessageFram.ReturnMessageBoxResult = MessageBoxResult.OK;
            }
            PopupHelper.Close(this);
        }

        /// <summary>
        /// On Cancel Click
        /// </summary>
        /// <param name="sender">Null</param>
        /// <param name="e">Null</param>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            CalleVex.UI.Controls.MessageBoxFrame tmpMessageFram = this.GetValue(DependencyProperties.MainSubFrameProperty) as CalleVex.UI.Controls.MessageBoxFrame;
            if (tmpMessageFram != null)
            {
                tmpMessageFram.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            }
            PopupHelper.Close(this);
        }

        /// <summary>
        /// On Add Group click
        /// </summary>
        /// <param name="sender">Null</param>
        /// <param name="e">Null</param>
        private void OnAddGroupClick(object sender, RoutedEventArgs e)
        {
            // The command is run first with a GetNewGroupNameArgs. Its NewGroupName is then used
            // both as the dialog's starting text and as the fallback name.
            GetNewGroupNameArgs newname = new GetNewGroupNameArgs();
            PodCastCommand.Execute(newname);
            GroupNameDlg dialog = new GroupNameDlg(newname.NewGroupName);

            if (PopupHelper.ModalPopup(this, dialog, PodcastConstFactory.ADDGROUP) == MessageBoxResult.OK)
            {
                string newGroupName = "";
                // An empty or whitespace-only entry falls back to the suggested name. Any other
                // text is used as typed, without trimming.
                if (string.IsNullOrEmpty(dialog.ui_txbGroup.Text) || string.IsNullOrEmpty(dialog.ui_txbGroup.Text.Trim()))
                {
                    newGroupName = newname.NewGroupName;
                }
                else
                {
                    newGroupName = dialog.ui_txbGroup.Text;
                }

                AddGroupArgs groupArgs = new AddGroupArgs(newGroupName);
                PodCastCommand.Execute(groupArgs);

                // A failed add shows ResultString in an error popup and leaves the group list
                // unchanged.
                if (groupArgs.Result == CommandResult.Fail)
                {
                    PopupHelper.Error(this, groupArgs.ResultString);
                }
            }
        }

        /// <summary>
        /// Stores the selected group in AddressDlg.SelectedGroupInfoProperty on this control, or
        /// null when the selection is not a PodCastGroupInfo, such as the NoGroup entry.
        /// </summary>
        private void ui_cbxGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                PodCastGroupInfo groupInfo = comboBox.SelectedItem as PodCastGroupInfo;
                if (groupInfo != null)
                {
                    this.SetValue(AddressDlg.SelectedGroupInfoProperty, comboBox.SelectedItem as PodCastGroupInfo);
                }
                else
                {
                    this.SetValue(AddressDlg.SelectedGroupInfoProperty, null);
                }
            }
        }

        private void GroupCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first new item of the change is added. It is then selected, since it
            // becomes the last entry.
            if (e.NewItems != null && e.NewItems.Count > 0 && e.NewItems[0] is PodCastGroupInfo)
            {
                _groupList.Add(e.NewItems[0]);
                ui_cbbGroup.SelectedIndex = _groupList.Count - 1;
            }
        }

        /// <summary>
        /// Appends to _groupList without clearing it first. It is called once from OnLoaded, which
        /// builds the list as the NoGroup entry followed by the sorted groups.
        /// </summary>
        private void SetGroupList()
        {
            if (_groupList == null)
            {
                _groupList = new ObservableCollection<object>();
            }

            NoGroup noGroup = new NoGroup();
            noGroup.Name = PodcastConstFactory.NoGroup;
            // NID 0 is the value that a stored GroupNID of -1 is mapped to below, so a channel
            // with no group shows this entry.
            noGroup.NID = 0;

            _groupList.Add(noGroup);

            foreach (LibraryAreaItem item in SortGroup(GroupCollection))
            {
                _groupList.Add(item);
            }

            ui_cbbGroup.ItemsSource = _groupList;
            if (PodCastChannelInfo.GroupNID == -1)
            {
                ui_cbbGroup.SelectedValue = 0;
            }
            else
            {
                ui_cbbGroup.SelectedValue = PodCastChannelInfo.GroupNID;
            }
        }

        /// <summary>
        /// Copies the groups into a new collection and orders it by SortOrder, moving each element
        /// in front of the first larger predecessor that follows a smaller one. Example: orders 3,
        /// 1, 2. First 1 moves to the front, giving 1, 3, 2. Then 2 moves between 1 and 3, giving
        /// 1, 2, 3. A null or empty input gives an empty collection.
        /// </summary>
        private ObservableCollection<LibraryAreaItem> SortGroup(ObservableCollection<PodCastGroupInfo> groupCollection)
        {
            ObservableCollection<LibraryAreaItem> result = new ObservableCollection<LibraryAreaItem>();
            if (groupCollection == null || groupCollection.Count == 0)
                return result;

            foreach (PodCastGroupInfo item in groupCollection)
            {
                result.Add(item);
            }

            for (int i = 1; i < result.Count; i++)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (result[i].SortOrder < result[j].SortOrder)
                    {
                        if (j == 0 || result[j - 1].SortOrder < result[i].SortOrder)
                        {
                            LibraryAreaItem tmpNode = result[i];
                            result.Remove(tmpNode);
                            result.Insert(j, tmpNode);
                            break;
                        }
                    }
                }
            }

            return result;
        }

    }

    /// <summary>
    /// Value and display text pair used as the entries of the post-count and auto-download combo
    /// boxes.
    /// </summary>
    class CbbItem
    {
        public int ItemValue { get; set; }
        public string ItemString { get; set; }
    }
}
