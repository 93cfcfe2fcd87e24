/*
 * View model for the import conversion prompt, with Yes and No commands that set DialogResult on
 * the dialog passed as the command parameter and then close it. It mirrors the overwrite prompt's
 * view model, except that the checkbox state in IsDoNotAskLater is not passed on, since
 * ImportConvertDialog has no such property.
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
    public class ImportConvertDialogVM : ViewModelBase
    {
        #region Member variables
        private string message;
        #endregion //Member variables

        #region Constructor
        public bool IsDoNotAskLater { get; set; }

        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        public ImportConvertDialogVM(String _message)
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
                // Built once on first access; the predicate always allows execution.
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(YesButtonCommand_Execute, (canexecute) => true);
                }
                return _YesButtonCommand;
            }
        }

        public void YesButtonCommand_Execute(Object sender)
        {
            // If the parameter is not an ImportConvertDialog, including null, the command returns
            // without closing anything.
            ImportConvertDialog importConvertdialog = sender as ImportConvertDialog;
            if (importConvertdialog != null)
            {
                // DialogResult must be set before Close, because Closed handlers read it as soon
                // as the event fires.
                importConvertdialog.DialogResult = true;
                importConvertdialog.Close();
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
            ImportConvertDialog importConvertdialog = sender as ImportConvertDialog;
            if (importConvertdialog != null)
            {
                // No reports false the same way. The caller can tell the two buttons apart only by
                // this boolean.
                importConvertdialog.DialogResult = false;
                importConvertdialog.Close();

            }
        }
        #endregion
    }
}
