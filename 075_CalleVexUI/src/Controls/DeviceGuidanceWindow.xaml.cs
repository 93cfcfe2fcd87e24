/*
 * Guidance panel bound to one device connection that closes its hosting SubFrame when OK is
 * clicked or when the device owning that connection reports a disconnect. The connection-taking
 * constructor resolves the device management service and subscribes to its ConnectionEvent. Loaded
 * re-attaches and Unloaded detaches that handler. The host must assign MainSubFrame before any
 * close can happen.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Windows.Resources;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for DeviceGuidanceWindow.xaml
    /// </summary>
    public partial class DeviceGuidanceWindow : UserControl
    {
        public SubFrame MainSubFrame { get; set; }

        public IDeviceConnection Connection { get; set; }

        /// <summary>
        /// Stays null when the parameterless constructor is used; the Loaded and Unloaded handlers
        /// then do nothing, and no disconnect event closes the window.
        /// </summary>
        private IDeviceManagement _deviceManager;


        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceGuidanceWindow()
        {
            InitializeComponent();

        }

        public DeviceGuidanceWindow(IDeviceConnection connection)
        {
            InitializeComponent();
            this.Connection = connection;
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(ConnectionEvent);
        }

        private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            IDevice device = sender as IDevice;
            // Only a DEVICE_DISCONNECTED event whose sender has the same CompositeID as the
            // connection's parent closes the window; other error codes and other devices are
            // ignored.
            if (e.ErrorCode == DeviceManagementErrorCode.DEVICE_DISCONNECTED 
                && device.CompositeID == this.Connection.Parent.CompositeID)
            {
                this.CloseWindow();
            }
        }

        public void CloseWindow()
        {
            // MainSubFrame is not set here; the host must assign it, or this call throws a
            // NullReferenceException.
            MainSubFrame.Close();
        }

        /// <summary>
        /// UserControl Loaded event handler
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">event argument</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_deviceManager != null)
            {
                // Removing before adding keeps exactly one subscription, even though the
                // constructor already subscribed and Loaded can fire more than once; duplicates
                // would run CloseWindow several times per event.
                _deviceManager.ConnectionEvent -= ConnectionEvent;
                _deviceManager.ConnectionEvent += ConnectionEvent;
            }
        }

        /// <summary>
        /// UserControl UnLoaded event handler
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">event argument</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_deviceManager != null)
            {
                // Detaching on unload stops the device manager from calling back into a control
                // that is no longer shown, and lets the manager drop its reference to it.
                _deviceManager.ConnectionEvent -= ConnectionEvent;
            }
        
        }

        /// <summary>
        /// OK button click handler; closes the window.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">event argument</param>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }



    }
}
