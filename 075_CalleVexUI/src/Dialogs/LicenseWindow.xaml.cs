/*
 * Lists the DRM license properties read for one file path during construction; the OK button
 * closes SubFrameInstance, so the host must assign it first.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Kies.Common.Metadata.DRM;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs;

public partial class LicenseWindow : UserControl
{
    public SubFrame SubFrameInstance { get; set; }

    public LicenseWindow(string filePath)
    {
        InitializeComponent();
        List<DRMInfoHelper.DRMInfoProperty> licenseInfo = new DRMInfoHelper().GetLicenseInfo(filePath);
        drmInfoList.ItemsSource = licenseInfo;
    }

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        SubFrameInstance.Close();
    }
}
