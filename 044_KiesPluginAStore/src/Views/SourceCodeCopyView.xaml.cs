/*
 * Clears the initial text of InputText on its first mouse press, then stops listening for presses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for SourceCodeCopyView.xaml
    /// </summary>
    public partial class SourceCodeCopyView : UserControl
    {
        public SourceCodeCopyView()
        {
            InitializeComponent();
            // Registering with handledEventsToo set to true lets the handler run even for presses
            // the text box has already marked handled. Removing it after the first press keeps
            // later clicks from wiping typed text.
            InputText.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(InputText_MouseDown), true);
        }

        private void InputText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            InputText.Text = "";
            InputText.RemoveHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(InputText_MouseDown));
        }
    }
}
