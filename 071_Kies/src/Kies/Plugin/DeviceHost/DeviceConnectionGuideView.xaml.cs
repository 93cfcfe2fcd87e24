/*
 * Code-behind for the connection guide view, which opens a Wi-Fi setup guide popup and a firmware
 * recovery guide popup, each hosted in a KiesExceptPopupFrame with a localized title. Each popup
 * has a flag that makes further clicks do nothing while it is set. The flag is set after the show
 * request and cleared by the frame's Closed handler, which also detaches itself. Both guides are
 * built from the host's current locale, so the view must be created with the IPluginHost
 * constructor before either button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.Interface.Framework;
using Kies.UI.Dialogs;
using System.Windows.Threading;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Common.Util;
using Kies.Locale.Resources;
using Kies.Common;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceConnectionGuideView : UserControl
    {
        IPluginHost PluginHost;
        FirmwareRecoveryGuideView FUSGuidePopup;
        /// <summary>
        /// True while the Wi-Fi guide popup is open; only WifiPopupwindow_Closed resets it.
        /// </summary>
        bool WifiFlag = false;
        /// <summary>
        /// Plays the same role for the recovery guide popup and is reset by FusPopupwindow_Closed.
        /// </summary>
        bool FusFlag = false;

        public DeviceConnectionGuideView()
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(DeviceConnectionGuideView_Unloaded);
        }

        void DeviceConnectionGuideView_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only this constructor sets PluginHost, which both click handlers read; it does not
        /// subscribe to Unloaded.
        /// </summary>
        public DeviceConnectionGuideView(IPluginHost PluginHost)
        {
            InitializeComponent();
            this.PluginHost = PluginHost;
        }

        private void OnWifiGuidePopupButtonClick(object sender, RoutedEventArgs e)
        {
            if (WifiFlag == true)
                return;

            String CurrentRegion = PluginHost.EnvironVar.Locale;
            // Closed is subscribed inside the configuration callback, so the flag is cleared only
            // when this particular frame closes.
            DialogHelper.ShowExceptWindow<KiesExceptPopupFrame>((Popupwindow) =>
            {
                Popupwindow.usercontrol = new WiFiConnectionGuidePopup(CurrentRegion);

                Popupwindow.DataContext = new KiesExceptPopupFrameVM()
                {
                        Title = Res.MNU_WiFiConnectionSetupGuide
                };

                Popupwindow.Closed += WifiPopupwindow_Closed;
            });
            WifiFlag = true;   
        }

        private void OnFusRecoveryGuideClick(object sender, RoutedEventArgs e)
        {
            if (FusFlag == true)
                return;

            String CurrentRegion = PluginHost.EnvironVar.Locale;

            // Same pattern as the Wi-Fi guide, with FusFlag and its own Closed handler.
            DialogHelper.ShowExceptWindow<KiesExceptPopupFrame>((Popupwindow) =>
            {
                Popupwindow.usercontrol = new FirmwareRecoveryGuideView(CurrentRegion);

                Popupwindow.DataContext = new KiesExceptPopupFrameVM()
                {
                    Title = Res.MNU_PhoneRecoveryGuide
                };
                    Popupwindow.Closed += FusPopupwindow_Closed;
            });
            FusFlag = true;
        }

        void FusPopupwindow_Closed(object sender, EventArgs e)
        {
            KiesExceptPopupFrame popupwindow = sender as KiesExceptPopupFrame;

            if (popupwindow != null)
            {
                // Detaching the handler means the closed frame no longer references this view
                // through its Closed event.
                popupwindow.Closed -= FusPopupwindow_Closed;
                popupwindow = null;
                FusFlag = false;
            }
        }

        void WifiPopupwindow_Closed(object sender, EventArgs e)
        {
            KiesExceptPopupFrame popupwindow = sender as KiesExceptPopupFrame;

            if (popupwindow != null)
            {
                // Clearing the flag here is what lets the next click open a new Wi-Fi guide.
                popupwindow.Closed -= WifiPopupwindow_Closed;
                popupwindow = null;
                WifiFlag = false;
            }
        }
    }
}
