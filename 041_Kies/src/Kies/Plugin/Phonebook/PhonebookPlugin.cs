using System;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.Plugin.Phonebook.Views;
using Kies.UI.Dialogs;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// The phone book plug-in of a connected device: the main frame creates it for the device host
    /// (its plug-in list names "Kies.Plugin.Phonebook.PhonebookPlugin") and shows its view.
    /// </summary>
    public class PhonebookPlugin : DevicePluginBase
    {
        /// <summary>
        /// The host's logger; the plug-in's classes log through it.
        /// </summary>
        public static ILogger Logger { get; private set; }

        public PhonebookMainViewModel PluginMainVM { get; private set; }

        public PhonebookPlugin(IPluginHost pluginHost, IDeviceHost deviceHost)
            : base(pluginHost, deviceHost)
        {
            this.PluginHost = pluginHost;
            this.PluginName = Res.MNU_Phonebook;
            this.PluginTreeIconPath = @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook.png";
            this.PluginTreeSelectedIconPath = @"pack://application:,,,/Kies.Theme;Component/Images/Device/DataType/Large/Phonebook_d.png";

            if (pluginHost != null)
            {
                Logger = pluginHost.KiesLogger;
            }
            PhonebookDeviceCenter.DeviceHost = deviceHost;
            PhonebookDeviceCenter.SetDeviceUsbHwId();

            this.PluginMainVM = new PhonebookMainViewModel(this, deviceHost);
        }

        public static void Log(string message, int callDepth)
        {
            if (Logger != null)
            {
                Logger.Log(message, callDepth);
            }
        }

        /// <summary>
        /// Shows a popup of the plug-in over the main window and waits until it is closed.
        /// </summary>
        public static bool ShowPopup(UserControl popup, string title, bool isCloseButtonVisible)
        {
            return KiesPopupFrame.Show(Application.Current.MainWindow, popup, title, isCloseButtonVisible);
        }

        public static MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton button)
        {
            return KiesMessageBox.Show(message, title, button);
        }

        public override void LoadPlugin()
        {
            if (this.MainView == null)
            {
                string deviceName = (DeviceHelper != null && DeviceHelper.Device != null) ? DeviceHelper.Device.DisplayName : string.Empty;
                this.MainView = new PhonebookView(deviceName);
                this.MainView.DataContext = this.PluginMainVM;
            }
            this.PluginMainVM.GroupListViewModel.LoadPlugin();
            // The workspace starts in easy start mode, where a ready service is loaded only on
            // request: the phone's contacts are read once the plug-in is shown.
            if (this.PluginMainVM.State == ServiceState.ReadyToUse)
            {
                this.PluginMainVM.RequestLoadData();
            }

            base.LoadPlugin();
        }

        public override bool OnReceivePluginMessage(object param)
        {
            // Contacts dropped on another plug-in's list come back here.
            if (param is DropInfo)
            {
                this.Drop(param);
                return true;
            }
            return base.OnReceivePluginMessage(param);
        }

        public override void DragOver(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                this.PluginMainVM.GroupListViewModel.DragOver(dropInfo as DropInfo);
            }
        }

        public override void Drop(object dropInfo)
        {
            if (dropInfo is DropInfo)
            {
                this.PluginMainVM.GroupListViewModel.Drop(dropInfo as DropInfo);
            }
        }

        public override void Dispose()
        {
            if (this.PluginMainVM != null)
            {
                this.PluginMainVM.Dispose();
            }
            this.PluginMainVM = null;
            PhonebookDeviceCenter.DeviceHost = null;

            base.Dispose();
        }
    }
}
