namespace Phonebook.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using Kies.UI.Dialogs;

    /// <summary>
    /// Group list popup
    /// </summary>
    public partial class GroupListPopup : UserControl, IPopupFrame
    {
        public GroupListPopup()
        {
            InitializeComponent();
        }

        #region IPopupFrame 멤버

        public event Close Closed;

        /// <summary>
        /// Closes the pop-up is used.
        /// </summary>
        public void Close()
        {
            // Closing with no subscriber does nothing; the host must hook Closed to react.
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
            // With no subscriber the title is dropped.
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
