/*
 * Code-behind for a smartphone selection popup shown through IPopupFrame. The OK and Cancel
 * buttons record a true or false result and then raise Closed. A host listening on Closed can then
 * read DialogResult to learn which button ended the popup.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    /// <summary>
    /// SelectSmartPhone.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectSmartPhone : UserControl, IPopupFrame
    {
        public SelectSmartPhone()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            if (Closed != null) Closed();
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close, so a Closed handler that reads DialogResult already
            // sees true.
            DialogResult = true;
            this.Close();
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            // Cancel records false explicitly, so a result left over from an earlier showing of
            // the same instance is overwritten.
            DialogResult = false;
            this.Close();
        }
    }
}
