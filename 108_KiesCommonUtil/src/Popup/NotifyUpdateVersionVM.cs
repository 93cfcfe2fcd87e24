/*
 * View model for an update-available popup. It formats the notice with the new version, restores
 * the checkbox from the NotifyUpdate registry value, and can carry release details whose toggle
 * switches the popup height between 100 and 280. The Update and Cancel commands close the hosting
 * frame with true or false. The DontAskAgain command writes the checkbox state back to the
 * registry. Stored 0 means checked and 1 means unchecked in both directions, so reads and writes
 * must keep that inverted mapping.
 */
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;

namespace Kies.Common.Util.Popup
{
    public class NotifyUpdateVersionVM : ViewModelBase
    {
        public NotifyUpdateVersionVM(string updateVersion)
        {
            this.UpdateMessage = string.Format(Res.MSG_NewVersionNotice, updateVersion);

            // NotifyUpdate is read with 1 passed in. Only a stored 0 turns the checkbox on; any
            // other result leaves it off.
            var isAlwaysUpdate = RegistryManager.GetValue(string.Empty, "NotifyUpdate", 1) == 0 ? true : false;
            this.IsChecked = isAlwaysUpdate;
        }

        /// <summary>
        /// Chains to the single-argument constructor first, so the message and checkbox are set
        /// before the details are looked at.
        /// </summary>
        public NotifyUpdateVersionVM(string updateVersion, string updateDetails)
            : this(updateVersion)
        {
            this.UpdateDetails = updateDetails;

            // Null or empty details hide the view-detail button and return early.
            // IsShowDetailChecked then stays false and PopupHeight stays at its initial 100.
            if (string.IsNullOrEmpty(this.UpdateDetails))
            {
                this.ViewDetailButtonVisibility = Visibility.Collapsed;
                return;
            }

            // Non-empty details start expanded, and going through the setter raises PopupHeight to
            // 280.
            this.IsShowDetailChecked = true;
           
        }

        /// <summary>
        /// Initial, collapsed height; the shown code changes it only through IsShowDetailChecked,
        /// picking 100 or 280.
        /// </summary>
        private double _PopupHeight = 100;
        public double PopupHeight
        {
            get
            {
                return _PopupHeight;
            }
            set
            {
                _PopupHeight = value;
                OnPropertyChanged("PopupHeight");
            }
        }

        private bool _isShowDetailChecked;
        public bool IsShowDetailChecked
        {
            get 
            { 
                return this._isShowDetailChecked; 
            }
            set
            {
                // This setter has no equality check, so every assignment recomputes PopupHeight
                // and raises both notifications even when the value is unchanged.
                this._isShowDetailChecked = value;

                if (!this._isShowDetailChecked)
                    this.PopupHeight = 100;
                else
                    this.PopupHeight = 280;

                OnPropertyChanged("IsShowDetailChecked");
            }
        }

        private string _UpdateMessage = "";
        public string UpdateMessage
        {
            get
            {
                return this._UpdateMessage;
            }
            set
            {
                if (_UpdateMessage != value)
                {
                    _UpdateMessage = value;
                    OnPropertyChanged("UpdateMessage");
                }
            }
        }

        private string _UpdateDetails = "";
        public string UpdateDetails
        {
            get
            {
                return this._UpdateDetails;

            }
            set
            {
                if (_UpdateDetails != value)
                {
                    _UpdateDetails = value;
                    OnPropertyChanged("UpdateDetails");
                }
            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }
            set
            {
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// Starts as Visible, the default Visibility value, until the constructor collapses it for
        /// empty details.
        /// </summary>
        private Visibility _ViewDetailButtonVisibility;
        public Visibility ViewDetailButtonVisibility
        {
            get
            {
                return this._ViewDetailButtonVisibility;
            }
            set
            {
                if (this._ViewDetailButtonVisibility != value)
                {
                    this._ViewDetailButtonVisibility = value;
                    OnPropertyChanged("ViewDetailButtonVisibility");
                }
            }
        }

        /// <summary>
        /// Also starts as Visible, the default Visibility value; the shown code never assigns it.
        /// </summary>
        private Visibility _DontAskAgainCheckBoxVisibility;
        public Visibility DontAskAgainCheckBoxVisibility
        {
            get
            {
                return this._DontAskAgainCheckBoxVisibility;
            }
            set
            {
                if (this._DontAskAgainCheckBoxVisibility != value)
                {
                    this._DontAskAgainCheckBoxVisibility = value;
                    OnPropertyChanged("DontAskAgainCheckBoxVisibility");
                }
            }
        }

        private int _selectedUpdateCycleCbxIndex;

        public int SelectedUpdateCycleCbxIndex
        {
            get
            {
                return _selectedUpdateCycleCbxIndex;
            }
            set
            {
                if (_selectedUpdateCycleCbxIndex != value)
                {
                    _selectedUpdateCycleCbxIndex = value;
                    OnPropertyChanged("SelectedUpdateCycleCbxIndex");
                }
            }
        }

        #region UpdateCommand

        private RelayCommand _UpdateCommand;
        public ICommand UpdateCommand
        {
            get
            {
                if (_UpdateCommand == null)
                {
                    _UpdateCommand = new RelayCommand(UpdateCommand_execute, (canexecute) => { return true; });
                }
                return _UpdateCommand;
            }
        }

        public void UpdateCommand_execute(object sender)
        {
            // Update and Cancel differ only in the DialogResult they report. A sender that is not
            // an IPopupFrame leaves the popup open.
            IPopupFrame frame = sender as IPopupFrame;
            if (frame != null)
            {
                frame.DialogResult = true;
                frame.Close();
            }
        }

        #endregion

        #region CancelCommand

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(CancelCommand_execute, (canexecute) => { return true; });
                }
                return _CancelCommand;
            }
        }

        public void CancelCommand_execute(object sender)
        {
            IPopupFrame frame = sender as IPopupFrame;
            if (frame != null)
            {
                // False tells whoever shows the frame that the update was declined.
                frame.DialogResult = false;
                frame.Close();
            }
        }

        #endregion

        #region DontAskAgain
        private RelayCommand _DontAskAgain;
        public ICommand DontAskAgain
        {
            get
            {
                if (_DontAskAgain == null)
                {
                    _DontAskAgain = new RelayCommand(DontAskAgain_execute, (canexecute) => { return true; });
                }
                return _DontAskAgain;
            }
        }

        public void DontAskAgain_execute(object sender)
        {
            // Checked stores 0 and unchecked stores 1 as a DWORD, matching the inverted read in
            // the constructor. The state is saved only when this command runs, not whenever
            // IsChecked changes.
            RegistryManager.SetValue<int>(string.Empty, "NotifyUpdate", this.IsChecked ? 0 : 1, RegistryValueKind.DWord);
        }
        #endregion
    }
}
