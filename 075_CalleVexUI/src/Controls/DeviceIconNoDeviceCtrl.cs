/*
 * Provides a button shown when no device is connected: clicking its icon opens a connection guide
 * dialog, and a tip guide placed to the left is attached to the icon border. The parent
 * DeviceListStackPanel's IsConnectGuidePopup flag is shared state that stops a second guide
 * opening while one is shown. Which guide appears depends on GetSupportBTMode, which reads a
 * Bluetooth setting and a region value from the current user's registry.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using System.Windows.Media.Animation;
using CalleVex.FirmwareUpdate;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.UI.Dialogs;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Controls.EasyStart;
using Microsoft.Win32;


namespace CalleVex.UI.Controls
{	
	/// <summary>
	/// OnApplyTemplate looks these parts up by name. A template lacking either part leaves its
	/// field null, and OnInitialized then fails when it uses it.
	/// </summary>
	[TemplatePart(Name = "ui_bdIconImage", Type = typeof(Border))]
	[TemplatePart(Name = "ui_stpConnectedDeviceIcon", Type = typeof(StackPanel))]
    public class DeviceIconNoDeviceCtrl : Button, IDropable
    {
        private StackPanel ui_stpConnectedDeviceIcon = null;
        private Border ui_bdIconImage = null;
        private DeviceListStackPanel _Parent;

        public SubFrame SubFrame
        {
            get;
            set;
        }

        /// <summary>
        /// The parent panel is required because the click handler reads and writes its
        /// IsConnectGuidePopup flag.
        /// </summary>
        public DeviceIconNoDeviceCtrl(DeviceListStackPanel stackPanel)
        {           
            this._Parent = stackPanel;    
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ui_stpConnectedDeviceIcon = this.Template.FindName("ui_stpConnectedDeviceIcon", this) as StackPanel;
            this.ui_bdIconImage = this.Template.FindName("ui_bdIconImage", this) as Border;
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // ApplyTemplate is forced here so the template parts are found before the tip guide
            // and the click handler are attached to them.
            ApplyTemplate();

            TipGuide guide = new TipGuide(ui_bdIconImage, Application.Current.MainWindow);
            guide.Subject = "";
            guide.Description = Res.DSW_DeivceConnectGuideToolTip;
            guide.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;

            ui_bdIconImage.SetValue(TipGuideManager.TipGuideProperty, guide);

            ui_stpConnectedDeviceIcon.MouseLeftButtonDown += new MouseButtonEventHandler(ui_stpConnectedDeviceIcon_MouseLeftButtonDown);
            SubFrame = null;
        }

        void ui_stpConnectedDeviceIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is set before the dialog opens. subFrame_Closed clears it, which lets a
            // later click open the guide again.
            if (!_Parent.IsConnectGuidePopup)
            {
                _Parent.IsConnectGuidePopup = true;
                bool is_foreign = this.GetSupportBTMode();
                if (!is_foreign)
                {
                    DeviceConnectInformation uc = new DeviceConnectInformation();
                    SubFrame = new MessageBoxFrame(uc, Res.DSW_DeivceConnectGuide);                    
                    this.SubFrame.Closed += new SubFrameCloseEventHandler(subFrame_Closed);
                    WidgetEventAgent.PopupSubFrame(null, SubFrame, false);  
                }
                else
                {
                    DeviceConnectionInfoForeign uc = new DeviceConnectionInfoForeign(this._Parent);
                    SubFrame = new MessageBoxFrame(uc, Res.DSW_DeivceConnectGuide);                    
                    WidgetEventAgent.PopupSubFrame(null, SubFrame, false);      
                }
            }
        }

        void subFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            _Parent.IsConnectGuidePopup = false;
            SubFrame = null;
        }

        public void DropTargetControl(IDataObject dragData, Point dropPoint)
        {
        }


        /// <summary>
        /// Returns false only for "KR", compared ignoring case. A null region throws here, and
        /// GetSupportBTMode catches that and returns false.
        /// </summary>
        bool IsSupportRegion(string rg)
        {
            if (rg.Equals("KR", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true only when the Connect subkey's Bluetooth value is 1 and the Region value is
        /// not KR. Registry.GetValue returns null when a key is absent, so the int cast throws and
        /// the catch returns false; a missing Bluetooth value falls back to 0. For example,
        /// Bluetooth 1 with Region "us" gives true, while "kr" or no Region gives false.
        /// </summary>
        public bool GetSupportBTMode()
        {
            try
            {
                string registryPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
                String region = (String)Registry.GetValue(registryPath, "Region", null);
                registryPath = registryPath + @"\Connect";
                int ccc = (int)Registry.GetValue(registryPath, "Bluetooth", 0);

                if (ccc == 1)
                {
                    if (IsSupportRegion(region))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
