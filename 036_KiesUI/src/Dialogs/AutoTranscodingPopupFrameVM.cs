/*
 * Builds the message for a file the device cannot play as is, and offers two commands. Both
 * commands expect the popup itself as their parameter. They record Yes (transfer with transcoding)
 * or No (transfer without it) in PopupResult and then close the popup.
 */
using Kies.MVVM;
using System.Windows.Input;
using Kies.Locale.Resources;
using System.Windows;

namespace Kies.UI.Dialogs
{
    public class AutoTranscodingPopupFrameVM : ViewModelBase
    {
        private string _TransCodingInfoMessage = string.Empty;

        public AutoTranscodingPopupFrameVM(string filePath, string deviceName, int nCount)
        {

            // A count of 1 names just the file; a larger count also passes how many other files
            // there are, so 4 files give "3". A count of zero or less leaves the message empty.
            if (nCount == 1)
            {
                TransCodingInfoMessage = string.Format(Res.MSG_NotSupportedFilePormat2, filePath, deviceName);
            }
            else if (nCount > 1)
            {
                TransCodingInfoMessage = string.Format(Res.MSG_NotSupportedFilePormat1, filePath, (nCount-1).ToString(), deviceName);
            }
            else
            {
                TransCodingInfoMessage = string.Empty;
            }

        }

        /// <summary>
        /// The setter raises no change notice, so bindings see only the value set by the
        /// constructor.
        /// </summary>
        public string TransCodingInfoMessage
        {
            get { return _TransCodingInfoMessage; }
            set
            {
                _TransCodingInfoMessage = value;
            }
        }

        RelayCommand _TransferWithTranscoding;
        public ICommand TransferWithTranscoding
        {
            get
            {
                if (_TransferWithTranscoding == null)
                {
                    // Created once on first read and always executable.
                    _TransferWithTranscoding = new RelayCommand(TransferWithTranscodingCommand_Execute, canexecute => true);
                }
                return _TransferWithTranscoding;
            }
        }

        private void TransferWithTranscodingCommand_Execute(object sender)
        {
            // Any parameter other than an AutoTranscodingPopupFrame, including null, leaves the
            // result unset and the popup open.
            AutoTranscodingPopupFrame popup = sender as AutoTranscodingPopupFrame;
            if (popup != null)
            {
                popup.PopupResult = MessageBoxResult.Yes;
                popup.Close();
            }
        }

        RelayCommand _TransferWithNoTranscoding;
        public ICommand TransferWithNoTranscoding
        {
            get
            {
                if (_TransferWithNoTranscoding == null)
                {
                    _TransferWithNoTranscoding = new RelayCommand(TransferWithNoTranscodingCommand_Execute, canexecute => true);
                }
                return _TransferWithNoTranscoding;
            }
        }

        private void TransferWithNoTranscodingCommand_Execute(object sender)
        {
            AutoTranscodingPopupFrame popup = sender as AutoTranscodingPopupFrame;
            if (popup != null)
            {
                // The result is set before Close so that the host's Closed handler can already
                // read the answer.
                popup.PopupResult = MessageBoxResult.No;
                popup.Close();
            }
        }
    }
}
