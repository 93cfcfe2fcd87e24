/*
 * Shows a phone-model picker that asks the store manager for the device list when loaded and fills
 * the bound Devices collection, with a leading "all" entry ahead of the returned devices. The
 * reported total count is exposed as TotalCount and raises PropertyChanged for the title's data
 * binding. Clicking an item tells the manager which phone was picked, remembers the list row and
 * closes the hosting SubFrame. The remembered row is static, so it carries over to the next dialog
 * instance unless the manager's GALSAREN values show a change or initSelectedIndex resets it.
 */
namespace CalleVex.Widget.AStore.Views.Dialogs
{
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;
    using static CalleVex.Widget.AStore.Models.CommonResource;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml.Linq;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using CalleVex.UI.Controls;
    using System.Collections.Generic;

    public partial class SelectPhoneDialog : UserControl, INotifyPropertyChanged
    {
        private AStoreManager _manager;

        /// <summary>
        /// Shared by all instances: written on each item click and read on Loaded to restore the
        /// highlighted row.
        /// </summary>
        private static int selectedIndex = 0;

        private string totalCount;

        private ObservableCollection<Device> _devices = new ObservableCollection<Device>();

        private RelayCommand itemClickCommand;

        public SubFrame KiesSubFrame { get; set; }

        public ICommand ItemClickCommand
        {
            get
            {
                if (itemClickCommand == null)
                {
                    // Created on first access and reused afterwards, so bindings keep seeing the
                    // same command object.
                    itemClickCommand = new RelayCommand((param) => this.OnItemClick(param));
                }

                return itemClickCommand;
            }
        }

        public ObservableCollection<Device> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        public string TotalCount
        {
            get { return this.totalCount; }
            set
            {
                this.totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public static readonly DependencyProperty ItemLengthProperty = DependencyProperty.Register("ItemLength", typeof(int), typeof(SelectPhoneDialog), new PropertyMetadata());

        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri", typeof(Uri), typeof(SelectPhoneDialog),
            new PropertyMetadata(new PropertyChangedCallback(DataUriPropertyChanged)));

        public SelectPhoneDialog(AStoreManager manager)
        {
            this.InitializeComponent();
            this._manager = manager;
        }

        private void SelectPhoneDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The request is asynchronous, so the list is bound and the saved row applied before
            // any devices arrive.
            this._manager.RequestJob(AStoreServiceRequest.searchDeviceStyle, new Action<int, XDocument>(this.DeviceStyleCallback), new AStoreRequestArgs());
            ui_lstSearchPhone.ItemsSource = Devices;
            this.ui_brdSelectYourPhoneTitle.DataContext = this;
            // A null PreviousGALSAREN keeps the remembered row; only a known, different previous code
            // resets it.
            if (_manager.PreviousGALSAREN != null && !_manager.PreviousGALSAREN.Equals(_manager.CurrentGALSAREN))
            {
                selectedIndex = 0;
            }
            // Applied before the callback fills Devices, while the list may still be empty.
            ui_lstSearchPhone.SelectedIndex = selectedIndex;
        }

        private void DeviceStyleCallback(int requestID, XDocument xDoc)
        {
            int resultcode = 0;

            try
            {
                resultcode = int.Parse(xDoc.Root.Element("resultCode").Value);
                // Only the success code is handled; any other code leaves the list unchanged and
                // shows no message.
                switch (resultcode)
                {
                    case (int)AStoreResponseCode.ResponseSuccess:
                        {
                            if (this.Devices == null)
                            {
                                return;
                            }

                            if (this.Devices.Count > 0)
                            {
                                // Clears earlier results so a repeated load does not append
                                // duplicate rows.
                                this.Devices.Clear();
                            }

                            // The "all" row is added as UserSelected, but OnItemClick decides the
                            // status by its display name and reports NoneOrAll for it.
                            Devices.Add(new Device(SelectedPhoneStatus.UserSelected, string.Empty, string.Empty, CommonResource.StringResource.AllSearchStr, @"pack://application:,,,/CalleVex.Widget.AStore;component/Images/selectPhoneDefault.png"));

                            // The device query is lazy; it is run by the foreach below, and any
                            // parse failure surfaces there inside the try.
                            var xDocInfo = ParsingDeviceList(xDoc);
                            if (xDocInfo.Devices != null)
                            {
                                foreach (Device item in xDocInfo.Devices)
                                {
                                    Devices.Add(item);
                                }
                            }
                            this.TotalCount = xDocInfo.TotalCount;
                            break;
                        }   // AStoreResponseCode.ResponseSuccess:
                }   // switch (resultcode)
            }   // try
            catch (Exception exp)
            {
                AStoreLogger.Error("[SelectPhoneDialog] Exception is occured while parse response of searchDeviceStyle.as!");
                AStoreLogger.Error(exp.StackTrace + "\r\n" + exp.Message);
                this._manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
            }   // catch (Exception exp)
        }

        private DeviceList ParsingDeviceList(XDocument doc)
        {
            // Missing fields in the reply become the literal "NULL ERROR" rather than null.
            DeviceList setting = new DeviceList
            {
                Devices = this.ParsingDevice(doc),
                TotalCount = this.ParsingTotalCount(doc),
            };
            return setting;
        }

        private IEnumerable<Device> ParsingDevice(XDocument doc)
        {
            // Returns null rather than an empty sequence when there are no device elements; the
            // caller checks for that.
            if (doc.Descendants("device").Count() == 0)
            {
                return null;
            }

            IEnumerable<Device> deviceInfo =
            (from item in doc.Descendants("device")
             select new Device
             {
                 DeviceID = (string)item.Element("deviceId") ?? "NULL ERROR",
                 DeviceGroupID = (string)item.Element("deviceGroupId") ?? "NULL ERROR",
                 DeviceName = (string)item.Element("deviceName") ?? "NULL ERROR",
                 DeviceImg = (string)item.Element("deviceImg") ?? "NULL ERROR",
             });
            return deviceInfo;
        }

        private string ParsingTotalCount(XDocument doc)
        {
            // Looks for a root element named "result"; any other root name makes Element return
            // null, and the resulting exception is handled by the caller's catch.
            return (string)doc.Element("result").Element("totalCount") ?? "NULL ERROR";
        }

        private void OnItemClick(object param)
        {
            var item = param as Device;
            if (item != null)
            {
                var deviceName = item.DeviceName;
                var deviceID = item.DeviceID;
                var deviceGroupID = item.DeviceGroupID;
                var deviceImage = item.DeviceImg;
                // Chosen by comparing the name against the "all" label, so a real device carrying
                // that exact name would also count as NoneOrAll.
                var status = SelectedPhoneStatus.NoneOrAll;

                if (deviceName.Equals(CommonResource.StringResource.AllSearchStr))
                {
                    status = SelectedPhoneStatus.NoneOrAll;
                }
                else
                {
                    status = SelectedPhoneStatus.UserSelected;
                }

                SelectedPhoneChangedArgs selectedArgs = new SelectedPhoneChangedArgs(deviceID, deviceGroupID, deviceName, deviceImage, status);
                // Posts the manager job to the dispatcher queue so it runs after this handler has
                // saved the row and closed the frame.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _manager.DoManagerJob(AStoreManagerJob.PhoneSelected, null, new AStoreObjectArgs(selectedArgs));
                }), new object[0]);
                selectedIndex = ui_lstSearchPhone.SelectedIndex;
                // KiesSubFrame must be set by the host before any item is clicked.
                KiesSubFrame.Close();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChangeHandler
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Lets callers forget the remembered row so the next dialog opens on the first entry.
        /// </summary>
        public static void initSelectedIndex()
        {
            selectedIndex = 0;
        }

        public int ItemLength
        {
            get { return (int)GetValue(ItemLengthProperty); }
            set { SetValue(ItemLengthProperty, value); }
        }

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        private static void DataUriPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as Uri;
            var newValue = e.NewValue as Uri;
            if (oldValue == null || newValue == null)
            {
                return;
            }
        }
    }
}
