/*
 * A popup with a category combo box that selects its first entry on each load. OK and cancel set
 * DialogResult to true or false and then call Close, which raises Closed only when a handler is
 * attached.
 */
namespace Phonebook.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using Kies.UI.Dialogs;

    /// <summary>
    /// Group image popup
    /// </summary>
    public partial class PhonebookImageEditPopUp : UserControl, IPopupFrame
    {
        public PhonebookImageEditPopUp()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AddGroupImagePopup_Loaded);
        }

        private void AddGroupImagePopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets to the first category every time the control loads, so an earlier choice is
            // not kept across reloads.
            this.cbbCategory.SelectedIndex = 0;
        }

        #region Event handler

        // Register
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is assigned before Close so Closed handlers see it.
            this.DialogResult = true;
            this.Close();
        }

        // Cancel
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        #region IPopupFrame 멤버

        public event Close Closed;

        /// <summary>
        /// Closes the pop-up is used.
        /// </summary>
        public void Close()
        {
            // Closed is null with no subscriber; the check lets Close run with no host frame
            // attached.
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
            // Same guard for title changes: with no subscriber the call does nothing.
            if (null != TitleChange)
            {
                TitleChange(title);          
            }
        }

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
