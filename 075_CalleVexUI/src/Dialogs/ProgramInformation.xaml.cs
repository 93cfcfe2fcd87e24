/*
 * Shows the program version and a button that opens a license page in the user's language. The
 * constructor fills the version text and button caption from resources and the registry, and
 * attaches the click handler on Loaded. The handler builds the page address from the first two
 * letters of the language culture and opens it through explorer.
 */
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgramInformation.xaml
    /// </summary>
    public partial class ProgramInformation : UserControl
    {
        /// <summary>
        /// Static, so one count is shared by all instances; nothing in this class changes it.
        /// </summary>
        public static int PopupCount = 0;
        
        public ProgramInformation()
        {
            InitializeComponent();
            ui_tbkVersion.Text = Res.CMN_OSVersion + " " + RegistryManager.LocalVersion;
            ui_btnLicenseInformation.Content = Res.CMN_License + " " + Res.CTM_Information;

            this.Loaded += new RoutedEventHandler(ProgramInformation_Loaded);
        }


        private void ProgramInformation_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnLicenseInformation.Click += new RoutedEventHandler(ui_btnLicenseInformation_Click);
        }
        private void ui_btnLicenseInformation_Click(object sender, RoutedEventArgs e)
        {
            // Takes the language part of a culture name, for example "ko-KR" becomes "ko". A
            // culture string shorter than two characters throws here, before the try block.
            string nationString_Prefix = RegistryManager.LanguageCulture.Substring(0, 2);
            string default_license_html_link = "http://updates.example/license_115.jsp?lang=" + Uri.EscapeDataString(nationString_Prefix);
            
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = "explorer.exe";
                // The quotes make explorer receive the address as a single argument.
                process.StartInfo.Arguments = "\"" + default_license_html_link + "\"";
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
            catch (Exception ex)
            {
                // A failed launch is only logged with its message and is not rethrown.
                OBRARENLogger.Log(string.Format("Run ProgramInformation Error: {0}", ex.Message.ToString()));
            }
        }
    }
}
