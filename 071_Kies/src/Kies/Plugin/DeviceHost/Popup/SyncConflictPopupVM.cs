/*
 * Holds the state of a sync conflict popup: a title built from the device, target and datastore
 * names, bindable lists of supported fields and conflicts, an apply-to-all flag and the chosen
 * ConflictResolutionAction. The phone and target radio buttons register themselves through
 * RadioButtonLoadedCommand and are kept exclusive through RadioButtonCheckedCommand. The last
 * choice lives in a static field, so a later popup starts from it. Apply maps a checked target
 * button to DestinationWins and anything else to SourceWins, while skip sets SkipChange. Both copy
 * the all-checked box into IsApplyToAll, set the popup's DialogResult to true and close it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Kies.MVVM;
using System.Diagnostics;
using Microsoft.Synchronization;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Kies.Locale;

namespace Kies.Plugin.DeviceHost.Popup
{
    internal class SyncConflictPopupVM : ViewModelBase
    {
        /// <summary>
        /// Each bindable property raises OnPropertyChanged with its own name as a string, so
        /// renaming a property also means changing that string.
        /// </summary>
        public string bindtxt_Title { get { return _bindtxt_Title; } set { _bindtxt_Title = value; OnPropertyChanged("bindtxt_Title"); } }

        public string bindBtn_DeviceName { get { return _bindBtn_DeviceName; } set { _bindBtn_DeviceName = value; OnPropertyChanged("bindBtn_DeviceName"); } }
        public string bindBtn_TargetName { get { return _bindBtn_TargetName; } set { _bindBtn_TargetName = value; OnPropertyChanged("bindBtn_TargetName"); } }

        /// <summary>
        /// Accepts only the three field-item collection types. Any other object, including null,
        /// leaves bindList_FieldInfo unchanged and raises no change notification.
        /// </summary>
        public void SetFieldInfo(object source)
        {
            if (source is SupportFieldDataItems)
            {
                bindList_FieldInfo = source as SupportFieldDataItems;
            }
            else if (source is ScheduleSupportFieldDataItems)
            {
                bindList_FieldInfo = source as ScheduleSupportFieldDataItems;
            }
            else if (source is MemoSupportFieldDataItems)
            {
                bindList_FieldInfo = source as MemoSupportFieldDataItems;
            }
        }
        public IEnumerable bindList_FieldInfo { get { return _bindList_FieldInfo; } set { _bindList_FieldInfo = value; OnPropertyChanged("bindList_FieldInfo"); } }

        /// <summary>
        /// A value that is not IEnumerable turns into null here and is still assigned, which clears
        /// the bound list.
        /// </summary>
        public void SetConflictList(object source)
        {
            bindList_Conflict = source as IEnumerable;
        }
        public IEnumerable bindList_Conflict { get { return _bindList_Conflict; } set { _bindList_Conflict = value; OnPropertyChanged("bindList_Conflict"); } }
        public bool bindchk_IsAllChecked { get { return _bindchk_IsAllChecked; } set { _bindchk_IsAllChecked = value; OnPropertyChanged("bindchk_IsAllChecked"); } }

        /// <summary>
        /// These are plain fields without change notification; they hold the popup's result for the
        /// caller to read after it closes. SkipChange stays in place unless apply or skip runs.
        /// </summary>
        public ConflictResolutionAction ConflictAction = ConflictResolutionAction.SkipChange;
        public bool IsApplyToAll = false;


        private bool _bindchk_IsAllChecked = false;
        /// <summary>
        /// Static, so the phone/target choice is shared by every instance and carries over to the
        /// next conflict popup.
        /// </summary>
        private static bool _targetIsChecked = false;


        private string _targetName = string.Empty;
        private string _deviceName = string.Empty;
        private string _dsName = string.Empty;

        private string _bindtxt_Title = "";

        private string _bindBtn_DeviceName = "";
        private string _bindBtn_TargetName = "";

        private IEnumerable _bindList_FieldInfo = "";
        private IEnumerable _bindList_Conflict = "";


        /// <summary>
        /// Stores the names for later use and builds the title by passing device, target and
        /// datastore to the format string in that order.
        /// </summary>
        public SyncConflictPopupVM(string target, string deviceName, string datastore)
        {
            Trace.WriteLine("Popup SyncConflictPopupVM..");

            this.bindBtn_TargetName = this._targetName = target;
            this.bindBtn_DeviceName = this._deviceName = deviceName;
            this._dsName = datastore;

            this.bindtxt_Title = string.Format(Res.MSG_PIMSSyncConflict, this._deviceName, this._targetName, this._dsName);
        }

        /// <summary>
        /// The RelayCommand is created on first access and reused afterwards; its can-execute check
        /// always returns true.
        /// </summary>
        public ICommand RadioButtonCheckedCommand
        {
            get
            {
                if (null == this._radioButtonCheckedCommand)
                {
                    this._radioButtonCheckedCommand = new RelayCommand(RadioButtonCheckedCommand_Execute,
                        (object canExecute) =>
                        {
                            return true;
                        });
                }
                return this._radioButtonCheckedCommand;
            }
        }
        Kies.MVVM.RelayCommand _radioButtonCheckedCommand = null;
        /// <summary>
        /// References to the phone and target buttons, captured when they load. They stay null
        /// until RadioButtonLoadedCommand sees a button with the matching Tag.
        /// </summary>
        RadioButton _radioButtonPhone = null;
        RadioButton _radioButtonTarget = null;
        /// <summary>
        /// Clears the other button by hand and records the choice in _targetIsChecked. The Tag text
        /// must equal "phone" or "target" exactly; any other Tag is ignored.
        /// </summary>
        public void RadioButtonCheckedCommand_Execute(object sender)
        {
            if (sender is RadioButton)
            {
                RadioButton radioButton = (RadioButton)sender;
                if (radioButton.Tag != null)
                {
                    if (radioButton.Tag.ToString().Equals("phone"))
                    {
                        _targetIsChecked = false;

                        if (_radioButtonTarget != null)
                        {
                            _radioButtonTarget.IsChecked = false;
                        }
                    }
                    else if (radioButton.Tag.ToString().Equals("target"))
                    {
                        _targetIsChecked = true;

                        if (_radioButtonPhone != null)
                        {
                            _radioButtonPhone.IsChecked = false;
                        }
                    }
                }
            }
        }


        public ICommand RadioButtonLoadedCommand
        {
            get
            {
                if (null == this._radioButtonLoadedCommand)
                {
                    this._radioButtonLoadedCommand = new RelayCommand(RadioButtonLoadedCommand_Execute,
                        (object canExecute) =>
                        {
                            return true;
                        });
                }
                return this._radioButtonLoadedCommand;
            }
        }
        Kies.MVVM.RelayCommand _radioButtonLoadedCommand = null;
        /// <summary>
        /// Keeps only the first button seen for each Tag. The choice is restored only when the
        /// target button loads, so the phone button must already be registered for its state to be
        /// set.
        /// </summary>
        public void RadioButtonLoadedCommand_Execute(object sender)
        {
            if (sender is RadioButton)
            {
                RadioButton radioButton = (RadioButton)sender;

                if (radioButton.Tag != null)
                {
                    if (radioButton.Tag.ToString().Equals("phone"))
                    {
                        if (_radioButtonPhone == null)
                        {
                            _radioButtonPhone = radioButton;
                        }
                    }
                    else if (radioButton.Tag.ToString().Equals("target"))
                    {
                        if (_radioButtonTarget == null)
                        {
                            _radioButtonTarget = radioButton;

                            // If the previous popup chose target, the target button is checked and
                            // phone cleared. Otherwise phone is checked, and the target button
                            // keeps the state it was loaded with.
                            if (_targetIsChecked)
                            {
                                if (_radioButtonPhone != null) { _radioButtonPhone.IsChecked = false; }

                                _radioButtonTarget.IsChecked = true;
                            }
                            else
                            {
                                if (_radioButtonPhone != null) { _radioButtonPhone.IsChecked = true; }
                            }
                        }
                    }
                }
            }
        }


        public ICommand commandFieldInfo
        {
            get
            {
                if (null == this._commandFieldInfo)
                {
                    this._commandFieldInfo = new RelayCommand(commandFieldInfo_Execute,
                        (object canExecute) =>
                        {
                            return true;
                        });
                }
                return this._commandFieldInfo;
            }
        }
        Kies.MVVM.RelayCommand _commandFieldInfo = null;
        public void commandFieldInfo_Execute(object sender)
        {
        }

        public ICommand commandApply
        {
            get
            {
                if (null == this._commandApply)
                {
                    this._commandApply = new RelayCommand(commandApply_Execute,
                        (object canexecute) =>
                        {
                            return true;
                        });
                }

                return this._commandApply;
            }
        }
        Kies.MVVM.RelayCommand _commandApply = null;
        /// <summary>
        /// The command parameter must be the SyncConflictPopup itself; any other sender returns
        /// without recording a result.
        /// </summary>
        public void commandApply_Execute(object sender)
        {
            SyncConflictPopup s = sender as SyncConflictPopup;

            if (null == s)
            {
                return;
            }

            this.IsApplyToAll = this.bindchk_IsAllChecked;
            
            // If the target button never loaded, or its IsChecked is null or false, the outcome is
            // SourceWins.
            if (_radioButtonTarget != null && _radioButtonTarget.IsChecked == true)
            {
                this.ConflictAction = ConflictResolutionAction.DestinationWins;
            }
            else
            {
                this.ConflictAction = ConflictResolutionAction.SourceWins;
            }

            // DialogResult is set before Close so that whatever handles Closed reads true along
            // with the updated ConflictAction.
            s.DialogResult = true;
            s.Close();
        }

        public ICommand commandSkip
        {
            get
            {
                if (null == this._commandSkip)
                {
                    this._commandSkip = new RelayCommand(commandSkip_Execute,
                        (object canexecute) =>
                        {
                            return true;
                        });
                }

                return this._commandSkip;
            }
        }
        Kies.MVVM.RelayCommand _commandSkip = null;
        /// <summary>
        /// Records SkipChange along with the apply-to-all choice. Like apply, it still reports
        /// DialogResult true, so the caller tells skip from apply through ConflictAction.
        /// </summary>
        public void commandSkip_Execute(object sender)
        {
            SyncConflictPopup s = sender as SyncConflictPopup;

            if (null == s)
            {
                return;
            }

            this.IsApplyToAll = this.bindchk_IsAllChecked;
            this.ConflictAction = ConflictResolutionAction.SkipChange;

            s.DialogResult = true;
            s.Close();
        }
    }
}
