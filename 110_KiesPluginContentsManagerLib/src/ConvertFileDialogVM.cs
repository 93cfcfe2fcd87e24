/*
 * View model of the convert-file popup: it holds the message, hides the No button unless the
 * dialog asks yes or no, and closes the popup with the chosen answer. Each command is built on
 * first use and expects the popup itself as its parameter.
 */
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// The message of a ConvertFileDialog and its Yes and No answers; with isYesNo false only Yes
    /// shows.
    /// </summary>
    public class ConvertFileDialogVM : ViewModelBase
    {
        /// <summary>
        /// Created lazily by the property getter and reused afterwards.
        /// </summary>
        private RelayCommand _YesButtonCommand = null;
        private RelayCommand _NoButtonCommand = null;

        public ConvertFileDialogVM(string message, bool isYesNo)
        {
            Message = message;
            NoButtonVisibility = isYesNo ? Visibility.Visible : Visibility.Collapsed;
        }

        public string Message { get; private set; }

        public Visibility NoButtonVisibility { get; private set; }

        public ICommand YesButtonCommand
        {
            get
            {
                if (_YesButtonCommand == null)
                {
                    _YesButtonCommand = new RelayCommand(sender => CloseDialog(sender, true));
                }
                return _YesButtonCommand;
            }
        }

        public ICommand NoButtonCommand
        {
            get
            {
                if (_NoButtonCommand == null)
                {
                    _NoButtonCommand = new RelayCommand(sender => CloseDialog(sender, false));
                }
                return _NoButtonCommand;
            }
        }

        private void CloseDialog(object sender, bool result)
        {
            // A parameter that is not a ConvertFileDialog does nothing, and the popup stays open.
            ConvertFileDialog popupFrame = sender as ConvertFileDialog;
            if (popupFrame != null)
            {
                // The result is set before Close so that handlers of Closed can already read it.
                popupFrame.DialogResult = result;
                popupFrame.Close();
            }
        }
    }
}
