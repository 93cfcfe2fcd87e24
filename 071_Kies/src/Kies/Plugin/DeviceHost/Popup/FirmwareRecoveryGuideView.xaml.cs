/*
 * Shows a fixed sequence of thirteen guide images, choosing a Korean or an English set by the
 * region string given to the constructor. The constructor stores the region and leaves image
 * loading to the Loaded event. There, each Image control gets a BitmapImage built from a pack URI
 * into the Kies.Theme assembly. GetBitmapImage turns a failed load into null, so a missing picture
 * leaves its slot empty instead of stopping the others from loading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class FirmwareRecoveryGuideView : UserControl
    {
        /// <summary>
        /// Region code compared in the Loaded handler; it stays empty until the constructor sets
        /// it.
        /// </summary>
        string CurrentRegion = String.Empty;
        /// <summary>
        /// The region argument must not be null, because it replaces the field and the Loaded
        /// handler calls Equals on it.
        /// </summary>
        public FirmwareRecoveryGuideView(String _CurrentRegion)
        {
            InitializeComponent();
            CurrentRegion = _CurrentRegion;


            // Images are assigned on Loaded rather than here; WPF can raise Loaded again when the
            // control re-enters the visual tree, and that only reassigns the same sources.
            this.Loaded += new RoutedEventHandler(FirmwareRecoveryGuideView_Loaded);
        }
        /// <summary>
        /// Builds a bitmap from a pack URI; any exception, such as a malformed URI or a resource
        /// that cannot be read, is caught and yields null.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage GetBitmapImage(string path)
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage lBitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
                if (lBitmap != null) return lBitmap;
            }
            catch
            {
                // A null Source leaves that Image control showing nothing.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Fills all thirteen image slots in order, from one of two fixed file sets.
        /// </summary>
        void FirmwareRecoveryGuideView_Loaded(object sender, RoutedEventArgs e)
        {

            // This is an ordinal, case-sensitive match, so only the exact string ko-KR selects the
            // Korean images; ko-kr, ko or an empty region falls through to English.
            if (CurrentRegion.Equals("ko-KR"))
            {
                // The thirteen slots draw on eleven distinct files, because two of the pictures
                // appear twice.
                img_firmware_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_01.png");
                img_firmware_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_02.png");
                img_firmware_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_03.jpg");
                img_firmware_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_04.jpg");
                img_firmware_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_05.jpg");
                // Slot 06 shows the same picture as slot 02.
                img_firmware_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_02.png");
                img_firmware_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_06.jpg");
                img_firmware_08.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_07.jpg");
                // Slot 09 repeats the picture in slot 04.
                img_firmware_09.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_04.jpg");
                img_firmware_10.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_08.png");
                img_firmware_11.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_09.jpg");
                img_firmware_12.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_10.jpg");
                img_firmware_13.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/Ko/PhoneRecoveryGuide_kor_11.jpg");
                return;
            }
            else
            {
                // The English set uses the same slot-to-file mapping as the Korean one, including
                // the repeats in slots 06 and 09.
                img_firmware_01.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_01.png");
                img_firmware_02.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_02.png");
                img_firmware_03.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_03.jpg");
                img_firmware_04.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_04.jpg");
                img_firmware_05.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_05.jpg");
                img_firmware_06.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_02.png");
                img_firmware_07.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_06.jpg");
                img_firmware_08.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_07.jpg");
                img_firmware_09.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_04.jpg");
                img_firmware_10.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_08.png");
                img_firmware_11.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_09.jpg");
                img_firmware_12.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_10.jpg");
                img_firmware_13.Source = GetBitmapImage("pack://application:,,,/Kies.Theme;Component/Images/Device/FirmwareRecoveryGuide/En/PhoneRecoveryGuide_eng_11.jpg");
                return;
            }
        }

    }
}
