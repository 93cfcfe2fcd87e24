using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DiscRipping.Popup
{
    /// <summary>
    /// The popup frame part that the disc-ripping dialogs share: Close raises Closed, SetTitle
    /// raises TitleChange.
    /// </summary>
    public class RippingPopupBase : UserControl, IPopupFrame
    {
        public event Close Closed;
        public event SetTitle TitleChange;

        public bool DialogResult { get; set; }

        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
    }

    /// <summary>
    /// The selected track's information.
    /// </summary>
    public partial class MusicInfoDlg : RippingPopupBase
    {
        public MusicInfoDlg()
        {
            InitializeComponent();
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }

    /// <summary>
    /// Asks whether the inserted disc is ripped at once; the answer is kept when "do not ask
    /// again" is checked.
    /// </summary>
    public partial class AutoRippingDialog : RippingPopupBase
    {
        public AutoRippingDialog()
        {
            InitializeComponent();
        }

        private void Answer(bool result)
        {
            var vm = DataContext as AutoRippingDialogVM;
            if (vm != null)
                vm.Save(result);
            DialogResult = result;
            Close();
        }

        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            Answer(true);
        }

        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            Answer(false);
        }
    }

    /// <summary>
    /// Tells that the ripped file exists already and asks whether it is overwritten.
    /// </summary>
    public partial class DuplicateFileNameDialog : RippingPopupBase
    {
        public DuplicateFileDialogResult CustomResult { get; set; }

        public DuplicateFileNameDialog()
        {
            InitializeComponent();
            CustomResult = DuplicateFileDialogResult.Cancel;
        }

        private void ui_btn_Click(object sender, RoutedEventArgs e)
        {
            CustomResult = (DuplicateFileDialogResult)((Button)sender).Tag;
            DialogResult = CustomResult == DuplicateFileDialogResult.Yes || CustomResult == DuplicateFileDialogResult.AllYes;
            Close();
        }
    }
}
