using System.Windows;
using Kies.Updater.ViewModel;

namespace Kies.Updater
{
    /// <summary>
    /// Update window; its data context is the UpdateAgentVM that App hands it.
    /// </summary>
    public partial class UpdateAgentMainWindow : Window
    {
        public UpdateAgentMainWindow()
        {
            InitializeComponent();
        }

        public void ChangeWindowHeightSize(double height)
        {
            Height = height;
        }

        /// <summary>
        /// Room for the license text.
        /// </summary>
        public void EULASetSize()
        {
            Height = 480;
        }

        private void ui_btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            ((UpdateAgentVM)DataContext).Cancel();
        }
    }
}
