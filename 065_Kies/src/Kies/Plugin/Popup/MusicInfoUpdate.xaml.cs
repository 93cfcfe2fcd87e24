/*
 * Popup control implementing IPopupFrame. The host subscribes to Closed and TitleChange, and Close
 * and SetTitle raise those events. DialogResult is a plain flag that the view model sets before
 * calling Close.
 */
using Kies.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.Popup
{
    /// <summary>
    /// Interaction logic for MusicInfoUpdate.xaml
    /// </summary>
    public partial class MusicInfoUpdate : UserControl, IPopupFrame
    {
        public MusicInfoUpdate()
        {
            InitializeComponent();
            // Once loaded, the confirm button receives keyboard focus.
            this.Loaded += MusicInfoUpdate_Loaded;
        }

        private void MusicInfoUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        private Close eventClose;
        /// <summary>
        /// Explicit accessors keep the handlers in eventClose, combining or removing each
        /// subscriber.
        /// </summary>
        public event Close Closed
        {
            add
            {
                eventClose = (Close)Delegate.Combine(eventClose, value);
            }
            remove
            {
                eventClose = (Close)Delegate.Remove(eventClose, value);
            }
        }

        /// <summary>
        /// The delegate is invoked without a null check, so at least one handler must be subscribed
        /// before this is called, or a NullReferenceException is thrown.
        /// </summary>
        public void Close()
        {
            eventClose();
        }

        private SetTitle eventTitleChange;
        public event SetTitle TitleChange
        {
            add
            {
                eventTitleChange = (SetTitle)Delegate.Combine(eventTitleChange, value);
            }
            remove
            {
                eventTitleChange = (SetTitle)Delegate.Remove(eventTitleChange, value);
            }
        }
        /// <summary>
        /// As with Close, a TitleChange handler must be subscribed first.
        /// </summary>
        public void SetTitle(string title)
        {
            eventTitleChange(title);
        }

        private bool _DialogResult = false;
        /// <summary>
        /// Stores the value only and raises no event; it stays false until a command sets it.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                _DialogResult = value;
            }
        }
    }
}
