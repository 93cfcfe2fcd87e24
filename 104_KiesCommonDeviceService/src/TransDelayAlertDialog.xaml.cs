/*
 * Code-behind for the transfer-delay popup. It holds the chosen outcome and the do-not-ask flag,
 * which the view model writes before raising Closed, and forwards title changes to the host frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceService {
    public partial class TransDelayAlertDialog : UserControl, IPopupFrame {
        #region IPopupFrame Members

        private event Close _closeEvent;
        public event Close Closed {
            add { this._closeEvent += value; }
            remove { this._closeEvent -= value; }
        }

        /// <summary>
        /// With no Closed handler attached, the call has no effect, so the host must subscribe for
        /// the popup to go away.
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

        public TransDelayAlertDialog() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(TransDelayAlertDialog_Loaded);
        }
        /// <summary>
        /// Focuses the Yes button as soon as the popup has loaded.
        /// </summary>
        private void TransDelayAlertDialog_Loaded(object sender, RoutedEventArgs e) {
            this.ui_buttonYes.Focus();
        }
    }
}
