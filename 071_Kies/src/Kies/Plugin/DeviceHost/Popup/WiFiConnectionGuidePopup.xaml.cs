/*
 * Shows a Wi-Fi connection guide built from screenshots for Windows XP and Windows 7. The region
 * code passed to the constructor is stored and read only when Loaded fires. At that point each
 * named Image control gets a bitmap from a pack URI in the Kies.Theme assembly. The Korean folder
 * is used for "ko-KR" and the English folder for any other region. GetBitmapImage turns every load
 * failure into a null source, so a missing picture leaves its slot blank instead of breaking the
 * handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class WiFiConnectionGuidePopup : UserControl
    {
        /// <summary>
        /// Set from the constructor argument. A null argument would make the Equals call in the
        /// Loaded handler throw, so callers must pass a non-null string.
        /// </summary>
        string CurrentRegion = string.Empty;
        public WiFiConnectionGuidePopup(string _CurrentRegion)
        {
            InitializeComponent();

            CurrentRegion = _CurrentRegion;
            // Images are assigned in Loaded rather than here. WPF can raise Loaded more than once
            // if the control is removed and added to the tree again, and each time every Source is
            // reassigned.
            this.Loaded += new RoutedEventHandler(WiFiConnectionGuidePopup_Loaded);
        }

        /// <summary>
        /// Builds a BitmapImage from an absolute URI. Any exception raised while constructing it,
        /// such as a malformed URI or a missing resource, is swallowed and null is returned.
        /// Assigning null to an Image.Source simply shows nothing.
        /// </summary>
        private BitmapImage GetBitmapImage(string path)
        {
            try
            {
                BitmapImage myBitmapImage = new BitmapImage(new Uri(path));

                if (myBitmapImage != null)
                {
                    return myBitmapImage;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
 
        void WiFiConnectionGuidePopup_Loaded(object sender, RoutedEventArgs e)
        {

            // This is an ordinal, case-sensitive match. "ko-KR" selects the Korean images, while
            // "ko-kr", "ko" or "en-US" all fall through to the English branch.
            if (CurrentRegion.Equals("ko-KR"))
            {
                // The Korean XP files use the prefix "Wifi_info_image_", but the English XP files
                // use "Wifi_info-image_". A path copied between branches must have that separator
                // changed.
                img_xp_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_1_a.png");
                img_xp_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_1_b.png");
                img_xp_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_1_c.png");
                img_xp_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_2_a.png");
                img_xp_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_3_b.png");
                img_xp_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_3_c.png");
                img_xp_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/WinXP/Wifi_info_image_3_d.png");

                // The Windows 7 set fills ten slots against seven for XP. Both folders spell the
                // prefix "WIfi_info-image_".
                img_win7_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_1_a.png");
                img_win7_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_1_b.png");
                img_win7_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_2_a.png");
                img_win7_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_2_b.png");
                img_win7_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_2_c.png");
                img_win7_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_3_b.png");
                img_win7_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_3_c.png");
                img_win7_08.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_4_a.png");
                img_win7_09.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_4_b.png");
                // The tenth image is a second variant of step 4_b, and its file name ends in
                // "_(2)".
                img_win7_10.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/Ko/Win7/WIfi_info-image_4_b_(2).png");

            }
            else
            {
                // This branch mirrors the Korean one slot for slot. Adding or removing a picture
                // means changing both branches and the matching Image element in the XAML.
                img_xp_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_1_a.png");
                img_xp_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_1_b.png");
                img_xp_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_1_c.png");
                img_xp_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_2_a.png");
                img_xp_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_3_b.png");
                img_xp_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_3_c.png");
                img_xp_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/WinXP/Wifi_info-image_3_d.png");

                img_win7_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_1_a.png");
                img_win7_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_1_b.png");
                img_win7_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_2_a.png");
                img_win7_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_2_b.png");
                img_win7_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_2_c.png");
                img_win7_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_3_b.png");
                img_win7_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_3_c.png");
                img_win7_08.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_4_a.png");
                img_win7_09.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_4_b.png");
                img_win7_10.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/WiFiConnectionGuide/En/Win7/WIfi_info-image_4_b_(2).png");

            }



        }
    }
}
