/*
 * Shows the device sync guide. When the stored language culture is exactly "ko-KR", it replaces
 * the two guide images with Korean versions taken from the control's resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for DeviceSyncGuidePopup.xaml
    /// </summary>
    public partial class DeviceSyncGuidePopup : UserControl
    {

        public DeviceSyncGuidePopup()
        {
            InitializeComponent();

            // The swap must follow InitializeComponent, which creates the named images; a resource
            // that is missing or not an ImageSource leaves Source null.
            if (RegistryManager.LanguageCulture == "ko-KR")
            {
                ui_imgSync01.Source = this.Resources["KoDeleteImageSource"] as ImageSource;
                ui_imgSync02.Source = this.Resources["KoCollisionImageSource"] as ImageSource;

            }
        }

    }
}
