/*
 * View model behind NeedConvertDialog. It builds the prompt text from localized resources and
 * exposes Yes and Cancel commands that receive the dialog as their command parameter. Each command
 * writes the user's choices onto the dialog and then calls its Close. The Yes command can also
 * save the choice into the plugin host's environment variables.
 */
using Kies.MVVM;
using System.Windows;
using System.Windows.Input;
using Kies.Locale.Resources;
using Kies.Interface.Framework;

namespace Kies.Common.DeviceService
{
    internal class NeedConvertDialogVM : ViewModelBase
    {
        private string checkContent = Res.MNU_CheckboxText;

        public bool IsDoNotAskLater { get; set; }
        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        private string message;
        public string Message
        {
            get { return message; }
        }
        public string CheckContent
        {
            get { return checkContent; }
        }


        private IPluginHost pluginHost;
        public NeedConvertDialogVM(IPluginHost pluginHost)
        {
            // Message is the first resource trimmed, then a newline, the second resource, a space
            // and the third resource.
            message = Res.MSG_DelayAlert1.Trim() + "\n" + Res.MSG_DelayAlert2 + " " + Res.FUS_MSG_InitialDevice_AskProgress2;
            this.pluginHost = pluginHost;
        }

        #region YesButtonCommand
        RelayCommand _YesButtonCommand;
        public ICommand YesButtonCommand
        {
            get
            {
                if (_YesButtonCommand == null)
                    _YesButtonCommand = new RelayCommand(YesButtonCommand_Execute, (object canexecute) => { return true; });

                return _YesButtonCommand;
            }
        }
        public void YesButtonCommand_Execute(object sender)
        {
            // If the parameter is not a NeedConvertDialog, the command does nothing: no result is
            // set and nothing closes.
            NeedConvertDialog dialog = sender as NeedConvertDialog;

            if (dialog != null)
            {
                // IsChecked is a nullable bool, so an unchecked or indeterminate radio button
                // gives RdbResult false.
                if (dialog.ui_rdbSelectAll.IsChecked == true)
                {
                    dialog.RdbResult = true;
                }
                else
                {
                    dialog.RdbResult = false;
                }
                dialog.DialogResult = true;
                // Only when the check box is ticked are the preference and radio choice stored in
                // the host environment; otherwise any stored values stay unchanged.
                if (IsDoNotAskLater)
                {
                    pluginHost.EnvironVar.IsNotAskVideoConvert = IsDoNotAskLater;
                    pluginHost.EnvironVar.IsTransferVideoAfterConvert = dialog.RdbResult;
                }
                // Copied before Close so Closed handlers see the final values.
                dialog.IsDoNotAskLater = IsDoNotAskLater;
                dialog.Close();
            }
        }
        #endregion

        #region CancelCommand
        RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand(CancelCommand_Execute, (object canexecute) => { return true; });

                return _CancelCommand;
            }
        }
        public void CancelCommand_Execute(object sender)
        {
            NeedConvertDialog dialog = sender as NeedConvertDialog;

            if (dialog != null)
            {
                // Cancel leaves RdbResult and the host environment untouched.
                dialog.DialogResult = false;
                dialog.IsDoNotAskLater = IsDoNotAskLater;
                dialog.Close();
            }
        }
        #endregion
    }
}
