using System.Windows;
using System.Windows.Forms;
using Kies.Common.Util;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Application = System.Windows.Application;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The host's open-file dialog: one Windows Forms dialog, kept between calls, with the
    /// media-type filters that the save dialog builds.
    /// </summary>
    public class OpenFileDialog : IOpenFileDialog
    {
        private System.Windows.Forms.OpenFileDialog _openFileDlg = new System.Windows.Forms.OpenFileDialog();

        public string[] FileNames
        {
            get { return _openFileDlg.FileNames; }
        }

        public string FileName
        {
            get { return _openFileDlg.FileName; }
        }

        public string Filter
        {
            set { _openFileDlg.Filter = value; }
        }

        public string InitialDirectory
        {
            get { return _openFileDlg.InitialDirectory; }
            set { _openFileDlg.InitialDirectory = value; }
        }

        public bool IsMultiSelect
        {
            get { return _openFileDlg.Multiselect; }
            set { _openFileDlg.Multiselect = value; }
        }

        public void SetFilter(EMediaType mediaType)
        {
            SetFilter(mediaType, EMediaType.NONE);
        }

        public void SetFilter(EMediaType mediaType, EMediaType excludeMediaType)
        {
            _openFileDlg.Filter = SaveFileDialog.GetFileDialogDefExt(mediaType, excludeMediaType);
        }

        public bool ShowDialog(bool bMultiSelect)
        {
            IsMultiSelect = bMultiSelect;
            return ShowDialog();
        }

        /// <summary>
        /// As the save dialog: the main window is disabled while the dialog is open and enabled
        /// again only when no popup frame is left open.
        /// </summary>
        public bool ShowDialog()
        {
            Application.Current.MainWindow.IsEnabled = false;
            DialogResult dr = _openFileDlg.ShowDialog();

            IPopupFrameCount mainUI = Application.Current.MainWindow as IPopupFrameCount;
            if (mainUI != null && mainUI.GetPopupFrameCount == 0)
            {
                Application.Current.MainWindow.IsEnabled = true;
            }

            System.Environment.CurrentDirectory = RegistryManager.WorkingFolder;
            return dr == DialogResult.OK;
        }
    }

    /// <summary>
    /// The host's folder dialog, a Windows Forms folder browser kept between calls.
    /// </summary>
    public class OpenFolderDialog : IOpenFolderDialog
    {
        private FolderBrowserDialog _folderDlg = new FolderBrowserDialog();

        public string SelectedPath
        {
            get { return _folderDlg.SelectedPath; }
            set { _folderDlg.SelectedPath = value; }
        }

        public bool ShowNewButton
        {
            get { return _folderDlg.ShowNewFolderButton; }
            set { _folderDlg.ShowNewFolderButton = value; }
        }

        public void Init(bool isNewFolderButton, string selectedPath)
        {
            ShowNewButton = isNewFolderButton;
            SelectedPath = selectedPath;
        }

        public bool ShowDialog()
        {
            return _folderDlg.ShowDialog() == DialogResult.OK;
        }

        public bool IsWindowsVistaOrLater()
        {
            return System.Environment.OSVersion.Platform == System.PlatformID.Win32NT && System.Environment.OSVersion.Version.Major >= 6;
        }
    }

    /// <summary>
    /// The host's common dialogs (IPluginHost.CommonDialog); each is made on first use and kept,
    /// so its settings stay between calls.
    /// </summary>
    public class CommonDialog : ICommonDialog
    {
        private OpenFileDialog _openFileDlg;
        private OpenFolderDialog _openFolderDlg;
        private SaveFileDialog _saveFileDlg;

        public IOpenFileDialog OpenFileDlg
        {
            get { return _openFileDlg ?? (_openFileDlg = new OpenFileDialog()); }
        }

        public IOpenFolderDialog OpenFolderDlg
        {
            get { return _openFolderDlg ?? (_openFolderDlg = new OpenFolderDialog()); }
        }

        public ISaveFileDialog SaveFileDlg
        {
            get { return _saveFileDlg ?? (_saveFileDlg = new SaveFileDialog()); }
        }
    }
}
