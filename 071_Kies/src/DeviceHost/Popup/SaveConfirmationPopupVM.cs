/*
 * Backs a three-choice save prompt. Each of the save, don't-save and cancel commands records its
 * answer in Result as Yes, No or Cancel. It then closes the window passed as the command
 * parameter, and the caller reads Result once the window has closed.
 */
namespace DeviceHost.Popup
{
    using System.Windows;
    using System.Windows.Input;

    using Kies.MVVM;

    public class SaveConfirmationPopupVM
    {
        /// <summary>
        /// Bound to the cancel button's visibility. The parameterless constructor makes it Visible
        /// and the other constructor takes it from the caller. The class raises no change
        /// notification, so later assignments are not announced to bindings.
        /// </summary>
        public Visibility CalcelButtonVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the chosen answer. It keeps MessageBoxResult's default value (None) until one of
        /// the three commands runs.
        /// </summary>
        public MessageBoxResult Result;

        private RelayCommand _saveClickCommand;
        private RelayCommand _notSaveClickCommand;
        private RelayCommand _cancelClickCommand;

        public SaveConfirmationPopupVM()
        {
            this.CalcelButtonVisibility = Visibility.Visible;
        }

        public SaveConfirmationPopupVM(Visibility calcelButtonVisibility)
        {
            this.CalcelButtonVisibility = calcelButtonVisibility;
        }

        public ICommand SaveClickCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance.
                if (this._saveClickCommand == null)
                    this._saveClickCommand = new RelayCommand(param => OnSaveClick(param));

                return this._saveClickCommand;
            }
        }

        public ICommand NotSaveClickCommand
        {
            get
            {
                if (this._notSaveClickCommand == null)
                    this._notSaveClickCommand = new RelayCommand(param => OnNotSaveClick(param));

                return this._notSaveClickCommand;
            }
        }

        public ICommand CancelClickCommand
        {
            get
            {
                if (this._cancelClickCommand == null)
                    this._cancelClickCommand = new RelayCommand(param => OnCancelClick(param));

                return this._cancelClickCommand;
            }
        }

        /// <summary>
        /// Result is written before the cast, so the answer is kept even when the parameter is null
        /// or another type. Only a SaveConfirmationPopup parameter gets closed.
        /// </summary>
        private void OnSaveClick(object param)
        {
            this.Result = MessageBoxResult.Yes;

            SaveConfirmationPopup saveChkPopup = param as SaveConfirmationPopup;

            if (saveChkPopup == null)
                return;

            saveChkPopup.Close();
        }

        private void OnNotSaveClick(object param)
        {
            this.Result = MessageBoxResult.No;

            SaveConfirmationPopup saveChkPopup = param as SaveConfirmationPopup;

            if (saveChkPopup == null)
                return;

            saveChkPopup.Close();
        }

        private void OnCancelClick(object param)
        {
            this.Result = MessageBoxResult.Cancel;

            SaveConfirmationPopup saveChkPopup = param as SaveConfirmationPopup;

            if (saveChkPopup == null)
                return;

            saveChkPopup.Close();
        }
    }
}
