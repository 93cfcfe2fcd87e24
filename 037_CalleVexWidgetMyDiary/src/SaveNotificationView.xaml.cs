/*
 * Shows a confirmation dialog for sending diary items to a connected device and lets the user pick
 * the target memory. The caller sets the public properties after construction, and the Loaded
 * handler then reads them to build the message, pick the layout height and fill the memory combo
 * box from the parent's connection list. Choosing a combo entry copies its connection and memory
 * type into SelectedConnection and memoryType, and the radio buttons set saveMode. OK and Cancel
 * both close the hosting sub-frame, first writing an OK or Cancel result when that frame is a
 * MessageBoxFrame.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Widget.MyDiary
{
    public partial class SaveNotificationView : System.Windows.Controls.UserControl
    {
        public IDeviceConnection DeviceConnection { get; set; }
        /// <summary>
        /// Written by the combo selection handler; when the memory list is empty, nothing is
        /// selected and it keeps whatever the caller set.
        /// </summary>
        public IDeviceConnection SelectedConnection { get; set; }
        public MemoryType memoryType { get; set; }
        public SubFrame subFrame { get; set; }        
       
        /// <summary>
        /// Forced to All by the Loaded handler for ItemMode.All, and otherwise set by the two radio
        /// button Checked handlers.
        /// </summary>
        public SaveMode saveMode { get;set; }
        public ItemMode itemMode { get; set; }
        public string ModelName { get; set; }
        public string PhoneNumber { get; set; }       
        public string SelectedText { get; set; }
        public bool IsAnylogAlarmInfo { get; set; }
        public string AnylogInfo { get; set; }

        public DiaryType DiaryItemType { get; set; }
        /// <summary>
        /// For Dear and Restaurant items, true hides the drive list; the radio handlers overwrite
        /// it whenever a radio is checked.
        /// </summary>
        public bool IsPimsOnly { get; set; }
        private ObservableCollection<ComboBoxItem> memoryList = new ObservableCollection<ComboBoxItem>();
        /// <summary>
        /// Supplies the combo box items, one DeviceMemoryInfo per accepted connection, in the order
        /// of the parent's connection list.
        /// </summary>
        private ObservableCollection<DeviceMemoryInfo> _memoryList = new ObservableCollection<DeviceMemoryInfo>();
        
        public SaveNotificationView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SaveNotificationView_Loaded);            
        }

        void SaveNotificationView_Loaded(object sender, RoutedEventArgs e)
        {            
            string message = string.Empty;
            ui_lbMemory.Content = Res.CMN_Memory;
            ui_rdAllItems.Content = Res.MYD_MSG_All_Send;
            // All-items mode hides the selection radio panel and uses the shorter height of 120;
            // otherwise the panel is shown, the selected-items radio is checked and the height
            // grows to 170 to fit it.
            if (itemMode == ItemMode.All)
            {                
                message = string.Format(Res.MYD_Question_Device_All_Send, ModelName, PhoneNumber);
                
                
                ui_spSelectItems.Visibility = Visibility.Collapsed;
                saveMode = SaveMode.All;
                this.Height = 120;

                
            }
            else
            {
                message = string.Format(Res.MYD_Question_Device_Send, ModelName, PhoneNumber);
                ui_spSelectItems.Visibility = Visibility.Visible;
                ui_rdSelectedItems.Content = SelectedText;   
                ui_rdSelectedItems.IsChecked = true;
                this.Height = 170;

                
                // For Dear and Restaurant items already marked PIMS-only, the drive list starts
                // hidden.
                if (DiaryItemType == DiaryType.Dear || DiaryItemType == DiaryType.Restaurant)
                {
                    if (IsPimsOnly)
                        ui_grdDriveList.Visibility = Visibility.Collapsed;
                }                
            }
            ui_txtMessage.Text = message;
            
            // The list has to be filled before it is bound and its count is tested below.
            InitMemoryList();         

            

            ui_cobMemoryList.ItemsSource = _memoryList;
            // With a single entry there is nothing to choose, so the combo box is disabled but
            // still shows that entry.
            if (_memoryList.Count == 1)
                ui_cobMemoryList.IsEnabled = false;            

            if (_memoryList.Count > 0)
            {
                // The first entry becomes the default choice; with an empty list nothing is
                // selected.
                ui_cobMemoryList.SelectedIndex = 0;
            }

            if (_memoryList.Count > 1)
            {
                // With several entries, the first is also flagged as checked to match the default
                // selection.
                DeviceMemoryInfo selectedDevice = _memoryList[0];
                selectedDevice.IsChecked = true;
            }

            // The Anylog notice names the model of the selected entry's connection; with no
            // selection, the text is left unset.
            if (IsAnylogAlarmInfo)
            {
                ui_tbkAnylogInfo.Visibility = Visibility.Visible;
                DeviceMemoryInfo dmi = ui_cobMemoryList.SelectedItem as DeviceMemoryInfo;
                if (dmi != null)
                    ui_tbkAnylogInfo.Text = string.Format(Res.MYD_NotSupport_Anylog, dmi.DeviceConnection.ModelName);
            }
            else
            {
                ui_tbkAnylogInfo.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks each connection in the parent's list of DeviceConnection and adds at most one
        /// entry per connection; nothing is added when DeviceConnection is null.
        /// </summary>
        private void InitMemoryList()
        {
            if (DeviceConnection != null)
            {
                foreach (var dc in DeviceConnection.Parent.DeviceConnectionList)
                {
                    // Connections whose model name contains "W880" are accepted when they are not
                    // browsable or report UMS; all others must be browsable and have a ready
                    // drive.
                    if (dc.ModelName.Contains("W880"))
                    {
                        if (dc.CanBeBrowsed == false || dc.VolumeInfo == VolumeInfo.UMS)
                        {
                            // Single memory, or dual memory under ConnectionMode.Asus, maps to
                            // internal memory (MemoryType.Device), and UMS maps to external memory
                            // (MemoryType.SD); a dual-memory connection in any other mode passes
                            // the test above but adds no entry.
                            if (dc.VolumeInfo == VolumeInfo.SingleMemory ||
                                (dc.VolumeInfo == VolumeInfo.DualMemory && dc.ConnectionMode == ConnectionMode.Asus))
                            {
                                memoryList.Add(AddComboItem(Res.DLS_INTERNAL_MEMORY, dc));
                                _memoryList.Add(new DeviceMemoryInfo(Res.DLS_INTERNAL_MEMORY, MemoryType.Device, dc));
                            }
                            else if (dc.VolumeInfo == VolumeInfo.UMS)
                            {
                                memoryList.Add(AddComboItem(Res.DLS_EXTERNAL_MEMORY, dc));
                                _memoryList.Add(new DeviceMemoryInfo(Res.DLS_EXTERNAL_MEMORY, MemoryType.SD, dc));
                            }
                        }
                    }
                    else
                    {
                        if (dc.CanBeBrowsed && DeviceDownloadHelper.IsDriveReady(dc))
                        {
                            if (dc.VolumeInfo == VolumeInfo.SingleMemory ||
                                (dc.VolumeInfo == VolumeInfo.DualMemory && dc.ConnectionMode == ConnectionMode.Asus))
                            {
                                memoryList.Add(AddComboItem(Res.DLS_INTERNAL_MEMORY, dc));
                                _memoryList.Add(new DeviceMemoryInfo(Res.DLS_INTERNAL_MEMORY, MemoryType.Device, dc));
                            }
                            else if (dc.VolumeInfo == VolumeInfo.UMS)
                            {
                                memoryList.Add(AddComboItem(Res.DLS_EXTERNAL_MEMORY, dc));
                                _memoryList.Add(new DeviceMemoryInfo(Res.DLS_EXTERNAL_MEMORY, MemoryType.SD, dc));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a title in a ComboBoxItem and keeps the connection in its Tag.
        /// </summary>
        private ComboBoxItem AddComboItem(string title, IDeviceConnection dc)
        {
            return new ComboBoxItem() { Content =  title, Tag = dc };
        }


        /// <summary>
        /// Chooses Selected mode; for Dear and Restaurant items this also marks the save as
        /// PIMS-only, which always hides the drive list.
        /// </summary>
        private void ui_rdSelectedItems_Checked(object sender, RoutedEventArgs e)
        {
            saveMode = SaveMode.Selected;
            if (DiaryItemType == DiaryType.Dear || DiaryItemType == DiaryType.Restaurant)
            {
                IsPimsOnly = true;
                if (IsPimsOnly)
                    ui_grdDriveList.Visibility = Visibility.Collapsed;
                else
                    ui_grdDriveList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Chooses All mode; for Dear and Restaurant items this clears PIMS-only, so the drive list
        /// is shown.
        /// </summary>
        private void ui_rdAllItems_Checked(object sender, RoutedEventArgs e)
        {
            saveMode = SaveMode.All;
            if (DiaryItemType == DiaryType.Dear || DiaryItemType == DiaryType.Restaurant)
            {
                IsPimsOnly = false;
                if (IsPimsOnly)
                    ui_grdDriveList.Visibility = Visibility.Collapsed;
                else
                    ui_grdDriveList.Visibility = Visibility.Visible;
            }
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Hook for subclasses: returning false keeps the dialog open, because OnOK stops before
        /// closing.
        /// </summary>
        protected virtual bool PrepareOK()
        {
            return true;
        }

        protected virtual void OnOK()
        {
            if (!PrepareOK()) return;
            CloseSettingWindow(true);
        }

        protected virtual void OnCancel()
        {
            CloseSettingWindow(false);
        }

        /// <summary>
        /// Reads the frame from DependencyProperties.MainSubFrameProperty on this control; a
        /// MessageBoxFrame also receives OK for true and Cancel for false. With no frame found, the
        /// call does nothing.
        /// </summary>
        private void CloseSettingWindow(bool value)
        {
            SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
            {
                MessageBoxFrame messageBoxFrame = subFrame as MessageBoxFrame;
                if (messageBoxFrame != null)
                {
                    if (value == true) messageBoxFrame.ReturnMessageBoxResult = System.Windows.MessageBoxResult.OK;
                    else messageBoxFrame.ReturnMessageBoxResult = System.Windows.MessageBoxResult.Cancel;
                }
                subFrame.Close();
            }
        }

        /// <summary>
        /// Keeps exactly one entry checked: InitList clears every flag before the new choice is
        /// checked, then the choice's connection and memory type are copied out for the caller. A
        /// null selection leaves everything unchanged.
        /// </summary>
        private void ui_cobMemoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceMemoryInfo dmi = ui_cobMemoryList.SelectedItem as DeviceMemoryInfo;
            if (dmi == null)
                return;            
            InitList();
            dmi.IsChecked = true;
            SelectedConnection = dmi.DeviceConnection;
            memoryType = dmi.Type;            
        }

        private void InitList()
        {
            foreach (DeviceMemoryInfo item in _memoryList)
            {                
                item.IsChecked = false;
            }
        }
    }

    /// <summary>
    /// Combo box entry that pairs a display name and memory type with the connection it targets;
    /// IsChecked notifies bindings on every set, even when the value does not change.
    /// </summary>
    public class DeviceMemoryInfo : INotifyPropertyChanged
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set 
            { 
                isChecked = value;
                Notify("IsChecked");
            }
        }

        public string DisplayName { get; set; }
        public MemoryType Type { get; set; }
        public IDeviceConnection DeviceConnection { get; set; }

        public DeviceMemoryInfo(string displayName, MemoryType type, IDeviceConnection dc)
        {
            DisplayName = displayName;
            Type = type;
            DeviceConnection = dc;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
