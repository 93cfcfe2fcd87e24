/*
 * Code-behind for a popup that asks which data to back up and reports the answer through
 * IPopupFrame. Confirm or Cancel sets DialogResult and then raises Closed. A change to any data
 * check makes the view model refresh its summary bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.MVVM;
using Kies.UI;
using Kies.Plugin.DeviceHost.BatchImportExport;
using System.Windows.Automation.Peers;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
   public partial class BatchBackupSelectionPopup : UserControl, IPopupFrame
   {
      public BatchBackupSelectionPopup()
         : base()
      {
         this.InitializeComponent();
      }

      /// <summary>
      /// Backing delegate for Closed; it stays null until a handler subscribes, which Close checks
      /// before invoking it.
      /// </summary>
      Close PopupClosed;

      public event Close Closed
      {
         add
         {
            PopupClosed += value;
         }
         remove
         {
            PopupClosed -= value;
         }
      }

      public void Close()
      {
         if (PopupClosed != null)
            PopupClosed();
      }

      public bool DialogResult { get; set; }

      SetTitle PopupTitleChange;

      public event SetTitle TitleChange
      {
         add
         {
            PopupTitleChange += value;
         }
         remove
         {
            PopupTitleChange -= value;
         }
      }

      public void SetTitle(string title)
      {
         if (PopupTitleChange != null)
            PopupTitleChange(title);
      }

      private void Confirm_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         // DialogResult is set before Close so Closed handlers can read the choice.
         DialogResult = true;
         Close();
      }

      private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
      {
         DialogResult = false;
         Close();
      }

      private void DataCheckedChanged(object sender, RoutedEventArgs e)
      {
         // Refreshes the all-check, the selection summary and the any-selected flag. Nothing
         // happens when the DataContext is not a ViewModelBase.
         ViewModelBase VM = this.DataContext as ViewModelBase;
         if (VM != null)
            VM.OnPropertyChanged("AllCheck", "SelectedDataForBackupDisplay", "AnyDataForBackup");
      }
   }
}
