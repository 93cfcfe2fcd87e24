/*
 * Code-behind for a standalone WPF window whose single button accepts it with a true dialog
 * result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// ReporterInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReporterInfo : Window
    {
        public ReporterInfo()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
	        // In WPF this only succeeds when the window was opened with ShowDialog, which then
	        // returns true to the caller.
	        this.DialogResult = true;
            this.Close();
        }
    }
}
