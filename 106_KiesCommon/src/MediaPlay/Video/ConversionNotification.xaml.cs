/*
 * Shows the result of a batch video conversion in a popup. The control meets the popup-frame
 * contract by forwarding Close and SetTitle to whichever host has subscribed to its events. The
 * view model supplies the message texts, a success count against the total, and two commands. The
 * confirm command closes the view passed to it as the command parameter. The browse command opens
 * the output folder, falling back to the nearest parent folder that exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Common.Util;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;

namespace Kies.Common.MediaPlay.Video
{
    #region COMMON
    // Common

    public partial class ConversionNotification : UserControl , IPopupFrame
    {
        #region IPopupFrame をサポートする

        public event Close Closed;

        /// <summary>
        /// Raises Closed only if something has subscribed; otherwise the call does nothing, so the
        /// control cannot close itself without a host listening.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        /// <summary>
        /// Forwards the title to the TitleChange subscribers; with none attached, the call does
        /// nothing.
        /// </summary>
        public void SetTitle(String title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
        #endregion

        public ConversionNotification()
        {
            InitializeComponent();
        }
    }
    #endregion
    internal class ConversionNotificationVM : ViewModelBase
    {
        
        #region Private Member
        /// <summary>
        /// These resource defaults are overwritten by the constructor, which sets every field from
        /// its arguments.
        /// </summary>
        private String _EncodingResultNotification1 = Res.MSG_EncodingCanceledInfo;
        private String _EncodingResultNotification2 = Res.MSG_EncodingCanceledInfo1;
        private int _EncodingSuccess = 0;
        private int _EncodingReady = 0;
        private RelayCommand _ConfirmCommand = null;
        private RelayCommand _BrowserOpenCommand = null;
        private String _DirectoryPath = "";

        #endregion

        #region Constructor Method
        public ConversionNotificationVM(String resultString,String notiString, int successNum,int totalNum, String directoryPath)
        {
            this._EncodingResultNotification1 = resultString;
            this._EncodingResultNotification2 = notiString;
            this._EncodingSuccess = successNum;
            this._EncodingReady = totalNum;
            this._DirectoryPath = directoryPath;
        }

        #endregion

        #region Properties
        public String EncodingResultNotification1
        {
            get 
            {
                return this._EncodingResultNotification1;
            }
            set
            {
                this._EncodingResultNotification1 = value;
                this.OnPropertyChanged("EncodingResultNotification1");
            }
        }

        public String EncodingResultNotification2
        {
            get 
            {
                return this._EncodingResultNotification2;
            }
            set
            {
                this._EncodingResultNotification2 = value;
                this.OnPropertyChanged("EncodingResultNotification2");
            }
        }

        /// <summary>
        /// Formats the count as successes over total; for example, 3 successes out of 5 gives
        /// "3/5".
        /// </summary>
        public String EncodingSuccessResult
        {
            get
            {
                return this._EncodingSuccess.ToString() + "/" + this._EncodingReady.ToString();
            }
        }

        /// <summary>
        /// The failed count is total minus successes, so 5 and 3 give "2"; there is no clamping, so
        /// a success count above the total shows a negative number.
        /// </summary>
        public String EncodingFailedResult
        {
            get
            {
                return (this._EncodingReady - this._EncodingSuccess).ToString();
            }
        }

        #endregion

        #region ICommand Handler
        public ICommand ConfirmCommand
        {
            get
            {
                if (this._ConfirmCommand == null)
                {
                    // Created on first access and reused after that; can-execute always returns
                    // true, so the bound button is never disabled.
                    this._ConfirmCommand = new RelayCommand(this.ConfirmCommand_Execute, (canexecute) => { return true; });
                }
                return this._ConfirmCommand;
            }
        }

        private void ConfirmCommand_Execute(object sender)
        {
            // The command parameter must be the ConversionNotification itself; any other value,
            // including null, makes the command do nothing.
            ConversionNotification notiView = sender as ConversionNotification;
            if (notiView != null)
            {
                notiView.Close();
            }
        }

        #endregion

        #region ICommand Handler
        public ICommand BrowserOpenCommand
        {
            get
            {
                if (this._BrowserOpenCommand == null)
                {
                    this._BrowserOpenCommand = new RelayCommand(this.BrowserOpenCommand_Execute, (canexecute) => { return true; });
                }
                return this._BrowserOpenCommand;
            }
        }

        private void BrowserOpenCommand_Execute(object sender)
        {
            // With a null or empty path, nothing is opened and nothing is logged.
            if (!String.IsNullOrEmpty(this._DirectoryPath))
            {
                try
                {
                    // Walks up to the nearest existing ancestor: a missing C:\a\b\c with C:\a\b
                    // present becomes C:\a\b after one step, and the loop also stops once the
                    // parent is a drive root. The walk overwrites _DirectoryPath, so later clicks
                    // start from the folder found here.
                    while (Directory.Exists(this._DirectoryPath) == false)
                    {
                        DirectoryInfo parentDirInfo = Directory.GetParent(this._DirectoryPath);
                        this._DirectoryPath = parentDirInfo.FullName;
                        if (parentDirInfo.Root.FullName == parentDirInfo.FullName) break;
                    }
                    

                    // Hands the folder path to the shell, which opens it in a file browser; any
                    // exception from the walk or the launch is caught and only logged.
                    Process.Start(this._DirectoryPath);
                }
                catch
                {
                    OBRARENLogger.Log("[ConversionNotificationVM] Directory Open Error");
                }
            }
        }

        #endregion

    }

}
