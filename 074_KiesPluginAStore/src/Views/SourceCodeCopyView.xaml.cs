/*
 * View whose text box clears its text on the first mouse press. The handler is added with
 * handledEventsToo set to true, so it still fires when the text box handles the press itself. It
 * then removes itself.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.AStore.Views
{
    public partial class SourceCodeCopyView : UserControl
    {
        #region Public Methods

        public SourceCodeCopyView()
        {
            InitializeComponent();

            InputText.AddHandler(MouseDownEvent, new MouseButtonEventHandler(InputText_MouseDown), true);
        }

        void InputText_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            InputText.Text = "";
            InputText.RemoveHandler(MouseDownEvent, new MouseButtonEventHandler(InputText_MouseDown));
        }
        #endregion
    }
}
