using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Modeless frame around a user control, run by a KiesExceptPopupFrameVM: dragged by its body,
    /// closed by its X button or, while IsEscapeEnable, by Escape.
    /// </summary>
    public partial class KiesExceptPopupFrame : Window
    {
        public KiesExceptPopupFrame()
        {
            InitializeComponent();
        }

        public UserControl usercontrol
        {
            get { return ui_ccUserControl.Content as UserControl; }
            set { ui_ccUserControl.Content = value; }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            KiesExceptPopupFrameVM vm = DataContext as KiesExceptPopupFrameVM;
            if (vm != null)
                vm.MouseLeftButtonDownCommand.Execute(this);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            KiesExceptPopupFrameVM vm = DataContext as KiesExceptPopupFrameVM;
            if (e.Key == Key.Escape && vm != null && vm.IsEscapeEnable)
                vm.CancelButtonCommand.Execute(this);
        }
    }
}
