/*
 * Dialog content for a popup frame: each button stores the user's choice in DialogResult and then
 * raises Closed, the event its host listens to in order to close.
 */
namespace DeviceHost.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using Kies.UI.Dialogs;

    /// <summary>
    /// Popup of RadioButtonItemsCommonPopupVm: one choice of its list, confirmed by the left
    /// button and cancelled by the right one.
    /// </summary>
    public partial class RadioButtonItemsCommonPopup : UserControl, IPopupFrame
    {
        public RadioButtonItemsCommonPopup()
        {
            InitializeComponent();
        }

        private void OnLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that a Closed handler already sees the choice.
            DialogResult = true;
            Close();
        }

        private void OnRightButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public event Close Closed;

        public void Close()
        {
            if (null != Closed)
            {
                Closed();
            }
        }

        public event SetTitle TitleChange;

        /// <summary>
        /// The title is only forwarded to TitleChange; with no handler attached, it is dropped.
        /// </summary>
        public void SetTitle(string title)
        {
            if (null != TitleChange)
            {
                TitleChange(title);
            }
        }

        public bool DialogResult { get; set; }
    }
}
