using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;

namespace CalleVex.Widget.CDRip
{
    /// <summary>
    /// The widget's main view: the drive, its track list and the ripping commands of
    /// CDRipMainWindowViewModel.
    /// </summary>
    public partial class CDRipMainWindow : UserControl
    {
        private readonly CDRipMainWindowViewModel viewModel;

        public CDRipMainWindow()
        {
            this.InitializeComponent();
            viewModel = new CDRipMainWindowViewModel();
            this.DataContext = viewModel;
            ui_lsvTracks.ItemsSource = viewModel._rippingItemsReal;
            new System.Threading.Thread(viewModel.InitDriveListThread) { IsBackground = true }.Start();
        }

        public ObservableCollection<RippingItem> _rippingItems
        {
            get { return viewModel._rippingItemsReal; }
        }

        public string CheckillegalCharacter(string strSource, ref bool isValid)
        {
            return viewModel.CheckillegalCharacter(strSource, ref isValid);
        }

        /// <summary>
        /// A name is valid when it is not blank and holds no character that a file name can't.
        /// </summary>
        public bool IsValidateFileName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Trim().Length > 0
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        public void WriteLog(string msg)
        {
            viewModel.WriteLog(msg);
        }

        public void WriteError(Exception e)
        {
            viewModel.WriteError(e);
        }
    }
}
