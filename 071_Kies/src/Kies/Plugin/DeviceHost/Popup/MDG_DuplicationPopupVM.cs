/*
 * View model for the duplicate-item popup: it builds the localized question and option labels from
 * a data name and a content name, and drives the view's buttons and closing through a held
 * reference. Confirm and Cancel set the view's DialogResult, Confirm also copies the apply-to-all
 * flag, and both then call the view's Close, which computes DataResult and raises Closed. Dispose
 * drops the view reference, after which both commands do nothing.
 */
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI;
using System;
using System.Windows.Input;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class MDG_DuplicationPopupVM : ViewModelBase
    {

        public MDG_DuplicationPopupVM(MDG_DuplicationPopup View, string data, string content)
        {
            this._View = View;
            this.ContentName = content;
            this.DataName = data;

            // content must not be null because Equals is called on it. For "SMS" the overwrite
            // choice is hidden and add-new is preselected, so unless the user picks skip, the
            // view's Close maps to NewAddition.
            if (content.Equals("SMS"))
            {
                this._View.ui_btn_OverWriteExisting.Visibility = System.Windows.Visibility.Collapsed;
                this._View.ui_btn_NewAddition.IsChecked = true;
            }
        }

        private bool _IsDuplicateOptionChecked = false;
        public bool IsDuplicateOptionChecked
        {
            get
            {
                return this._IsDuplicateOptionChecked;
            }
            set
            {
                // Setting an equal value raises no notification; the same guard is used by the
                // other setters.
                if (value != this._IsDuplicateOptionChecked)
                {
                    this._IsDuplicateOptionChecked = value;
                    this.OnPropertyChanged("IsDuplicateOptionChecked");
                }
            }
        }

        private bool _IsApplyToAllChecked = false;
        public bool IsApplyToAllChecked
        {
            get
            {
                return this._IsApplyToAllChecked;
            }
            set
            {
                if (value != this._IsApplyToAllChecked)
                {
                    this._IsApplyToAllChecked = value;
                    this.OnPropertyChanged("IsApplyToAllChecked");
                }
            }
        }
        
        private string _DataName = string.Empty;
        public string DataName
        {
            get { return _DataName; }
            set
            {
                if (value != this._DataName)
                {   
                    _DataName = value;

                    this.OnPropertyChanged("DataName");
                    // DuplicateContent is formatted from DataName, so it is announced as changed
                    // as well.
                    this.OnPropertyChanged("DuplicateContent");
                }
            }
        }

        private string _ContentName = string.Empty;
        public string ContentName
        {
            get { return _ContentName; }
            set
            {
                if (value != this._ContentName)
                {
                    _ContentName = value;

                    this.OnPropertyChanged("ContentName");
                    // All three labels embed ContentName, so each is announced as changed.
                    this.OnPropertyChanged("OverWriteExisting");
                    this.OnPropertyChanged("NewAddition");
                    this.OnPropertyChanged("DuplicateContent");
                }
            }
        }

        public string DuplicateContent
        {
            get
            {
                // The resource string receives DataName as its first argument and ContentName as
                // its second.
                return String.Format(Kies.Locale.Resources.Res.MSG_PIMS_AlaramDuplicate, this.DataName, this.ContentName);
            }
        }

        public string OverWriteExisting
        {
            get
            {
                return String.Format(Kies.Locale.Resources.Res.MSG_PIMS_Overwrite, ContentName);

            }
        }

        public string NewAddition
        {
            get
            {
                return String.Format(Kies.Locale.Resources.Res.MSG_PIMS_Add, ContentName);
            }
        }

        #region button command

        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                // Created once on first read and reused afterwards; it can always execute.
                if (this._ConfirmCommand == null)
                    this._ConfirmCommand = new RelayCommand(execute => ConfirmCommand_Excute(),
                        canexecute => true);

                return this._ConfirmCommand;
            }
        }

        public void ConfirmCommand_Excute()
        {
            if (this._View != null)
            {
                this._View.DialogResult = true;
                // Copied before Close because Close raises Closed, and the handlers of that event
                // read the view's fields.
                this._View.IsApplyToAllChecked = this.IsApplyToAllChecked;
                this._View.Close();
            }
        }

        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand == null)
                    this._CancelCommand = new RelayCommand(execute => CancelCommand_Excute(),
                        canexecute => true);

                return this._CancelCommand;
            }
        }

        public void CancelCommand_Excute()
        {
            if (this._View != null)
            {
                this._View.DialogResult = false;
                this._View.Close();
            }
        }
        #endregion
        private MDG_DuplicationPopup _View = null;

        protected override void Dispose(bool isDisposing)
        {
            // Releasing the view turns later Confirm or Cancel calls into no-ops through their
            // null checks.
            _View = null;

            base.Dispose(isDisposing);
        }
    }

}
