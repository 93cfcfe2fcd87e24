/*
 * Window with no content logic that the user can drag by pressing the left mouse button anywhere
 * on it; its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Input;

namespace CalleVex.FirmwareUpdate
{
    public partial class FirmwareUpgrade : Window
    {
        public FirmwareUpgrade()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(FirmwareUpgrade_Loaded);
            this.MouseDown += new MouseButtonEventHandler(FirmwareUpgrade_MouseDown);
        }

        void FirmwareUpgrade_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Drag starts only on a left-button press, not on other buttons.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        void FirmwareUpgrade_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
