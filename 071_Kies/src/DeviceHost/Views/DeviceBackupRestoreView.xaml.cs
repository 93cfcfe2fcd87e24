/*
 * Code-behind for the backup and restore view. When a data selection changes, it asks the view
 * model to raise change notifications for the summary properties derived from those selections, so
 * that bindings such as "all checked" and "any data" read their values again. The restore combo
 * box handler also logs whether the combo's SelectedIndex binding is still attached. Clicking the
 * auto-backup label toggles its checkbox.
 */
using DeviceHost.ViewModel;
using Kies.Common.Util;
using Kies.MVVM;
using System;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Data;
using Kies.Locale.Resources;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace DeviceHost.Views  
{
    /// <summary>
    /// Interaction logic for DeviceBackupRestoreView.xaml
    /// </summary>
    public partial class DeviceBackupRestoreView : UserControl
    {

        public DeviceBackupRestoreView()
        {
            InitializeComponent();
            // Subscribed in code after InitializeComponent, because the named combo box exists
            // only once the XAML has been loaded.
            ui_cbxRestoreData.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ui_cbxRestoreData_SelectionChanged);
        }

        void ui_cbxRestoreData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // GetBinding returns null once the SelectedIndex binding has been cleared or replaced,
            // so the log records whether the selection still reaches the view model.
            var bindingState = BindingOperations.GetBinding(ui_cbxRestoreData, Selector.SelectedIndexProperty);
            if(bindingState == null)
            {
                OBRARENLogger.Log("복원Tab Combobox 바인딩이 풀림");
            }
            else
            {
                OBRARENLogger.Log(String.Format("복원Tab Combobox 바인딩 : {0}", bindingState.Path));
            }
            // Reuses the same notification step; its arguments are never read, so passing nulls is
            // fine.
            DataCheckedChanged(null, null);
        }

        private void ui_autoBackupTextblock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // IsChecked is nullable, so both false and null (indeterminate) become true.
            if (ui_chbAutoBackupEnable.IsChecked == true)
                ui_chbAutoBackupEnable.IsChecked = false;
            else
                ui_chbAutoBackupEnable.IsChecked = true;
        }

        private void DataCheckedChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ViewModelBase;
            // The strings must match the view model's property names exactly; a misspelled name
            // raises a notification that no binding listens to.
            if (viewModel != null)
                viewModel.OnPropertyChanged("AllDataForBackupChecked", "AllDataForTransferChecked", "AllDataForRestoreChecked",
                    "SelectedDataForBackupDisplay", "SelectedDataForTransferDisplay", "AnyDataForBackup", "AnyDataForRestore", "AnyDataForTransfer", 
                    "IsNeedRestoreReboot", "AllDataForBackupSettingChecked", "AllDataForTransferSettingChecked");
        }

    }


}
