/*
 * Fills a panel's named controls with an icon, a localized title, fixed disk-bar and size values,
 * and the machine name and operating-system details read from System.Environment. Construction
 * only stores a target. All filling waits for the Loaded event and is skipped when that target is
 * null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    public partial class MyComputerInfoPanel : UserControl
    {
        private MyComputerInfoPanel()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnMyComputerInfoPanelLoaded);
        }

        /// <summary>
        /// Chains to the private constructor, so the Loaded handler is hooked before Target is
        /// assigned; the handler runs later and therefore sees this value.
        /// </summary>
        public MyComputerInfoPanel(object targetInfo)
            : this()
        {
            Target = targetInfo;
        }

        public object Target { get; set; }

        private void OnMyComputerInfoPanelLoaded(object sender, RoutedEventArgs e)
        {
            // With no target, every control keeps whatever its markup gave it.
            if (Target == null)
            {
                return;
            }

            try
            {
                // If building the image throws, the exception is dropped and the remaining fields
                // are still filled.
                this.ui_imgIconArea.Source = new BitmapImage(
                    new Uri("/CalleVex.MainStage;component/Images/popup_icon_pc.png", UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
            }

            this.ui_txbName.Text = Res.SBR_MyComputer;

            this.ui_prgDiskUseage.Maximum = 340;
            this.ui_prgDiskUseage.Value = 230;

            this.ui_txbUsedSpace.Text = "0 GB";
            this.ui_txbTotalSpace.Text = "0 GB";

            this.ui_txbOSName.Text = System.Environment.MachineName.ToString();
            this.ui_txbOSType.Text = System.Environment.OSVersion.Platform.ToString();
            this.ui_txbOSVersion.Text = System.Environment.OSVersion.Version.ToString();
            this.ui_txbOSOtherInfo.Text = System.Environment.OSVersion.ServicePack.ToString();
        }
    }
}
