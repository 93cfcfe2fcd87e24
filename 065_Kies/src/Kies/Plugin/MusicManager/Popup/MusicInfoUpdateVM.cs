/*
 * View model for a popup offering an automatic or a manual choice. IsAutoChecked starts as true,
 * and the two commands set it to true or false. Confirm and cancel set DialogResult on the
 * MusicInfoUpdate popup passed as the command parameter, then close it.
 */
using System.Windows;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.Popup;
using Kies.UI.Dialogs;



namespace Kies.Plugin.MusicManager.Popup
{
    public class MusicInfoUpdateVM : ViewModelBase
    {
        public MusicInfoUpdateVM()
        {
            IsAutoChecked = true;
        }

        /// <summary>
        /// Plain auto-property, so setting it raises no PropertyChanged.
        /// </summary>
        public bool IsAutoChecked
        {
            get;
            set;
        }
        #region IsAutoCheckedCommand
        private RelayCommand _IsAutoCheckedCommand;
        public ICommand IsAutoCheckedCommand
        {
            get
            {
                if (_IsAutoCheckedCommand == null)
                {
                    // The lambda discards the command parameter; can-execute is always true.
                    _IsAutoCheckedCommand = new RelayCommand((execute) => { IsAutoCheckedCommand_Execute(); }, (canexecute) => { return true; });
                }

                return _IsAutoCheckedCommand;
            }
        }
        public void IsAutoCheckedCommand_Execute()
        {
            IsAutoChecked = true;
        }
        #endregion 

        #region IsManualCheckedCommand
        /// <summary>
        /// Created once on first access, like every command here.
        /// </summary>
        private RelayCommand _IsManualCheckedCommand;
        public ICommand IsManualCheckedCommand
        {
            get
            {
                if (_IsManualCheckedCommand == null)
                {
                    _IsManualCheckedCommand = new RelayCommand((execute) => { IsManualCheckedCommand_Execute(); }, (canexecute) => { return true; });
                }
                return _IsManualCheckedCommand;
            }
        }


        public void IsManualCheckedCommand_Execute()
        {
            IsAutoChecked = false;
        }

        #endregion IsManualCheckedCommand

        #region ConfirmCommand
        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand(ConfirmCommand_Execute, (object canexecute) => { return true; });
                }

                return _ConfirmCommand;
            }
        }

        /// <summary>
        /// Acts only when the parameter is a MusicInfoUpdate. DialogResult is set before Close,
        /// which raises that control's Closed event, so handlers read true.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            MusicInfoUpdate frame = sender as MusicInfoUpdate;

            if (frame != null)
            {
                frame.DialogResult = true;
                frame.Close();
            }
        }
        #endregion ConfirmCommand

        #region CancelCommand
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(CancelCommand_Execute, (object canexecute) => { return true; });
                }
                return _CancelCommand;
            }
        }

        /// <summary>
        /// Same as ConfirmCommand_Execute with DialogResult false.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            MusicInfoUpdate frame = sender as MusicInfoUpdate;

            if (frame != null)
            {
                frame.DialogResult = false;
                frame.Close();
            }
        }

        #endregion CancelCommand

    }
}
