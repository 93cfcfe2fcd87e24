/*
 * Preloads slow-to-create objects and reacts to device and widget events for the main frame. The
 * loader reads two Instance properties and, if the registry allows the lyrics service, builds
 * lyrics objects only for the side effects of construction. A device connection closes the
 * connection guide popup through a queued dispatcher call. A disconnection hides any visible
 * update message bound to that device. Closing a widget drops its entry, keyed by runtime type,
 * from the widget dictionary.
 */
namespace CalleVex.MainStage
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Threading;
    using System.Xml.Serialization;
    using CalleVex.Common.Util;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Common;
    using CalleVex.Media.Play;
    using CalleVex.Media.MetaData;
    using CalleVex.Network;
    using CalleVex.Common.Data;
    using System.Windows.Media.Effects;
    using CalleVex.MainStage.Setting;
    public partial class MainFrame : System.Windows.Controls.UserControl, IWidgetManager, IManageSubFrame
    {

        #region Loading Thread
        /// <summary>
        /// The locals are never used; only reading the Instance properties matters, so whatever
        /// work their getters do happens here rather than at first use elsewhere.
        /// </summary>
        private void BackgroundLoadThread()
        {
            //Load가 오래 걸리는 것들을 미리 로딩하는 쓰레드 입니다.
            var dbManager = DBManager.Instance;
            var bassManager = BassManager.Instance;

            // Both objects are created and discarded at once, so only their constructors' side
            // effects count, and they run only when the registry check passes.
            if (RegistryManager.IsLyricsServiceAvailable())
            {
                new Lyrics();
                new LyricsSearch();
            }
        }
        #endregion

        /// <summary>
        /// The connection start and stop animation handlers do nothing.
        /// </summary>
        void OnDeviceConnectionStartAni(object obj, RoutedEventArgs args)
        {
        }

        void OnDeviceConnectionStopAni(object obj, RoutedEventArgs args)
        {
        }

        void OnDeviceConnected(object obj, RoutedEventArgs args)
        {
            //ConnectionInfo 팝업이 켜져있을 시 기기연결에 성공하면 팝업을 닫는다.
            var i = System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, 
                new Action(() =>{
                    // Clearing the flag and the reference after Close makes a later connection
                    // event find the condition false and do nothing.
                    if (_deviceListStack.IsConnectGuidePopup && ConnectionInfoSubFrame != null)
                    {
                        _deviceListStack.IsConnectGuidePopup = false;
                        ConnectionInfoSubFrame.Close();
                        ConnectionInfoSubFrame = null;
                    }
            }));
            
        }

        void OnDeviceDisConnected(object obj, RoutedEventArgs args)
        {
            // Only events raised by a DeviceIconCtrl are handled; the as-cast gives null for any
            // other source.
            var deviceIconCtrl = args.OriginalSource as DeviceIconCtrl;
            if (deviceIconCtrl != null)
            {
                
                // The four message slots are checked the same way: visible, bound to a device, and
                // that device == the disconnected connection's Parent. A match is only collapsed;
                // its Device stays set.
                if (ui_UpdateMessage1.Visibility == System.Windows.Visibility.Visible && ui_UpdateMessage1.Device != null)
                {
                    if (ui_UpdateMessage1.Device == deviceIconCtrl.DeviceConnection.Parent)
                    {
                        ui_UpdateMessage1.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                if (ui_UpdateMessage2.Visibility == System.Windows.Visibility.Visible && ui_UpdateMessage2.Device != null)
                {
                    if (ui_UpdateMessage2.Device == deviceIconCtrl.DeviceConnection.Parent)
                    {
                        ui_UpdateMessage2.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                if (ui_UpdateMessage3.Visibility == System.Windows.Visibility.Visible && ui_UpdateMessage3.Device != null)
                {
                    if (ui_UpdateMessage3.Device == deviceIconCtrl.DeviceConnection.Parent)
                    {
                        ui_UpdateMessage3.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                if (ui_UpdateMessage4.Visibility == System.Windows.Visibility.Visible && ui_UpdateMessage4.Device != null)
                {
                    if (ui_UpdateMessage4.Device == deviceIconCtrl.DeviceConnection.Parent)
                    {
                        ui_UpdateMessage4.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }
        /// <summary>
        /// Keys are runtime types, so the dictionary holds one widget per concrete type.
        /// Non-WidgetBase senders are ignored.
        /// </summary>
        public void OnWidgetClose(object obj, EventArgs args)
        {
            var widget = obj as WidgetBase;
            if (widget != null)
            {
                _widgetBaseDictionary.Remove(widget.GetType());
            }
        }
    }
}
