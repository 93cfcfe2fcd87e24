using System;
using System.Windows;
using System.Windows.Interop;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Folder chooser owned by a WPF window: Title is the text shown above the folder tree and
    /// SelectedFolder the folder chosen (and the one first selected).
    /// </summary>
    public class FolderBroswerDialog
    {
        public string Title { get; set; }

        /// <summary>
        /// Text for the confirming button; the system folder dialog keeps its own caption.
        /// </summary>
        public string OKButtonText { get; set; }

        public string SelectedFolder { get; set; }

        /// <summary>
        /// True when a folder was chosen, false when the dialog was cancelled.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();
            dialog.Init(Title, SelectedFolder);

            System.Windows.Forms.DialogResult result = owner == null
                ? dialog.FolderBrowserDlg.ShowDialog()
                : dialog.FolderBrowserDlg.ShowDialog(new OwnerWindow(new WindowInteropHelper(owner).Handle));
            if (result != System.Windows.Forms.DialogResult.OK)
                return false;

            SelectedFolder = dialog.SelectedPath;
            return true;
        }

        private class OwnerWindow : System.Windows.Forms.IWin32Window
        {
            private readonly IntPtr _handle;

            public OwnerWindow(IntPtr handle)
            {
                _handle = handle;
            }

            public IntPtr Handle
            {
                get { return _handle; }
            }
        }
    }
}
