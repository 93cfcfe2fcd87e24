/*
 * Code-behind for the settings control. It binds to its own SettingViewModel, hands the device
 * list box to that model and passes the OK button to it. The four folder buttons share
 * openAddFolderWindow. That method opens a folder dialog starting at the last folder remembered in
 * the registry, and on success it writes the choice back and returns it by ref. IPStringConverter
 * cuts a string at its first null character for display.
 */
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.DLNA.ViewModels;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// Description for SettingWindow.
    /// </summary>
    public partial class SettingWindow : UserControl
    {
        public ViewModels.SettingViewModel settingViewModel = new ViewModels.SettingViewModel();
        public SettingWindow()
        {
            this.InitializeComponent();
            this.DataContext = settingViewModel;
            // The list box takes DevList as its items, and the model keeps a reference to the list
            // box and handles its context menu.
            this.LB_DEVICES.ItemsSource = settingViewModel.DevList;
            this.LB_DEVICES.ContextMenuOpening += settingViewModel.ListContextMenuOpening;
            settingViewModel.LB_DEVICES = this.LB_DEVICES;
        }

        private void RB_Checked(object sender, RoutedEventArgs e)
        {
            // Checking any radio button enables both the allow-all and the deny-all actions.
            settingViewModel.ALL_ALLOW_IsEnable = true;
            settingViewModel.ALL_DENY_IsEnable = true;
        }

        private void BT_AUDIO_DIR_FIND_Click(object sender, RoutedEventArgs e)
        {
            //+++++ Audio 경로 설정버튼
            string folder = "";
            bool result = this.openAddFolderWindow(ref folder, Common.Resources.Res.SET_SelectaFolder, Common.Resources.Res.CHW_FolderSelectWindowGuideText1, Common.Resources.Res.CHW_FolderSelectWindowGuideText2);
            if (result)
                settingViewModel.DefAudioFolder = folder;
        }

        private void BT_VIDEO_DIR_FIND_Click(object sender, RoutedEventArgs e)
        {
            //+++++ Video 경로 설정버튼
            string folder = "";
            bool result = this.openAddFolderWindow(ref folder, Common.Resources.Res.SET_SelectaFolder, Common.Resources.Res.CHW_FolderSelectWindowGuideText1, Common.Resources.Res.CHW_FolderSelectWindowGuideText2);
            if (result)
                settingViewModel.DefVideoFolder = folder;
        }

        private void BT_IMAGE_DIR_FIND_Click(object sender, RoutedEventArgs e)
        {
            //+++++ Image 경로 설정버튼
            string folder = "";
            bool result = this.openAddFolderWindow(ref folder, Common.Resources.Res.SET_SelectaFolder, Common.Resources.Res.CHW_FolderSelectWindowGuideText1, Common.Resources.Res.CHW_FolderSelectWindowGuideText2);
            if (result)
                settingViewModel.DefImageFolder = folder;
        }

        private void BT_UPLOAD_FIND_Click(object sender, RoutedEventArgs e)
        {
            string folder = "";
            // Passing null as the second text makes the dialog show description1 followed by a
            // bare newline, because concatenating null adds nothing.
            bool result = this.openAddFolderWindow(ref folder, Common.Resources.Res.SET_SelectaFolder, Common.Resources.Res.CHW_SelectDownFolderMediaDevice, null);
            if (result)
                settingViewModel.UploadFolder = folder;
        }

        public bool openAddFolderWindow(ref string folcder, string title, string description1, string description2)
        {
            string[] folder = new string[1];
            // The remembered folder is used only if it still exists. Otherwise the dialog starts
            // at the user's Personal folder.
            if (Directory.Exists(Common.Util.RegistryManager.GetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget")))
            {
                folder[0] = Common.Util.RegistryManager.GetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget");
            }
            else
            {
                folder[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            ShFolderBrowserDialog FodBrowserDialog = new ShFolderBrowserDialog();
            FodBrowserDialog.Init(false, description1 + "\n" + description2, folder[0]);
            // A cancelled dialog returns false and leaves both the ref argument and the registry
            // value unchanged.
            if (!FodBrowserDialog.ShowDialog())
            {
                return false;
            }

            folder[0] = FodBrowserDialog.SelectedPath;
            if (folder.Length <= 0)
            {
                return false;
            }

            // The chosen path is saved for the next dialog before it is handed back to the caller.
            Common.Util.RegistryManager.SetLastOpenedFolder("\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget", folder);
            folcder = folder[0];
            return true;
        }

        private void BT_SET_OK_Click(object sender, RoutedEventArgs e)
        {
            // The view model does the work on OK and is given this control.
            this.settingViewModel.FUNC_BT_SET_OK_CLICK(this);
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class IPStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Everything from the first '\0' on is dropped, so "abc\0\0" becomes "abc", and input
            // with no '\0' is returned whole.
            string input = value.ToString();

            return input.Split('\0')[0];
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
