/*
 * A list control, shown inside a MessageBoxFrame, that lets the user pick one of several connected
 * devices. It builds one DeviceInfoCompact row per service whose StorageLocation is not None and
 * binds the ListBox to that list. It also subscribes to each row's connection OpenStateEvent and
 * to the device manager reached from the first service. A physical-cable disconnect or a
 * DEVICE_ADDED event clears and rebuilds the rows and resizes the frame. A selection stores
 * SelectedIndex, detaches the handlers and closes the frame, where PimsDeviceListPopup reads the
 * index.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Interfaces.DeviceManagement;

    /// <summary>
    /// Interaction logic for PimsDeviceListCtrl.xaml
    /// </summary>
    public partial class PimsDeviceListCtrl : UserControl
    {
        #region [ Fields ]
        /// <summary>
        /// Assigned by PimsDeviceListPopup after construction, so it is still null while the
        /// constructor runs.
        /// </summary>
        public MessageBoxFrame _parentFrame;

        /// <summary>
        /// Indexed by a service's position in Services, not by row position.
        /// </summary>
        private List<string> _iconPath;

        private ObservableCollection<IService> _services;

        private List<DeviceInfoCompact> _deviceList;
               
        /// <summary>
        /// Pixels added to the control's height per row.
        /// </summary>
        private double _listBoxItemHeight = 75;
        #endregion

        #region [ Properties ]
        public ObservableCollection<IService> Services
        {
            get
            {
                return this._services;
            }

            set
            {
                this._services = value;
            }
        }

        /// <summary>
        /// The same list instance is the ListBox DataContext. Rebuilds therefore Clear and refill
        /// it rather than replacing it. Because List&lt;T&gt; raises no change notifications,
        /// RefreshDeviceList calls Items.Refresh.
        /// </summary>
        public List<DeviceInfoCompact> DeviceList
        {
            get
            {
                if (this._deviceList == null)
                {
                    this._deviceList = new List<DeviceInfoCompact>();
                }

                return this._deviceList;
            }

            set
            {
                this._deviceList = value;
            }
        }

        /// <summary>
        /// -1 while rows are shown and none is chosen. 0 when there is at most one service, in
        /// which case no rows are built.
        /// </summary>
        public int SelectedIndex
        {
            get;
            set;
        }
        #endregion

        #region [ Initializer ]
        public PimsDeviceListCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unsubscribes from the events when the object is collected.
        /// </summary>
        ~PimsDeviceListCtrl()
        {
            this.DetachConnectionHandlers();
        }

        /// <summary>
        /// Stops listening to every service's connection and device manager.
        /// </summary>
        private void DetachConnectionHandlers()
        {
            // Removes the ConnectionEvent handler from each service's manager, although
            // SetDeviceList subscribes only through Services[0]. Removing a handler that was never
            // added has no effect.
            foreach (IService service in this.Services)
            {
                service.DeviceConnection.OpenStateEvent -= this.connection_OpenStateEvent;
                service.DeviceConnection.Parent.Parent.ConnectionEvent -=  this.OnDeviceManager_Connected;
            }
        }

        public PimsDeviceListCtrl(ObservableCollection<IService> services, string _message)
            : this(null, services, _message)
        {
        }

        public PimsDeviceListCtrl(List<string> iconPath, ObservableCollection<IService> services, string message)
            : this()
        {
            this.Services = services;

            this.ui_listbox.DataContext = this.DeviceList;

            this.SetDeviceList();

            this.ui_lbMessage.Content = message;

            this._iconPath = iconPath;

            // Grows the height by one row height less than the number of eligible services; with 3
            // eligible services it adds 150.
            if (this.Services.Count > 1)
            {
                int i = 0;

                foreach (IService device in this.Services)
                {
                    if (device.StorageLocation != StorageLocationType.None)
                    {
                        i++;
                    }
                }

                this.IncreaseHeight(this._listBoxItemHeight * (i - 1));
            }
        }
        #endregion

        #region [ Event Handlers ]
        /// <summary>
        /// Any selection change ends the choice: the handlers are dropped and the frame closes.
        /// </summary>
        private void ui_listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedIndex = this.ui_listbox.SelectedIndex;
            this.DetachConnectionHandlers();

            this._parentFrame.Close();
        }
        #endregion

        /// <summary>
        /// Rows are added only when there is more than one service, and services with
        /// StorageLocation None are skipped. Each rebuild subscribes again to every listed
        /// connection and to the first service's device manager.
        /// </summary>
        private void SetDeviceList()
        {
            DeviceInfoCompact device = null;

            if (this.Services.Count > 1)
            {
                foreach (IService service in this.Services)
                {
                    if (service.StorageLocation != StorageLocationType.None)
                    {
                        if (this._iconPath == null)
                        {
                            device = new DeviceInfoCompact(null, service);
                        }
                        else
                        {
                            // The icon list must have an entry at every index of Services that
                            // holds an eligible service.
                            device = new DeviceInfoCompact(this._iconPath[this.Services.IndexOf(service)], service);
                        }

                        service.DeviceConnection.OpenStateEvent += new System.EventHandler<CalleVex.Common.Interfaces.DeviceManagement.DeviceConnectionEventArgs>(this.connection_OpenStateEvent);
                        this.DeviceList.Add(device);
                    }
                }

                this.Services[0].DeviceConnection.Parent.Parent.ConnectionEvent += new System.EventHandler<CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementEventArgs>(this.OnDeviceManager_Connected);               
                this.SelectedIndex = -1;
            }
            else
            {
                // With one or no services there is nothing to choose, so index 0 is set. The frame
                // is closed if one is already attached.
                this.SelectedIndex = 0;
                if (this._parentFrame != null)
                {
                    this._parentFrame.Close();
                }
            }
        }

        /// <summary>
        /// Reacts only to CLOSED. The closed connection is unsubscribed, and the list is rebuilt
        /// only when the disconnect came from the physical cable. Any exception is swallowed.
        /// </summary>
        private void connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            try
            {
                IDeviceConnection connection = sender as IDeviceConnection;
                if (e.ErrorCode == DeviceConnectionErrorCode.CLOSED)
                {        
                    connection.OpenStateEvent -= this.connection_OpenStateEvent;
                    if (connection.Parent.DisconnectVia == DisconnectionOrigin.PHYSICAL_CABLE)
                    {
                        this.DeviceList.Clear();
                        this.SetDeviceList();
                        this.RefreshDeviceList();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only DEVICE_ADDED rebuilds the rows; every other code is ignored.
        /// </summary>
        private void OnDeviceManager_Connected(object sender, EventArgs e)
        {
            DeviceManagementEventArgs arg = e as DeviceManagementEventArgs;
            switch (arg.ErrorCode)
            {
                case DeviceManagementErrorCode.DEVICE_ADDED:
                    this.DeviceList.Clear();
                    this.SetDeviceList();
                    this.RefreshDeviceList();
                    break;
            }
        }
        
        private void RefreshDeviceList()
        {
            // Height is reset and recomputed. With 2 eligible services it becomes 75*(2+1) = 225,
            // and that value is copied to the frame's height.
            this.Height = 0;

            if (this.Services.Count > 1)
            {
                int i = 0;

                foreach (IService device in this.Services)
                {
                    if (device.StorageLocation != StorageLocationType.None)
                    {
                        i++;
                    }
                }

                this.IncreaseHeight(this._listBoxItemHeight * (i + 1));
            }

            this._parentFrame.Height = this.Height;
            this.ui_listbox.Items.Refresh();
            this._parentFrame.UpdateLayout();
        }

        private void IncreaseParentHeight()
        {
            this._parentFrame.Height = this.Height + this._listBoxItemHeight;
        }

        private void IncreaseHeight(double height)
        {
            this.Height += height;
        }

        /// <summary>
        /// Row model for the ListBox. A null or empty icon path falls back to the pack URI below.
        /// The name and phone number are copied once here, so later changes to the service do not
        /// show.
        /// </summary>
        public class DeviceInfoCompact
        {
            private readonly string DEFAULT_ICON_PATH = "pack://application:,,,/CalleVex.MainStage;component/Images/device_phone.png";

            public DeviceInfoCompact(string iconPath, IService service)
            {
                if (string.IsNullOrEmpty(iconPath))
                {
                    iconPath = this.DEFAULT_ICON_PATH;
                }

                this.Service = service;
                this.IconImage = new BitmapImage(new Uri(iconPath));
                this.ModelName = this.Service.DisplayName;
                this.PhoneNumber = this.Service.PhoneNumber;
            }

            public ImageSource IconImage
            {
                get;
                set;
            }

            public string ModelName
            {
                get;
                set;
            }

            public string PhoneNumber
            {
                get;
                set;
            }

            public IService Service
            {
                get;
                set;
            }
        }
    }
}
