/*
 * View model for the transfer-delay prompt, with three commands. Yes reports true, while Skip and
 * No both report false. Yes and Skip also store the checkbox state in the plugin host's
 * IsNotAskConvertDelay setting, whereas No only copies it onto the dialog. A constructor flag
 * decides whether the element bound to IsMDGVisibility is shown.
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
    public class TransDelayDialogVM : ViewModelBase
    {
        #region Member variables
        private string message;
        private IPluginHost pluginHost;
        #endregion //Member variables

        #region Constructor
        public bool IsDoNotAskLater { get; set; }
        /// <summary>
        /// Starts collapsed. The constructor then sets it through the property, so a change
        /// notification is raised.
        /// </summary>
        private Visibility _isMDGVisibility = Visibility.Collapsed;
        public Visibility CheckVisibility { get; set; }
        public MessageBoxResult DialogResult { get; set; }

        public TransDelayDialogVM(String _message, IPluginHost pluginHost, bool IsMDG)
        {
            this.message = _message;
            this.pluginHost = pluginHost;
            // true maps to Visible and false to Collapsed; Hidden is never used.
            if (IsMDG)
                IsMDGVisibility = Visibility.Visible;
            else
                IsMDGVisibility = Visibility.Collapsed;
        }

        public Visibility IsMDGVisibility
        {
            get
            {
                return this._isMDGVisibility;
            }
            set
            {
                // The notification is raised on every assignment, even when the value does not
                // change.
                this._isMDGVisibility = value;
                this.OnPropertyChanged("IsMDGVisibility");
            }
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
                // Built on first access and cached; the predicate always returns true.
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(YesButtonCommand_Execute, (canexecute) => true);
                }
                return _YesButtonCommand;
            }
        }

        public void YesButtonCommand_Execute(Object sender)
        {
            // Only a TransDelayAlertDialog parameter has any effect. Otherwise the dialog stays
            // open and no setting is written.
            TransDelayAlertDialog conflictDlg = sender as TransDelayAlertDialog;
            if (conflictDlg != null)
            {
                conflictDlg.DialogResult = true;
                // pluginHost is dereferenced here and in Skip. A null host passed to the
                // constructor therefore throws a NullReferenceException when either button is
                // used.
                this.pluginHost.EnvironVar.IsNotAskConvertDelay = this.IsDoNotAskLater;
                conflictDlg.IsDoNotAskLater = this.IsDoNotAskLater;
                conflictDlg.Close();
            }
        }

        private RelayCommand _SkipCommand;

        public ICommand SkipCommand
        {
            get
            {
                if (_SkipCommand == null)
                {
                    _SkipCommand = new RelayCommand(SkipCommand_Execute, (canexecute) => true);
                }
                return _SkipCommand;
            }
        }

        public void SkipCommand_Execute(Object sender)
        {
            TransDelayAlertDialog conflictDlg = sender as TransDelayAlertDialog;
            if (conflictDlg != null)
            {
                // Skip returns the same false as No. The caller can tell them apart only by
                // whether IsNotAskConvertDelay was updated.
                conflictDlg.DialogResult = false;
                this.pluginHost.EnvironVar.IsNotAskConvertDelay = this.IsDoNotAskLater;
                conflictDlg.IsDoNotAskLater = this.IsDoNotAskLater;
                conflictDlg.Close();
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
            TransDelayAlertDialog conflictDlg = sender as TransDelayAlertDialog;
            if (conflictDlg != null)
            {
                // Unlike Yes and Skip, No leaves the host setting unchanged. A ticked checkbox is
                // passed to the dialog but not stored.
                conflictDlg.DialogResult = false;
                conflictDlg.IsDoNotAskLater = this.IsDoNotAskLater;
                conflictDlg.Close();

            }
        }
        #endregion
    }
}
