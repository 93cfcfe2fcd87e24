/*
 * A WPF panel showing device connection guidance with a "do not show again" checkbox. When loaded,
 * it reads a flag from RegistryManager into the checkbox. When unloaded, it clears the owning
 * panel's IsConnectGuidePopup flag and writes the checkbox state back to that same flag. The
 * confirm button closes the hosting SubFrame.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceConnectInformation.xaml
    /// </summary>
    public partial class DeviceConnectInformation : UserControl
    {
        /// <summary>
        /// Owning panel. It is null when the parameterless constructor is used, and the unload
        /// handler then skips it.
        /// </summary>
        DeviceListStackPanel _Parent;

        public DeviceConnectInformation()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(DeviceConnectInformation_Loaded);
            this.Unloaded += new RoutedEventHandler(DeviceConnectInformation_Unloaded);
        }

        public DeviceConnectInformation(DeviceListStackPanel stackPanel)
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(DeviceConnectInformation_Loaded);
            this.Unloaded += new RoutedEventHandler(DeviceConnectInformation_Unloaded);

            _Parent = stackPanel;
        }

        private void DeviceConnectInformation_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_Parent != null)
            {
                _Parent.IsConnectGuidePopup = false;
            }

            // GetValueOrDefault turns an indeterminate (null) checkbox into false, so the stored
            // flag is then false.
            if (ui_chbDoNotShowAgain.IsChecked.GetValueOrDefault() == true)
            {
                RegistryManager.IsDeviceConectionInfoPopupDoNotShow = true;
            }
            else
            {
                RegistryManager.IsDeviceConectionInfoPopupDoNotShow = false;
            }
        }

        private void DeviceConnectInformation_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing on first load means a later reload leaves the user's checkbox choice
            // as it is instead of reading the registry again.
            this.Loaded -= new RoutedEventHandler(DeviceConnectInformation_Loaded);

            ui_chbDoNotShowAgain.IsChecked = RegistryManager.IsDeviceConectionInfoPopupDoNotShow;                             
        }



        #region 이벤트 핸들러


        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The hosting SubFrame comes from this control's MainSubFrameProperty value.
            SubFrame parentSubFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            parentSubFrame.Close();
        }

        #endregion
    }
}
