/*
 * Code-behind for a popup whose only outcome is DialogResult, set by its view model. Closing and
 * title changes are forwarded to the host frame through events that fire only when a handler is
 * attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceService {
    public partial class ImportConvertDialog : UserControl, IPopupFrame {
        #region IPopupFrame Members

        private event Close _closeEvent;
        public event Close Closed {
            add { this._closeEvent += value; }
            remove { this._closeEvent -= value; }
        }

        /// <summary>
        /// Close does not hide the control itself; it depends on the Closed subscriber. With no
        /// subscriber, the popup stays as it is.
        /// </summary>
        public void Close() {
            if (this._closeEvent != null) {
                this._closeEvent();
            }
        }

        public bool DialogResult { get; set; }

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

        public ImportConvertDialog() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ImportConvertDialog_Loaded);
        }
        private void ImportConvertDialog_Loaded(object sender, RoutedEventArgs e) {
        }
    }
}
