/*
 * Extends SaveFileWindow with a password button docked at the top of ui_pnlCustomDock and hides
 * the file-type description text box and label_info. Click and file-type selection handlers are
 * attached on Loaded and removed on Unloaded. Each file-type choice looks up its FilterSetting
 * item by the combo box's SelectedIndex to show that item's description, hide the password button
 * when the item does not support passwords, and disable the file name box when the item marks it
 * disabled. The password itself is obtained from a popup and kept in the Password property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace CalleVex.UI.Dialogs
{
    public class CustomSaveFileWindow : SaveFileWindow
    {
        private Button ui_btnCustom;

        public string OpenedFilePath { get; set; }

        private string _password = "";

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                if (_password == null || _password.Length == 0)
                    ui_btnCustom.Content = CalleVex.Common.Resources.Res.PHB_TitlePasswordSetting;
                else
                    ui_btnCustom.Content = CalleVex.Common.Resources.Res.PHB_TitlePasswordSetting;
            }
        }

        /// <summary>
        /// Exposes the password button's visibility; every file-type selection change overwrites
        /// it.
        /// </summary>
        public Visibility PasswordVisibility
        {
            get { return ui_btnCustom.Visibility; }
            set { ui_btnCustom.Visibility = value; }
        }

        public Visibility FileInfoVisibility
        {
            get { return ui_tbxFileTypeInfo.Visibility; }
            set { ui_tbxFileTypeInfo.Visibility = value; }
        }


        /// <summary>
        /// The button is created in code and docked at the top; its Click handler is wired later,
        /// in Loaded.
        /// </summary>
        public CustomSaveFileWindow()
        {
            ui_btnCustom = new Button();
            ui_btnCustom.Content = "CUSTOM Test";
            ui_pnlCustomDock.Children.Add(ui_btnCustom);
            DockPanel.SetDock(ui_btnCustom, Dock.Top);
            ui_tbxFileTypeInfo.Visibility = Visibility.Hidden;
            label_info.Visibility = Visibility.Hidden;
            Loaded += new RoutedEventHandler(CustomSaveFileWindow_Loaded);
            Unloaded += new RoutedEventHandler(CustomSaveFileWindow_Unloaded);
        }

        void CustomSaveFileWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded and Unloaded are detached here as well, so a control that is unloaded and
            // then loaded again does not rewire its click and selection handlers.
            Loaded -= new RoutedEventHandler(CustomSaveFileWindow_Loaded);
            Unloaded -= new RoutedEventHandler(CustomSaveFileWindow_Unloaded);
            ui_btnCustom.Click -= new RoutedEventHandler(ui_btnCustom_Click);
            ui_cbFileType.SelectionChanged -= new SelectionChangedEventHandler(ui_cbFileType_SelectionChanged);

        }

        private void CustomSaveFileWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnCustom.Click += new RoutedEventHandler(ui_btnCustom_Click);
            ui_cbFileType.SelectionChanged += new SelectionChangedEventHandler(ui_cbFileType_SelectionChanged);

            // An absent or empty filter list leaves the description text untouched; otherwise the
            // selected item's description is shown.
            if (this.FilterSetting != null && FilterSetting.Items != null && FilterSetting.Items.Count > 0)
            {
                ui_tbxFileTypeInfo.Text = FilterSetting.Items[ui_cbFileType.SelectedIndex]._description;
            }
        }

        private void ui_btnCustom_Click(object sender, RoutedEventArgs e)
        {
            // The popup is given the current file name; a null or empty result keeps the previous
            // password.
            string password = PasswordApplyPopup.PasswordApplyPopupWindow(this, this.ui_tbxFileName.Text, PasswordApplyType.Lock);

            if (!String.IsNullOrEmpty(password))
            {
                Password = password;
            }
        }

        private void ui_cbFileType_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Defaults are restored first, so each selection starts with the button visible and
            // the name box enabled before the item's flags turn them off.
            PasswordVisibility = Visibility.Visible;
            ui_tbxFileName.IsEnabled = true;

            if (FilterSetting != null)
            {
                ui_tbxFileTypeInfo.Text = FilterSetting.Items[ui_cbFileType.SelectedIndex]._description;

                if (FilterSetting.Items[ui_cbFileType.SelectedIndex]._isSupportedPassword == false)
                {
                    PasswordVisibility = Visibility.Collapsed;
                   
                }

                if (FilterSetting.Items[ui_cbFileType.SelectedIndex]._isFileNameisEnabled == false)
                {
                    ui_tbxFileName.IsEnabled = false;
                }
            }
        }
    }
}
