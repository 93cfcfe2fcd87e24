/*
 * Code-behind for a single-button popup whose button sets DialogResult to true and closes it. This
 * class only ever sets DialogResult to true, and closing and title changes are forwarded through
 * events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceCommonLib
{
    public partial class DuplicatedItem : UserControl, IPopupFrame
    {
        #region IPopupFrame Members

        private event Close _closeEvent;
        public event Close Closed
        {
            add { this._closeEvent += value; }
            remove { this._closeEvent -= value; }
        }

        /// <summary>
        /// Closed fires only when a handler is attached, so the host must subscribe before the
        /// button is pressed.
        /// </summary>
        public void Close()
        {
            if (this._closeEvent != null)
            {
                this._closeEvent();
            }
        }

        public bool DialogResult { get; set; }

        #endregion

        #region IPopupFrame Members
        private event SetTitle _setTitleEvent;
        public event SetTitle TitleChange
        {
            add { this._setTitleEvent += value; }
            remove { this._setTitleEvent -= value; }
        }

        public void SetTitle(string title)
        {
            if (this._setTitleEvent != null)
            {
                this._setTitleEvent(title);
            }
        }
        #endregion

        public DuplicatedItem()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ErrorPopup_Loaded);
        }

        /// <summary>
        /// Focuses the information-update button once the control has loaded.
        /// </summary>
        private void ErrorPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btn_InformationUpdate.Focus();
        }

        private void ui_btn_InformationUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close so that a Closed handler sees true.
            DialogResult = true;
            this.Close();
        }
    }
}
