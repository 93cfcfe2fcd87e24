/*
 * A confirmation popup hosted through IPopupFrame. The OK button and the Return key in the text
 * box set DialogResult to true, and the cancel button sets it to false. Each then calls Close,
 * which raises Closed only when a handler is attached. DialogResult is always assigned before
 * Close, so Closed handlers see the user's choice.
 */
namespace Phonebook.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Kies.UI.Dialogs;

    /// <summary>
    /// Duplicate group name popup
    /// </summary>
    public partial class DuplicationGroupName : UserControl, IPopupFrame
    {
        public DuplicationGroupName()
        {
            InitializeComponent();
        }

        #region Event handler

        // Register
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        // Cancel
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void LenTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return confirms; any other key is left for the text box to handle as usual.
            if (e.Key == Key.Return)
            {
                DialogResult = true;
                Close();
            }
        }
        #endregion

        #region IPopupFrame 멤버

        public event Close Closed;

        /// <summary>
        /// Closes the pop-up is used.
        /// </summary>
        public void Close()
        {
            // Closed is null while nothing has subscribed, so without this check a popup shown
            // outside a frame would throw on close; here Close simply does nothing.
            if (null != Closed)
            {
                Closed();
            }
        }

        public Window Owner
        {
            set;
            get;
        }

        public event SetTitle TitleChange;

        /// <summary>
        /// Set the pop-up title.
        /// </summary>
        /// <param name="title">The title must be set.</param>
        public void SetTitle(string title)
        {
            if (null != TitleChange)
            {
                TitleChange(title);                
            }
        }

        /// <summary>
        /// Starts false, so unless OK or Return was used the result reads as a cancel.
        /// </summary>
        private bool _dialogResult = false;

        /// <summary>
        ///  Popup Result
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }
        #endregion
    }
}
