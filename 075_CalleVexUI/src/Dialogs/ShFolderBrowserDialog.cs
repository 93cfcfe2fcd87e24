/*
 * Wraps a WinForms FolderBrowserDialog, configuring it at construction with the new-folder button
 * shown and a localized description, and reporting an OK result as true from ShowDialog.
 * SelectedPath reads and writes through to the wrapped dialog, returning an empty string when
 * FolderBrowserDlg has been set to null. Init can be called again before showing to change the
 * description, the starting path or the button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Dialogs
{
    public class ShFolderBrowserDialog
    {
        public System.Windows.Forms.FolderBrowserDialog FolderBrowserDlg { get; set; }

        public string SelectedPath
        {
            get
            {
                if (FolderBrowserDlg != null)
                {
                    return FolderBrowserDlg.SelectedPath;
                }
                return string.Empty;
            }
            set
            {
                if (FolderBrowserDlg != null)
                {
                    FolderBrowserDlg.SelectedPath = value;
                }
            }
        }

        public ShFolderBrowserDialog()
        {
            FolderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            Init(Res.SET_SelectaFolder, null);
        }

        public void Init(string description, string selectedPath)
        {
            Init(true, description, selectedPath);
        }

        public void Init(bool isNewFolderButton, string description, string selectedPath)
        {
            FolderBrowserDlg.ShowNewFolderButton = isNewFolderButton;
            // Null or empty arguments leave the dialog's current description and path as they are,
            // so the constructor's null path changes nothing.
            if (!string.IsNullOrEmpty(description))
            {
                FolderBrowserDlg.Description = description;
            }
            if(!string.IsNullOrEmpty(selectedPath))
            {
                FolderBrowserDlg.SelectedPath = selectedPath;
            }
        }

        public bool ShowDialog()
        {
            // Any result other than OK, such as Cancel, gives false.
            DialogResult result = FolderBrowserDlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                return true;
            }

            return false;
        }
    }


}
