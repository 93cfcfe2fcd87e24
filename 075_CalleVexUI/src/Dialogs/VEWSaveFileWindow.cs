/*
 * Extends SaveFileWindow so callers can preset the file name and choose the file type by index
 * before showing the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

namespace CalleVex.UI.Dialogs
{
    public class VEWSaveFileWindow : SaveFileWindow
    {
        public void SetDefaultFileName(string strFileName)
        {
            // Sets the text and enables Save directly, without the Loaded handler's
            // InitialFileName path.
            ui_tbxFileName.Text = strFileName;            
            ui_btnSave.IsEnabled = true;            
        }
        public void SetFileType(int nType)
        {
            // Selects a file type by index through the base SelectFileType.
            SelectFileType(nType);            
        }

        public VEWSaveFileWindow()
        {
        }


    }
}
