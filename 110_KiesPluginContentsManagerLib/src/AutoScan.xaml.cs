/*
 * Hosts a confirm/cancel popup inside a dialog frame through IPopupFrame. Each button stores its
 * choice in DialogResult before calling Close. Close raises Closed, so a Closed handler can read
 * the result. Loaded moves keyboard focus to the confirm button.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;


namespace Kies.Plugin.ContentsManagerLib
{
    public partial class AutoScan : UserControl, IPopupFrame
    {
        /// <summary>
        /// Backing delegate for Closed. The explicit add/remove accessors route subscriptions here
        /// so Close can invoke it directly.
        /// </summary>
        private event Close _Closed;
        private event SetTitle _TitleChange;
        private bool _DialogResult;
        

        public AutoScan()
        {
            InitializeComponent();
            this.Loaded += AutoScan_Loaded;
        }
        private void AutoScan_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        #region IPopupFrame

        public event Close Closed
        {
            add { _Closed += value; }
            remove { _Closed -= value; }
        }
        public void Close()
        {
            // Raising is skipped when nothing has subscribed, so closing a control that no frame
            // hosts does nothing.
            if (_Closed != null)
            {
                _Closed();
            }
        }

        public event SetTitle TitleChange
        {
            add { _TitleChange += value; }
            remove { _TitleChange -= value; }
        }
        public void SetTitle(string title)
        {
            _TitleChange(title);
        }
        public bool DialogResult
        {
            get
            {
                return this._DialogResult;
            }

            set
            {
                this._DialogResult = value;
            }
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
           this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
  

        #endregion
    }
}
