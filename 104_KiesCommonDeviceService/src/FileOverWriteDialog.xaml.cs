/*
 * Code-behind for a popup that reports its outcome through DialogResult and IsDoNotAskLater. It
 * tells the host frame about closing and title changes through events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceService {
    public partial class FileOverWriteDialog : UserControl, IPopupFrame {
        #region IPopupFrame Members

        private event Close _closeEvent;
        public event Close Closed {
            add { this._closeEvent += value; }
            remove { this._closeEvent -= value; }
        }

        /// <summary>
        /// Raises Closed only when a handler is attached; with none, Close does nothing. Whoever
        /// reads the results must therefore subscribe before the view model calls it.
        /// </summary>
        public void Close() {
            if (this._closeEvent != null) {
                this._closeEvent();
            }
        }

        public bool DialogResult { get; set; }

        public bool IsDoNotAskLater { get; set; }

        #endregion

        #region IPopupFrame Members
        private event SetTitle _setTitleEvent;
        public event SetTitle TitleChange {
            add { this._setTitleEvent += value; }
            remove { this._setTitleEvent -= value; }
        }

        public void SetTitle(string title) {
            if (this._setTitleEvent != null) {
                this._setTitleEvent(title);
            }
        }
        #endregion

        public FileOverWriteDialog() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(FileOverWriteDialog_Loaded);
        }
        /// <summary>
        /// Puts keyboard focus on the Yes button once the control has loaded.
        /// </summary>
        private void FileOverWriteDialog_Loaded(object sender, RoutedEventArgs e) {
            this.ui_buttonYes.Focus();
        }
    }
}
