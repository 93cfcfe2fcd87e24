/*
 * WPF popup content that forwards close and title requests to its host through events. It focuses
 * the confirm button once loaded, and puts the view model's previous genre back into the genre
 * combo box if it is cleared. It hides the file name balloon whenever the popup moves or is
 * deactivated.
 */
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Kies.Plugin.MusicManager
{
    public partial class MusicRegistrationInfo : UserControl, IPopupFrame, IPopupFrameLocationChange, IPopupFrameDeactivated
    {
        #region event member
        #region IPopupFrame Members

        /// <summary>
        /// Raised by Close only when a handler is attached; with no subscriber, Close does nothing.
        /// </summary>
        public event Close Closed;
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        /// <summary>
        /// Plain auto-property that this control never sets itself; the host and callers read and
        /// write it.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;
        
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
        #endregion
        #endregion

        public MusicRegistrationInfo()
        {
            InitializeComponent();
            this.Loaded += MusicRegistrationInfo_Loaded;
        }

        private void MusicRegistrationInfo_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because the button only exists once the control is loaded, not in the
            // constructor.
            ui_btnConfirm.Focus();
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Without a MusicRegistrationInfoVM as DataContext there is no old genre to restore,
            // so the key press is ignored.
            MusicRegistrationInfoVM _vm = this.DataContext as MusicRegistrationInfoVM;

            if (_vm == null)
                return;

            ComboBox _cbx = sender as ComboBox;

            if (_cbx != null)
            {
                // Whitespace-only text counts as empty: "  " trims to "" and the box reverts to
                // OldGenre.
                if (string.IsNullOrEmpty(_cbx.Text) || string.IsNullOrEmpty(_cbx.Text.Trim()))
                {
                    _cbx.Text = _vm.OldGenre;
                }
            }
        }

        #region CloseBalloon
        private void CloseBalloon()
        {
            if (this.ui_ltb_FileName != null)
            {
                if (this.ui_ltb_FileName.ShowBalloon)
                    this.ui_ltb_FileName.ShowBalloon = false;
            }
        }
        #endregion
        /// <summary>
        /// Closes the balloon so it does not stay open once the popup loses activation.
        /// </summary>
        public void Deactivated()
        {
            CloseBalloon();
        }

        /// <summary>
        /// Closes the balloon when the popup moves, the same way as on deactivation.
        /// </summary>
        public void LocationChange()
        {
            CloseBalloon();
        }
    }
}
