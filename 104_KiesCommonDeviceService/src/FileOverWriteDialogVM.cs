/*
 * View model for the overwrite prompt. Its Yes and No commands copy the user's choice and the
 * do-not-ask flag onto the dialog passed as the command parameter, then close it. The checkbox
 * label comes from a localized resource, and the message is fixed at construction.
 */
using System;
using Kies.MVVM;
using Kies.Interface.Device;
using System.Windows.Input;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using System.Windows;
using Kies.Interface.Framework;
using Kies.Locale;

namespace Kies.Common.DeviceService
{
    public class FileOverWriteDialogVM : ViewModelBase
    {
        #region Member variables
        private string message;
        #endregion //Member variables

        #region Constructor
        public bool IsDoNotAskLater { get; set; }

        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        public FileOverWriteDialogVM(String _message)
        {
            this.message = _message;
        }
        #endregion //Constructor

        #region Property
        public string Message
        {
            get
            {
                return this.message;
            }
        }

        private string checkContent = Res.MNU_CheckboxText;

        public string CheckContent
        {
            get
            {
                return checkContent;
            }
        }
        #endregion

        #region Command
        private RelayCommand _YesButtonCommand;

        public ICommand YesButtonCommand
        {
            get
            {
                // Created on first read and reused afterwards. The can-execute predicate always
                // returns true, so the button is never disabled.
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(YesButtonCommand_Execute, (canexecute) => true);
                }
                return _YesButtonCommand;
            }
        }

        public void YesButtonCommand_Execute(Object sender)
        {
            // The command parameter must be the dialog itself; any other object, or null, leaves
            // the dialog open and sets nothing.
            FileOverWriteDialog fileOverWriteDialogDlg = sender as FileOverWriteDialog;
            if (fileOverWriteDialogDlg != null)
            {
                // Both values are written before Close, so a Closed handler reading them sees the
                // user's choice.
                fileOverWriteDialogDlg.DialogResult = true;
                fileOverWriteDialogDlg.IsDoNotAskLater = this.IsDoNotAskLater;
                fileOverWriteDialogDlg.Close();
            }
        }

        private RelayCommand _NoButtonCommand;

        public ICommand NoButtonCommand
        {
            get
            {
                if (_NoButtonCommand == null)
                {
                    _NoButtonCommand = new RelayCommand(NoButtonCommand_Execute, (canexecute) => true);
                }
                return _NoButtonCommand;
            }
        }

        public void NoButtonCommand_Execute(Object sender)
        {
            FileOverWriteDialog conflictDlg = sender as FileOverWriteDialog;
            if (conflictDlg != null)
            {
                // No reports false but still passes on the checkbox state, so a do-not-ask choice
                // is kept whichever button is pressed.
                conflictDlg.DialogResult = false;
                conflictDlg.IsDoNotAskLater = this.IsDoNotAskLater;
                conflictDlg.Close();

            }
        }
        #endregion
    }
}
