/*
 * Backs the delete-confirmation dialog. The constructor picks the message text. The Yes and No
 * commands record the checkbox choice both in application settings and on the dialog, set the
 * dialog's DialogResult, and close it. Both commands expect the DeletePlaylistDialog itself as
 * their parameter, and any other parameter makes them do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq.Expressions;
using System.Diagnostics;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.UI;
using Kies.Common.Util;
using Kies.Interface.MainUI;
using Kies.Interface.Device;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Framework;
using Kies.Plugin.ContentsManagerLib.Properties;

namespace Kies.Plugin.ContentsManagerLib
{
    public class DeletePlaylistDialogVM : ViewModelBase
    {
        #region YesButtonCommand
        private RelayCommand _YesButtonCommand = null;

        public ICommand YesButtonCommand
        {
            get
            {
                if (_YesButtonCommand == null)
                {
                    // CanExecute always returns true, so the button is never disabled. The command
                    // is created on first read and reused afterwards.
                    _YesButtonCommand = new RelayCommand(YesButtonCommand_Execute, (object canexecute) => true);
                }
                return _YesButtonCommand;
            }
        }

        public void YesButtonCommand_Execute(object sender)
        {
            DeletePlaylistDialog popupFrame = sender as DeletePlaylistDialog;
            if (popupFrame != null)
            {
                popupFrame.DialogResult = true;
                // DoNotAskLaterPlaylist is written for both answers, not only for Yes.
                Settings.Default.DoNotAskLaterPlaylist = IsDoNotAskLater;
                popupFrame.IsDoNotAskLater = IsDoNotAskLater;
                try
                {
                    // A failed save is only traced. The dialog still closes, and the in-memory
                    // setting keeps the new value.
                    Settings.Default.Save();
                }
                catch(Exception e)
                {
                    Trace.WriteLine(e.Message + e.StackTrace);
                }
                // Close runs after DialogResult and IsDoNotAskLater are set, so both are already
                // in place when Closed handlers run.
                popupFrame.Close();
            }
        }
        #endregion

        #region NoButtonCommand
        private RelayCommand _NoButtonCommand = null;

        public ICommand NoButtonCommand
        {
            get
            {
                if (_NoButtonCommand == null)
                {
                    _NoButtonCommand = new RelayCommand(NoButtonCommand_Execute, (object canexecute) => true);
                }
                return _NoButtonCommand;
            }
        }

        public void NoButtonCommand_Execute(object sender)
        {
            DeletePlaylistDialog popupFrame = sender as DeletePlaylistDialog;
            if (popupFrame != null)
            {
                // Same steps as the Yes command, except that DialogResult is false.
                popupFrame.DialogResult = false;
                Settings.Default.DoNotAskLaterPlaylist = IsDoNotAskLater;
                popupFrame.IsDoNotAskLater = IsDoNotAskLater;
                try
                {
                    Settings.Default.Save();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message + e.StackTrace);
                }
                popupFrame.Close();
            }
        }
        #endregion

        public bool IsDoNotAskLater { get; set; }
        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        string message = string.Empty;
        public string Message
        {
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Read once, when the view model is constructed, from the localized resources.
        /// </summary>
        private string checkContent = Res.MNU_CheckboxText;
        public string CheckContent
        {
            get
            {
                return checkContent;
            }
        }

        /// <summary>
        /// true selects the playlist-deletion message and false the photo-album one. Message has no
        /// setter, so the choice is fixed for the dialog's lifetime.
        /// </summary>
        public DeletePlaylistDialogVM(bool bPlaylist)
        {
            if (bPlaylist)
            {
                message = Res.MSG_PlayListDelete;
                return;
            }
            message = Res.MSG_DeletePhotoAlbum;
        }
    }
}
