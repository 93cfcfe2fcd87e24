/*
 * Provides a notice popup whose Yes button only closes it. Close copies the do-not-ask-later
 * checkbox into IsDoNotAskLater before raising Closed. DialogResult is never assigned in this
 * class and keeps its default of false.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Phonebook.Popup
{
    public partial class NoSNSAndGroupwareContactsPopup : UserControl, IPopupFrame
    {
        #region Event
        public event Close Closed;
        public event SetTitle TitleChange;
        #endregion Event

        /// <summary>
        /// Updated only when Close runs with a Closed subscriber, and otherwise keeps its default
        /// of false.
        /// </summary>
        public bool IsDoNotAskLater;

        #region Method
        public NoSNSAndGroupwareContactsPopup()
        {
            InitializeComponent();
        }

        public System.Windows.Window Owner
        {
            get;
            set;
        }

        public void Close()
        {
            if (null != Closed)
            {
                // Read before Closed is raised, so a handler of that event sees the current
                // checkbox state.
                this.IsDoNotAskLater = ui_DoNotAskLater.IsChecked.Value;
                Closed();
            }
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
                TitleChange(title);
        }
        #endregion Method

        #region Properties
        private bool _dialogResult;
        
        public bool DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
            }
        }

        #endregion Properties

        private void ui_buttonYes_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
