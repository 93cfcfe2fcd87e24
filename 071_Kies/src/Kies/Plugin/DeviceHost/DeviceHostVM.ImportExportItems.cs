/*
 * Holds the import, export and transfer state of a device view model and the flags that lock tabs
 * while a job runs. The Add* methods fill three lazily created lists of item models, and the Get*
 * methods look items up again by title. While a job runs,
 * SetIsMultimediaItemExportingToEnableOrDisableAllCategories turns on the busy flags. When it
 * ends, each flag is cleared only if no item in its list still shows loading. CurrentTab keeps the
 * three tab radio buttons and the per-item IsImportTab mode in step. The remaining properties are
 * bindable visibility and selection values; several are computed from the connected device or the
 * registry.
 */
using DeviceHost.Model;
using Kies.Common.DeviceService;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Kies.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Management;
using System.Data;
namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceHostVM : Kies.MVVM.ViewModelBase, IDisposable, IMultimediaSync, Kies.Interface.Device.IHasChildContextMenu, IShowLoadingAnimation
    {
        /// <summary>
        /// The three flags mean "busy", so enabling the tabs clears them and disabling sets them.
        /// The early return keeps the two branches apart.
        /// </summary>
        private void EnableOrDisableAllTabs(bool enable)
        {
            if (enable)
            {
                //tab enable
                IsImportingOrExportingPims = false;
                IsImportingOrExportingMultimedia = false;
                IsTransferingToOtherDevice = false;
                return;
            }
            //tab disable
            IsImportingOrExportingPims = true;
            IsImportingOrExportingMultimedia = true;
            IsTransferingToOtherDevice = true;

        }
        void _importExportPimsItemsList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Looks the title up only in the multimedia list, so an unknown title does nothing.
        /// Starting a job locks all three tab groups at once. Ending a job always clears the
        /// multimedia flag, but clears the PIMS and transfer flags only if no item in those lists
        /// still shows loading. For example, if a contact export has ShowLoading true when a music
        /// export ends, IsImportingOrExportingPims stays true.
        /// </summary>
        private void SetIsMultimediaItemExportingToEnableOrDisableAllCategories(string title, bool isProcessing)
        {
            ImportOrExportOrTransferBaseModel model = GetImportOrExportMultimediaItem(title);
            if (model != null)
            {
                if (isProcessing == true)
                {
                    this.IsImportingOrExportingMultimedia = true;
                    this.IsImportingOrExportingPims = true;
                    this.IsTransferingToOtherDevice = true;
                    model.ShowLoading = true;
                    // The loading message is built from the device name and the item title, and
                    // the global animation is shown along with the item's own spinner.
                    this.LoadingDeviceMessage = string.Format(Res.MSG_TaskMessageLoading, DeviceHelper.DeviceName, title);
                    this.ShowLoadingAnimation = true;
                    if (model is ImportOrExportPimsModel)
                    {
                        (model as ImportOrExportPimsModel).IsImporting = false;
                        (model as ImportOrExportPimsModel).IsExporting = true;
                    }                   
                }
                else
                {
                    // The item's ShowLoading is cleared before the Any checks run, so the item
                    // that just finished does not count as still busy.
                    model.ShowLoading = false;
                    this.ShowLoadingAnimation = false;
                    this.IsImportingOrExportingMultimedia = false;
                    if (!IsAnyPimsItemImportingOrExporting())
                    {
                        this.IsImportingOrExportingPims = false;
                    }
                    if (!IsAnyItemTransfering())
                    {
                        this.IsTransferingToOtherDevice = false;
                    }
                    if (model is ImportOrExportPimsModel)
                    {
                        (model as ImportOrExportPimsModel).IsImporting = false;
                        (model as ImportOrExportPimsModel).IsExporting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the import/export mode to every PIMS and multimedia item so each one binds its
        /// import or export side. Passing true selects the import side.
        /// </summary>
        private void SetImportExportMode(bool value)
        {
            foreach (ImportOrExportPimsModel item in ImportExportPimsItemsList)
            {
                item.IsImportTab = value;
            }
            foreach (ImportOrExportMultimediaModel item in ImportExportMultimediaItemsList)
            {
                item.IsImportTab = value;
            }
        }

        /// <summary>
        /// Searches the transfer list first and then the multimedia list, returning the first
        /// exact, case-sensitive title match, or null if neither list has one.
        /// </summary>
        private ImportOrExportOrTransferBaseModel GetTransferItem(string title)
        {
            foreach (ImportOrExportOrTransferBaseModel item in TransferItemsList)
            {
                if (item.Title.Equals(title))
                {
                    return item;
                }
            }
            foreach (ImportOrExportOrTransferBaseModel item in ImportExportMultimediaItemsList)
            {
                if (item.Title.Equals(title))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by exact title; returns the first match, or null when no PIMS item has
        /// that title.
        /// </summary>
        private ImportOrExportPimsModel GetImportOrExportPimsItem(string title)
        {
            foreach (ImportOrExportPimsModel item in ImportExportPimsItemsList)
            {
                if (item.Title.Equals(title))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// True as soon as any PIMS item shows loading. A null or empty list gives false.
        /// </summary>
        private bool IsAnyPimsItemImportingOrExporting()
        {
            if (ImportExportPimsItemsList != null)
            {
                foreach (ImportOrExportPimsModel item in ImportExportPimsItemsList)
                {
                    if (item.ShowLoading == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same check over the transfer list. A null or empty list gives false.
        /// </summary>
        private bool IsAnyItemTransfering()
        {
            if (TransferItemsList != null)
            {
                foreach (ImportOrExportOrTransferBaseModel item in TransferItemsList)
                {
                    if (item.ShowLoading == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search over the multimedia list by exact title; returns null when nothing
        /// matches.
        /// </summary>
        private ImportOrExportMultimediaModel GetImportOrExportMultimediaItem(string title)
        {
            foreach (ImportOrExportMultimediaModel item in ImportExportMultimediaItemsList)
            {
                if (item.Title.Equals(title))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The view assigns these radio buttons. They may still be null, and CurrentTab checks each
        /// one before touching it.
        /// </summary>
        public System.Windows.Controls.RadioButton ImportRadioButton
        {
            get;
            set;
        }

        public System.Windows.Controls.RadioButton ExportRadioButton
        {
            get;
            set;
        }

        public System.Windows.Controls.RadioButton TransferRadioButton
        {
            get;
            set;
        }

        public Visibility TransferTabVisibility
        {
            get
            {
                return _transferTabVisibility;
            }

            set
            {
                _transferTabVisibility = value;
                this.OnPropertyChanged("TransferTabVisibility");
            }
        }

        /// <summary>
        /// Stores the tab, then syncs the UI. The radio buttons are only touched when the target
        /// button exists and its IsChecked is exactly false. A button already checked, or one in
        /// the null (indeterminate) state, is left as it is. Import and export share the item lists
        /// and differ only in the mode passed to SetImportExportMode. The transfer tab clears
        /// IsImportOrExportTab instead.
        /// </summary>
        public CurrentImportExportTransferTab CurrentTab
        {
            get
            {
                return _currentTab;
            }

            set
            {
                _currentTab = value;
                switch (_currentTab)
                {
                    case CurrentImportExportTransferTab.IMPORT_TAB:
                        if (ImportRadioButton != null)
                        {
                            if (ImportRadioButton.IsChecked == false)
                            {
                                if (ExportRadioButton != null)
                                {
                                    ExportRadioButton.IsChecked = false;
                                }
                                if (TransferRadioButton != null)
                                {
                                    TransferRadioButton.IsChecked = false;
                                }
                                ImportRadioButton.IsChecked = true;
                            }
                        }
                        IsImportOrExportTab = true;
                        SetImportExportMode(true);
                        break;
                    case CurrentImportExportTransferTab.EXPORT_TAB:

                        if (ExportRadioButton != null)
                        {
                            if (ExportRadioButton.IsChecked == false)
                            {
                                if (ImportRadioButton != null)
                                {
                                    ImportRadioButton.IsChecked = false;
                                }
                                if (TransferRadioButton != null)
                                {
                                    TransferRadioButton.IsChecked = false;
                                }
                                ExportRadioButton.IsChecked = true;
                            }
                        }
                        IsImportOrExportTab = true;
                        SetImportExportMode(false);
                        break;
                    case CurrentImportExportTransferTab.TRANSFER_TAB:
                        if (TransferRadioButton != null)
                        {
                            if (TransferRadioButton.IsChecked == false)
                            {
                                if (ImportRadioButton != null)
                                {
                                    ImportRadioButton.IsChecked = false;
                                }
                                if (ExportRadioButton != null)
                                {
                                    ExportRadioButton.IsChecked = false;
                                }
                                TransferRadioButton.IsChecked = true;
                                // On first entry to the transfer tab, an unselected target (-1)
                                // defaults to the first device. This happens only when the
                                // transfer button exists and was not yet checked.
                                if (SelectedTargetDeviceIndex == -1)
                                {
                                    SelectedTargetDeviceIndex = 0;
                                }
                            }
                        }
                        IsImportOrExportTab = false;
                        break;
                }
                // The change notification is raised after all the side effects, so bindings see
                // the radio buttons and item modes already updated.
                this.OnPropertyChanged("CurrentTab");
            }
        }

        public bool IsImportingOrExportingPims
        {
            get
            {
                return _isImportingOrExportingPims;
            }

            set
            {
                _isImportingOrExportingPims = value;
                this.OnPropertyChanged("IsImportingOrExportingPims");
            }
        }

        public bool IsImportingOrExportingMultimedia
        {
            get
            {
                return _isImportingOrExportingMultimedia;
            }

            set
            {
                _isImportingOrExportingMultimedia = value;
                this.OnPropertyChanged("IsImportingOrExportingMultimedia");
            }
        }

        public bool IsTransferingToOtherDevice
        {
            get
            {
                return _isTransferingToOtherDevice;
            }

            set
            {
                _isTransferingToOtherDevice = value;
                this.OnPropertyChanged("IsTransferingToOtherDevice");
            }
        }

        public bool IsImportOrExportTab
        {
            get
            {
                return _isImportOrExportTab;
            }

            set
            {
                _isImportOrExportTab = value;
                this.OnPropertyChanged("IsImportOrExportTab");
            }
        }

        /// <summary>
        /// Builds a single transfer entry and appends it to TransferItemsList. If setting an image
        /// throws, the exception is swallowed and the item is still added without the remaining
        /// image.
        /// </summary>
        private void AddImportExportTransferItem(string title, string normalImage, string disabledImage, string buttonContent, ICommand buttonCommand, string helpMsg)
        {

            ImportOrExportOrTransferBaseModel model = new ImportOrExportOrTransferBaseModel();
            model.Title = title;
            try
            {
                model.NormalImage = normalImage;
                model.DisabledImage = disabledImage;
            }
            catch
            {

            }
            model.ButtonCommand = buttonCommand;
            model.ButtonContent = buttonContent;
            model.HelpMsg = helpMsg;
            this.TransferItemsList.Add(model);
        }

        /// <summary>
        /// The import title doubles as the item's Title, which the Get* lookups match against.
        /// Titles containing the message menu text show the excludes-items note. Titles containing
        /// the phonebook menu text copy this view model's current PhonebookAddedMessageVisibility.
        /// Visibility is an enum, so this copies the value at the time of the add, and later
        /// changes to the view model property do not reach the item.
        /// </summary>
        private void AddImportExportPimsItem(string importTitle, string exportTitle, string importnormalImage, string importdisabledImage, string exportnormalImage, string exportdisabledImage, ICommand importCommand, ICommand exportCommand, string importHelpMsg, string exportHelpMsg,bool isImportTab)
        {

            ImportOrExportPimsModel model = new ImportOrExportPimsModel();
            model.ImportTitle = importTitle;
            model.ExportTitle = exportTitle;
            model.Title = importTitle;

            try
            {
                if (model.Title.Contains(Res.MNU_Message))
                {
                    model.IsExcludesItemsMessaege = Visibility.Visible;
                }
                else
                {
                    model.IsExcludesItemsMessaege = Visibility.Collapsed;
                }

                if (model.Title.Contains(Res.MNU_Phonebook))
                {
                    model.PhonebookAddedMessageVisibility = this.PhonebookAddedMessageVisibility;
                }
                else
                {
                    model.PhonebookAddedMessageVisibility = Visibility.Collapsed;
                }

                model.ImportNormalImage = importnormalImage;
                model.ImportDisabledImage = importdisabledImage;
                model.ExportNormalImage = exportnormalImage;
                model.ExportDisabledImage = exportdisabledImage;
            }
            catch { }
            model.ImportCommand = importCommand;
            model.ExportCommand = exportCommand;
            model.ImportHelpMsg = importHelpMsg;
            model.ExportHelpMsg = exportHelpMsg;
            model.IsImportTab = isImportTab;
            this.ImportExportPimsItemsList.Add(model);
        }

        /// <summary>
        /// Forwards to the full overload with no folder-import command, so items added through this
        /// overload never get IsMVP set.
        /// </summary>
        private void AddImportExportMultimediaItem(string importTitle, string exportTitle, string importnormalImage, string importdisabledImage, string exportnormalImage, string exportdisabledImage, ICommand importCommand, ICommand exportCommand, string importNormalHelpMsg, string importNotSupportedHelpMsg, string exportNormalHelpMsg, string exportNotSupportedHelpMsg, bool isImportSupported, bool isExportSupported, bool isImportTab, bool isChecked, string checkBoxContent)
        {
            AddImportExportMultimediaItem(importTitle, exportTitle, importnormalImage, importdisabledImage, exportnormalImage, exportdisabledImage, importCommand, null, exportCommand, importNormalHelpMsg, importNotSupportedHelpMsg, exportNormalHelpMsg, exportNotSupportedHelpMsg, isImportSupported, isExportSupported, isImportTab, isChecked, checkBoxContent);
        }

        /// <summary>
        /// Fills a multimedia item with both import and export sides, each with its own supported
        /// flag and help texts (normal and not supported), and appends it to
        /// ImportExportMultimediaItemsList.
        /// </summary>
        private void AddImportExportMultimediaItem(string importTitle, string exportTitle, string importnormalImage, string importdisabledImage, string exportnormalImage, string exportdisabledImage, ICommand importCommand, ICommand folderimportCommand, ICommand exportCommand, string importNormalHelpMsg, string importNotSupportedHelpMsg, string exportNormalHelpMsg, string exportNotSupportedHelpMsg, bool isImportSupported, bool isExportSupported, bool isImportTab, bool isChecked, string checkBoxContent)
        {

            ImportOrExportMultimediaModel model = new ImportOrExportMultimediaModel();
            model.ImportTitle = importTitle;
            model.ExportTitle = exportTitle;
         
            try
            {
                model.ImportNormalImage = importnormalImage;
                model.ImportDisabledImage = importdisabledImage;
                model.ExportNormalImage = exportnormalImage;
                model.ExportDisabledImage = exportdisabledImage;
            }
            catch { }
            model.ImportCommand = importCommand;
            model.ExportCommand = exportCommand;
            // A folder-import command marks the item with IsMVP and attaches the command. With
            // null, both keep their defaults.
            if (folderimportCommand != null)
            {
                model.IsMVP = true;
                model.ImportFolderCommmnad = folderimportCommand;
            }
            model.NormalImportHelpMsg = importNormalHelpMsg;
            model.NotSupportedImportHelpMsg = importNotSupportedHelpMsg;
            model.NormalExportHelpMsg = exportNormalHelpMsg;
            model.NotSupportedExportHelpMsg = exportNotSupportedHelpMsg;
            model.IsImportSupported = isImportSupported;
            model.IsExportSupported = isExportSupported;
            model.CheckBoxContent = checkBoxContent;
            model.IsImportTab = isImportTab;
            model.IsChecked = isChecked;
            this.ImportExportMultimediaItemsList.Add(model);
        }






        private ObservableCollection<ImportOrExportPimsModel> _importExportPimsItemsList;

        /// <summary>
        /// Created on first read, and the CollectionChanged handler is attached at that moment. A
        /// list assigned through the setter does not get the handler attached.
        /// </summary>
        public ObservableCollection<ImportOrExportPimsModel> ImportExportPimsItemsList
        {
            get
            { 
                if (_importExportPimsItemsList == null)
                {
                    _importExportPimsItemsList = new ObservableCollection<ImportOrExportPimsModel>();
                    _importExportPimsItemsList.CollectionChanged += new NotifyCollectionChangedEventHandler(_importExportPimsItemsList_CollectionChanged);
                }


                return _importExportPimsItemsList;
            }

            set
            {
                _importExportPimsItemsList = value;
                this.OnPropertyChanged("ImportExportPimsItemsList");
            }
        }



        private ObservableCollection<ImportOrExportPimsModel> _importExportMultimediaItemsList;

        /// <summary>
        /// Created empty on first read, so the Get* and Add* helpers can use it without a null
        /// check.
        /// </summary>
        public ObservableCollection<ImportOrExportPimsModel> ImportExportMultimediaItemsList
        {
            get
            {
                if (_importExportMultimediaItemsList == null)
                {
                    _importExportMultimediaItemsList = new ObservableCollection<ImportOrExportPimsModel>();
                }

              

                return _importExportMultimediaItemsList;
            }

            set
            {
                _importExportMultimediaItemsList = value;
                this.OnPropertyChanged("ImportExportMultimediaItemsList");
            }
        }

        private ObservableCollection<ImportOrExportOrTransferBaseModel> _transferItemsList;

        /// <summary>
        /// Created empty on first read; filled only through AddImportExportTransferItem or the
        /// setter.
        /// </summary>
        public ObservableCollection<ImportOrExportOrTransferBaseModel> TransferItemsList
        {
            get
            {
                if (_transferItemsList == null)
                {
                    _transferItemsList = new ObservableCollection<ImportOrExportOrTransferBaseModel>();
                }

                return _transferItemsList;
            }

            set
            {
                _transferItemsList = value;
                this.OnPropertyChanged("TransferItemsList");
            }
        }

        private ObservableCollection<IDeviceInfo> _transferToDeviceList;

        /// <summary>
        /// Each read rebuilds the list from the connected devices, leaving out the one whose GUID
        /// matches the device this view model hosts. When the connected list is empty, the previous
        /// contents are kept rather than cleared. Each read also raises a change notification for
        /// SelectedTransferToDeviceIndex.
        /// </summary>
        public ObservableCollection<IDeviceInfo> TransferToDeviceList
        {
            get
            {
                if (_transferToDeviceList == null)
                {
                    _transferToDeviceList = new ObservableCollection<IDeviceInfo>();
                }
                if (_connectedDeviceItemsList.Count > 0)
                {
                    _transferToDeviceList.Clear();
                    // The loop runs over a snapshot array, so changes to the connected collection
                    // during the loop do not disturb it.
                    IDeviceInfo[] copiedList = new IDeviceInfo[_connectedDeviceItemsList.Count];
                    _connectedDeviceItemsList.CopyTo(copiedList, 0);
                    foreach (IDeviceInfo device in copiedList)
                    {
                        if (this.DeviceHost.DeviceHelper.Device.DeviceGUID != device.DeviceGUID)
                        {
                            _transferToDeviceList.Add(device);
                        }
                    }
                }

                OnPropertyChanged("SelectedTransferToDeviceIndex");
                return _transferToDeviceList;
            }

            set
            {
                _transferToDeviceList = value;
                this.OnPropertyChanged("TransferToDeviceList");
            }
        }

        private ObservableCollection<IDeviceInfo> _connectedDeviceItemsList;

        /// <summary>
        /// The filtered list is built only on the first read. It takes devices from the device
        /// center that are not dummy devices and have a non-empty display name, and only if the
        /// hosted device is already available. Every read still rebuilds the lite-mode list and
        /// raises notifications for the lite list, CurrentDeviceInfo and TransferToDeviceList.
        /// Those bindings then re-read and refresh their own data.
        /// </summary>
        public ObservableCollection<IDeviceInfo> ConnectedDeviceItemsList
        {
            get
            {
                if (_connectedDeviceItemsList == null)
                {
                    _connectedDeviceItemsList = new ObservableCollection<IDeviceInfo>();
                    IList<IDeviceInfo> devices = this.DeviceHost.PluginHost.DeviceCenter.GetConnectedDeviceList();

                    if (devices.Count >= 1)
                    {
                        for (int i = 0; i < devices.Count; i++)
                        {
                            IDeviceInfo device = devices[i];
                            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null &&  this.DeviceHost.DeviceHelper.Device != null  && !device.IsDummyDevice && device.DisplayName.Length > 0 )
                            {
                                _connectedDeviceItemsList.Add(device);
                            }
                        }
                    }
                }

                // Unlike the cached list, the lite list takes every connected device, with no
                // dummy or display-name filter.
                IList<IDeviceInfo> origin_list = this.DeviceHost.PluginHost.DeviceCenter.GetConnectedDeviceList();

                _LiteModeConnectedDeviceItemsList.Clear();
                foreach (IDeviceInfo device in origin_list)
                {
                    // A phone with a phone number shows it after its name. For example, display
                    // name "MyPhone" with number 5550100 becomes "MyPhone (5550100)".
                    string NickName = device.DisplayName;
                    if (device.Type == DeviceType.PHONE && device.PhoneNumber.ToString().Length > 0)
                        NickName += " (" + device.PhoneNumber.ToString() + ")";
                    var deviceHelper = DeviceHost.PluginHost.DeviceCenter.GetDeviceHelper(device);                  
                    _LiteModeConnectedDeviceItemsList.Add(new LiteDeviceInfo(NickName, deviceHelper.Device));
                }

                OnPropertyChanged("LiteModeConnectedDeviceItemsList");
                OnPropertyChanged("CurrentDeviceInfo");
               
                OnPropertyChanged("TransferToDeviceList");
                return _connectedDeviceItemsList;
            }

            set
            {
                _connectedDeviceItemsList = value;
                this.OnPropertyChanged("ConnectedDeviceItemsList");
            }
        }

        /// <summary>
        /// Returns the lite-mode entry whose device is the hosted device, or null when the lite
        /// list has none. Both sides are cast to IDevice, so == compares references.
        /// </summary>
        public LiteDeviceInfo CurrentDeviceInfo
        {
            get
            {
                foreach (var device in _LiteModeConnectedDeviceItemsList)
                {
                    if ((IDevice)device.InfoLiteDevice == (IDevice)DeviceHost.DeviceHelper.Device)
                        return device;
                }

                return null;
            }

            set
            {
                OnPropertyChanged("CurrentDeviceInfo");
            }
        }

        /// <summary>
        /// -1 means no device is selected until the view or other code sets an index.
        /// </summary>
        private int _DeviceListSelectedIndex = -1;
        public int DeviceListSelectedIndex
        {
            get { return _DeviceListSelectedIndex; }
            set
            {
                _DeviceListSelectedIndex = value;
                OnPropertyChanged("DeviceListSelectedIndex");
            }
        }


        /// <summary>
        /// Lite mode transferto other device device list collection 
        /// </summary>
        private ObservableCollection<LiteDeviceInfo> _LiteModeConnectedDeviceItemsList = new ObservableCollection<LiteDeviceInfo>();

        public ObservableCollection<LiteDeviceInfo> LiteModeConnectedDeviceItemsList
        {
            get
            {
                return _LiteModeConnectedDeviceItemsList;
            }
        }

        private Visibility _autoSyncAvailableVisibility = Visibility.Visible;

        public Visibility AutoSyncAvailableVisibility
        {
            get
            {
                return _autoSyncAvailableVisibility;
            }

            set
            {
                _autoSyncAvailableVisibility = value;
                OnPropertyChanged("AutoSyncAvailableVisibility");
            }
        }

        private Visibility _noneTabAreaVisibility = Visibility.Visible;

        public Visibility NoneTabAreaVisibility
        {
            get
            {
                return _noneTabAreaVisibility;
            }

            set
            {
                _noneTabAreaVisibility = value;
                OnPropertyChanged("NoneTabAreaVisibility");
            }
        }

        public DeviceHost DeviceHost
        {
            get;
            set;
        }

        private bool _IsSupportFirmwareOnly = false;

        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsSupportFirmwareOnly
        {
          get
               {
                   return _IsSupportFirmwareOnly;
               }
          set
               {
                   if (_IsSupportFirmwareOnly != value)
                   {
                       _IsSupportFirmwareOnly = value;
                       this.OnPropertyChanged("IsSupportFirmwareOnly");
                   }
               }
        }

        /// <summary>
        /// Returns true for every connection mode except WIFI, and false over WIFI.
        /// </summary>
        public bool isWiFi
        {
            get
            {
                return DeviceHelper.Device.DeviceConnectionMode != Kies.Interface.Device.DeviceConnectMode.WIFI ? true : false;
            }
        }

        /// <summary>
        /// Reads the IsEnableSyncTab value under the current user's settings key on every call.
        /// Only the text "false", in any case, disables the tab. A missing key or value, or any
        /// other text, returns true.
        /// </summary>
        public bool isEnableSyncTab
        {
            get
            {
                //true -> Phone Profiling Off / false -> Phone Profiling On
                String WinPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\";
                String rValue = Microsoft.Win32.Registry.GetValue(WinPath, "IsEnableSyncTab", "") as String;

                if (rValue != null && rValue.ToLower() == "false")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Asks the hosted device on each read. True if it supports any one of remote update,
        /// backup/restore or PC 3G backup/restore.
        /// </summary>
        public bool isBackupRestore
        {
            get
            {                
                bool IsSupportUpdate = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILE_CATEGORY_REMOTE_WINUPDATE);
                bool IsSupportBackup = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILE_CATEGORY_BACKUPRESTORE);
                bool IsSupportPC3GBackup = this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILE_CATEGORY_PC3G_BACKUP_RESTORE);

                if (IsSupportUpdate || IsSupportBackup || IsSupportPC3GBackup)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// isBackupRestore has no setter, so callers use this to make bindings re-read it after the
        /// device's capabilities change.
        /// </summary>
        public void isBackupRestoreUpdate()
        {
            this.OnPropertyChanged("isBackupRestore");
        }

        private bool _ShowBnR = false;

        /// <summary>
        /// Every assignment, true or false, refreshes the backup check box and reloads BackupDate
        /// from the registry. Setting true clears the other three panels and ShowBnRChecked.
        /// </summary>
        public bool ShowBnR
        {
            get
            {
                return _ShowBnR;
            }
            set
            {                
                this._ShowBnR = value;
                SetBackupCheckBox();
                String WinPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\BnR\";
                BackupDate = Microsoft.Win32.Registry.GetValue(WinPath, "BackupDate", "") as String;

                // The four Show* flags exclude each other. Setting one to true sets the others to
                // false, and setting false does nothing to the others. That is why the chained
                // setters stop after one step instead of recursing.
                if (_ShowBnR == true)
                {
                    ShowGeneral = false;
                    ShowSync = false;
                    ShowExImport = false;
                    ShowBnRChecked = false;
                }
                this.OnPropertyChanged("ShowBnR");
            }
        }

        private bool _ShowGeneral = false;

        public bool ShowGeneral
        {
            get
            {
                return _ShowGeneral;
            }
            set
            {
                _ShowGeneral = value;
                if (_ShowGeneral == true)
                {
                    ShowSync = false;
                    ShowExImport = false;
                    ShowBnR = false;
                    ShowBnRChecked = false;
                }
                this.OnPropertyChanged("ShowGeneral");
            }
        }
        private bool _ShowSync = false;
        public bool ShowSync
        {
            get
            {
                return _ShowSync;
            }
            set
            {
                _ShowSync = value;
                if (_ShowSync == true)
                {
                    ShowGeneral = false;
                    ShowExImport = false;
                    ShowBnR = false;
                    ShowBnRChecked = false;
                }
                this.OnPropertyChanged("ShowSync");
            }
        }

        private bool _ShowExImport = false;
        public bool ShowExImport
        {
            get
            {
                return _ShowExImport;
            }
            set
            {
                _ShowExImport = value;
                if (_ShowExImport == true)
                {
                    ShowGeneral = false;
                    ShowSync = false;
                    ShowBnR = false;
                    ShowBnRChecked = false;
                }
                this.OnPropertyChanged("ShowExImport");
            }
        }


        /// <summary>
        /// Records that backup/restore was started from the tab. If async support is available, it
        /// goes on to the multi-connection check. Otherwise it only re-raises ShowBnR so the view
        /// refreshes that panel.
        /// </summary>
        public void BnRTabChecked()
        {
            _BnRStartType = BnRStartType.BnR_SelectBnRTab;
            if (CheckAsyncSupportForBnR())
            {
                CheckAsynObexMultiForBnR();                 
            }
            else
            {
                OnPropertyChanged("ShowBnR");
            }
            
        }

        /// <summary>
        /// Shortcut to the hosted device's helper. It needs DeviceHost to be set before the first
        /// read.
        /// </summary>
        public Kies.Interface.Device.IDeviceHelper DeviceHelper
        {
            get
            {
                return this.DeviceHost.DeviceHelper;
            }
        }

        private bool _IsNormalView = true;

        public bool IsNormalView
        {
            get
            {
                return _IsNormalView;
            }
            set
            {
                _IsNormalView = value;
                this.OnPropertyChanged("IsNormalView");
            }
        }

        private Visibility _IsVisibilityMultimedia = Visibility.Collapsed;

        public Visibility IsVisibilityMultimedia
        {
            get
            {
                return _IsVisibilityMultimedia;
            }
            set
            {
                _IsVisibilityMultimedia = value;
                this.OnPropertyChanged("IsVisibilityMultimedia");
            }
        }

        private Visibility _IsVisibilitySelectMemory = Visibility.Collapsed;

        /// <summary>
        /// When made visible, it first re-applies the saved memory choice. Index 0 to 2 select the
        /// first, second and third internal memory, and 3 selects external memory. Any other index
        /// selects nothing. The new visibility is stored and announced after that.
        /// </summary>
        public Visibility IsVisibilitySelectMemory
        {
            get
            {
                return _IsVisibilitySelectMemory;
            }
            set
            {
                if (value == Visibility.Visible)
                {
                    Kies.Common.Util.OBRARENLogger.Log("[devuser] SavedMemoryIndex is " + this.DeviceHost.SavedMemoryIndex.ToString());
                    switch (this.DeviceHost.SavedMemoryIndex)
                    {
                        case 0:
                            this.SetIntMemorySelectCommand_Execute(null);
                            break;
                        case 1:
                            this.SetIntMemorySelectCommand2_Execute(null);
                            break;
                        case 2:
                            this.SetIntMemorySelectCommand3_Execute(null);
                            break;
                        case 3:
                            this.SetExtMemorySelectCommand_Execute(null);
                            break;
                        default:
                            break;
                    }
                }

                _IsVisibilitySelectMemory = value;
                this.OnPropertyChanged("IsVisibilitySelectMemory");
            }
        }

        private Visibility _IsVisibilityInternal = Visibility.Collapsed;

        public Visibility IsVisibilityInternalMemory
        {
            get
            {
                return _IsVisibilityInternal;
            }
            set
            {
                _IsVisibilityInternal = value;
                this.OnPropertyChanged("IsVisibilityInternalMemory");
            }
        }

        private Visibility _IsVisibilityInternal2 = Visibility.Collapsed;

        public Visibility IsVisibilityInternalMemory2
        {
            get
            {
                return _IsVisibilityInternal2;
            }
            set
            {
                _IsVisibilityInternal2 = value;
                this.OnPropertyChanged("IsVisibilityInternalMemory2");
            }
        }

        private Visibility _IsVisibilityInternal3 = Visibility.Collapsed;

        public Visibility IsVisibilityInternalMemory3
        {
            get
            {
                return _IsVisibilityInternal3;
            }
            set
            {
                _IsVisibilityInternal3 = value;
                this.OnPropertyChanged("IsVisibilityInternalMemory3");
            }
        }

        private Visibility _VisibilityPhonenNumber = Visibility.Collapsed;

        public Visibility VisibilityPhonenNumber
        {
            get
            {
                return _VisibilityPhonenNumber;
            }
            set
            {
                _VisibilityPhonenNumber = value;
                this.OnPropertyChanged("VisibilityPhonenNumber");
            }
        }

        private Visibility _VisibilityPhonenNumber2 = Visibility.Collapsed;

        public Visibility VisibilityPhonenNumber2
        {
            get
            {
                return _VisibilityPhonenNumber2;
            }
            set
            {
                _VisibilityPhonenNumber2 = value;
                this.OnPropertyChanged("VisibilityPhonenNumber2");
            }
        }

        private Visibility _VisibilityPhonenNumber3 = Visibility.Collapsed;

        public Visibility VisibilityPhonenNumber3
        {
            get
            {
                return _VisibilityPhonenNumber3;
            }
            set
            {
                _VisibilityPhonenNumber3 = value;
                this.OnPropertyChanged("VisibilityPhonenNumber3");
            }
        }
        private Visibility _IsVisibilityExternal = Visibility.Collapsed;

        /// <summary>
        /// Recomputes the podcast device-folder visibility on every set. It becomes visible only
        /// when both external and internal memory are visible. The internal memory setter does not
        /// recompute it, so internal visibility must be set before this one for the result to be
        /// current.
        /// </summary>
        public Visibility IsVisibilityExternalMemory
        {
            get
            {
                return _IsVisibilityExternal;
            }
            set
            {
                _IsVisibilityExternal = value;
                if ((_IsVisibilityExternal == Visibility.Visible) &&
                   (IsVisibilityInternalMemory == Visibility.Visible))
                    VisibilitySyncPodcastDeviceFolder = Visibility.Visible;
                else
                    VisibilitySyncPodcastDeviceFolder = Visibility.Collapsed;

                this.OnPropertyChanged("IsVisibilityExternalMemory");
            }
        }


        /// <summary>
        /// Derived from the external memory visibility on each read. It has no change notification
        /// of its own.
        /// </summary>
        public bool IsSelectableMemoryEnable
        {
            get
            {
                if (IsVisibilityExternalMemory == System.Windows.Visibility.Visible)
                    return true;
                return false;
            }
        }

        private ImageSource _DeviceImageSource = null;

        public ImageSource DeviceImageSource
        {
            get
            {
                return _DeviceImageSource;
            }
            set
            {
                _DeviceImageSource = value;

                this.OnPropertyChanged("DeviceImageSource");
            }
        }

        private Visibility _VisibilityDevice_memory = Visibility.Collapsed;

        public Visibility VisibilityDevice_memory
        {
            get
            {
                return _VisibilityDevice_memory;
            }
            set
            {
                _VisibilityDevice_memory = value;
                this.OnPropertyChanged("VisibilityDevice_memory");

            }
        }

        private Visibility _Visibilitymp3_memory = Visibility.Collapsed;

        public Visibility Visibilitymp3_memory
        {
            get
            {
                return _Visibilitymp3_memory;
            }
            set
            {
                _Visibilitymp3_memory = value;
                this.OnPropertyChanged("Visibilitymp3_memory");
            }
        }

        private Visibility _Visibilitymid_memory = Visibility.Collapsed;

        public Visibility Visibilitymid_memory
        {
            get
            {
                return _Visibilitymid_memory;
            }
            set
            {
                _Visibilitymid_memory = value;
                this.OnPropertyChanged("Visibilitymid_memory");
            }
        }

        private Visibility _VisibilityAutoTransmission = Visibility.Collapsed;

        public Visibility VisibilityAutoTransmission
        {
            get { return _VisibilityAutoTransmission; }
            set
            {
                _VisibilityAutoTransmission = value;
                this.OnPropertyChanged("VisibilityAutoTransmission");
            }
        }
        private Visibility _subwayTransferVisibility = Visibility.Collapsed;

        public Visibility SubwayTransferVisibility
        {
            get { return _subwayTransferVisibility; }
            set
            {
                _subwayTransferVisibility = value;
                this.OnPropertyChanged("SubwayTransferVisibility");
            }
        }


        /// <summary>
        /// Computed on each read from the full-size phonebook photo support flag: collapsed when
        /// unsupported, visible otherwise.
        /// </summary>
        public Visibility VisibilityPhoneBookImageFullLoad
        {
            get
            {
                if (IsSupportPhonebookPhotoFullSizeLoading == false)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        private bool _IsImageAutoResizeChecked = false;

        /// <summary>
        /// Only a real change is pushed to the device as the image force-convert option and
        /// announced. Setting the same value again makes no device call.
        /// </summary>
        public bool IsImageAutoResizeChecked
        {
            get { return _IsImageAutoResizeChecked; }
            set
            {
                if (_IsImageAutoResizeChecked != value)
                { 
                    _IsImageAutoResizeChecked = value;
                    this.DeviceHelper.Device.SetImageForceConvertOption(value);

                    this.OnPropertyChanged("IsImageAutoResizeChecked");
                }
            }
        }

        private Visibility _VisibilityVideoAutoTransmission = Visibility.Collapsed;

        public Visibility VisibilityVideoAutoTransmission
        {
            get { return _VisibilityVideoAutoTransmission; }
            set
            {
                _VisibilityVideoAutoTransmission = value;
                this.OnPropertyChanged("VisibilityVideoAutoTransmission");
            }
        }

        private Visibility _DeviceGeneralViewVisibility = Visibility.Visible;

        public Visibility DeviceGeneralViewVisibility
        {
            get
            {
                return _DeviceGeneralViewVisibility;
            }
            set
            {
                _DeviceGeneralViewVisibility = value;
                OnPropertyChanged("DeviceGeneralViewVisibility");
            }
        }

        public Visibility ImportOtherDeviceVisibility
        {
            get
            {
                return _ImportOtherDeviceVisibility;
            }
            set
            {
                _ImportOtherDeviceVisibility = value;
                OnPropertyChanged("ImportOtherDeviceVisibility");
            }
        }

        /// <summary>
        /// Rebuilt on each read from the notice text and the model name with part number, so it
        /// follows the currently hosted device.
        /// </summary>
        public string BackupString
        {
            get
            {
                _BackupString = String.Format(Kies.Locale.Resources.Res.MSG_DataBackupNotice, this.DeviceHost.DeviceHelper.ModelNameWithPN);
                return _BackupString;
            }
        }

        private string _CheckedModelName;
        /// <summary>
        /// Also notifies CurrentConnectDevice, so bindings that show the connected device refresh
        /// when the checked model name changes.
        /// </summary>
        public string CheckedModelName
        {
            get
            {
                return _CheckedModelName;
            }
            set
            {
                _CheckedModelName = value;
                OnPropertyChanged("CheckedModelName");

                OnPropertyChanged("CurrentConnectDevice");
            }
        }   
 

    }
}
