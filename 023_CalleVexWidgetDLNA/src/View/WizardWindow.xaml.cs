/*
 * Settings wizard view. It binds to its own SettingViewModel, lets the user pick an upload folder
 * through a shell folder browser, and passes confirmation to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using Microsoft.Win32;
using System.IO;

using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;

namespace CalleVex.Widget.DLNA.View
{
    public partial class WizardWindow : System.Windows.Controls.UserControl
    {

        public ViewModels.SettingViewModel settingViewModel = new ViewModels.SettingViewModel();

        public WizardWindow()
        {
            InitializeComponent();

            this.DataContext = settingViewModel;
            LB_DMC_LIST.ItemsSource = settingViewModel.DevList;
            LB_DMC_LIST.ContextMenuOpening += settingViewModel.ListContextMenuOpening;
            // The view model also keeps a direct reference to the device list box, in addition to
            // the ItemsSource binding.
            settingViewModel.LB_DEVICES = LB_DMC_LIST;
        }

        private void BT_UPLOAD_FOLDER_Click(object sender, RoutedEventArgs e)
        {
            string folcderr = "";
            bool ret = openAddFolderWindow(ref folcderr);
            // UploadFolder changes only when the dialog was confirmed.
            if (ret) settingViewModel.UploadFolder = folcderr;
        }
		
        public bool openAddFolderWindow(ref string folcder)
        {
            string[] Folders = new string[1];

            // Browsing starts in the widget's last opened folder from the registry when that
            // folder still exists. Otherwise it starts in the user's Personal folder.
            if (Directory.Exists(RegistryManager.GetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget")))
            {
                Folders[0] = RegistryManager.GetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget");
            }
            else
            {
                Folders[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            ShFolderBrowserDialog fbd = new ShFolderBrowserDialog();
            fbd.Init(false,Common.Resources.Res.CHW_SelectDownFolderMediaDevice, Folders[0]);

            // On cancel, folcder is left unchanged and false is returned.
            if (!fbd.ShowDialog())
            {
                return false;
            }

            Folders[0] = fbd.SelectedPath;

            if (Folders.Length > 0)
            {
                // The chosen path is saved as the new starting folder for the next browse, then
                // returned through folcder.
                RegistryManager.SetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget", Folders);
                folcder = Folders[0];
                return true;
            }

            return false;
        }

        private void BT_CONFIRM_Click(object sender, RoutedEventArgs e)
        {
            settingViewModel.FUNC_WIZARD_BT_CONFIRM_CLICK(this);
        }

        private void RB_Checked(object sender, RoutedEventArgs e)
        {
            // Sets both ALL_ALLOW_IsEnable and ALL_DENY_IsEnable to true, whichever radio button
            // raised the event.
            settingViewModel.ALL_ALLOW_IsEnable = true;
            settingViewModel.ALL_DENY_IsEnable = true;
        }
    }
}
