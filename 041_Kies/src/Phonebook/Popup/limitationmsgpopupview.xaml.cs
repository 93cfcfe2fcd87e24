/*
 * Popup content implementing IPopupFrame. The OK and Cancel buttons store true or false in
 * DialogResult and then call Close, which only raises the Closed event, so any subscriber is
 * notified and can read the result; with no subscribers Close does nothing. SetTitle forwards a
 * title to TitleChange subscribers in the same way. Both events use explicit accessors marked
 * Synchronized, so adding and removing handlers lock the instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Phonebook.Popup
{
    /// <summary>
    /// LimitationMsgPopUpView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LimitationMsgPopUpView : System.Windows.Controls.UserControl, Kies.UI.Dialogs.IPopupFrame
    {
        private Close closeEvent;
        private SetTitle titleEvent; 

        public LimitationMsgPopUpView()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The result is stored before Close, so Closed handlers already see it.
            this.DialogResult = true;
            Close();
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        #region IPopupFrame 멤버

        public event Close Closed
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { closeEvent = (Close)System.Delegate.Combine(closeEvent, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { closeEvent = (Close)System.Delegate.Remove(closeEvent, value); }
        }

        public void Close()
        {
            if (closeEvent != null)
                closeEvent();
        }

        public Window Owner { get; set; }

        public event SetTitle TitleChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { titleEvent = (SetTitle)System.Delegate.Combine(titleEvent, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { titleEvent = (SetTitle)System.Delegate.Remove(titleEvent, value); }
        }

        public void SetTitle(string title)
        {
            if (titleEvent != null)
                titleEvent(title);
        }

        /// <summary>
        /// Backing field for DialogResult; stays false until a button sets it.
        /// </summary>
        private bool _dialogResult;
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        #endregion
    }
}
