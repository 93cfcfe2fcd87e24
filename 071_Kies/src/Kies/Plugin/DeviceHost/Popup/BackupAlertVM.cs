/*
 * Turns a bit mask of left-out kinds into display names and gives the alert two commands that
 * record the user's choice.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup.Converter;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The view model of BackupAlert: the kinds the device cannot take (a BackupRestoreItem mask),
    /// named as the lists show them, and OK (go on without them) or Cancel (stop).
    /// </summary>
    public class BackupAlertVM : ViewModelBase
    {
        private readonly BackupAlert _view;

        public BackupAlertVM(uint discardItem, BackupAlert view, bool isBackup)
        {
            _view = view;
            // Only the warning text depends on isBackup; the names are built the same way for
            // backup and restore.
            AlertMessage = isBackup ? Res.MSG_BackupCannotAllItemWarning : Res.MSG_RestoreCannotAllItemWarning;
            DiscardItemNames = new List<string>();
            BRTypeToolTipConverter converter = new BRTypeToolTipConverter();
            // Every bit of the 32-bit mask is tested in order. For example, a mask of 0x5 sets
            // bits 0 and 2, so kinds 1 and 4 are converted and bit 1 is skipped. Shifting 1u keeps
            // bit 31 as an unsigned 0x80000000.
            for (int bit = 0; bit < 32; bit++)
            {
                uint item = 1u << bit;
                if ((discardItem & item) == 0)
                {
                    continue;
                }
                string name = converter.Convert((BackupRestoreItem)item, typeof(string), null, null) as string;
                // A set bit that the converter has no name for gives null or an empty string and
                // is dropped, so the list can be shorter than the number of set bits.
                if (!string.IsNullOrEmpty(name))
                {
                    DiscardItemNames.Add(name);
                }
            }
        }

        public string AlertMessage { get; private set; }

        /// <summary>The names of the kinds left out, one a kind.</summary>
        public List<string> DiscardItemNames { get; private set; }

        public string OKText { get { return Res.MNU_Confirm; } }
        public string CancelText { get { return Res.MNU_Cancel; } }

        private RelayCommand _okCommand;
        public ICommand OKCommand
        {
            get
            {
                // The command is created on the first read and cached, so every binding gets the
                // same instance.
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(param => Answer(true));
                }
                return _okCommand;
            }
        }

        private RelayCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => Answer(false));
                }
                return _cancelCommand;
            }
        }

        private void Answer(bool goOn)
        {
            // DialogResult is written before Close because Close runs the Closed handlers at once,
            // and they read the answer.
            _view.DialogResult = goOn;
            _view.Close();
        }
    }
}
