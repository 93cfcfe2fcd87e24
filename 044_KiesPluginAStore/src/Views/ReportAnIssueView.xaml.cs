using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// ReportAnIssueView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReportAnIssueView : UserControl
    {
        /// <summary>
        /// Builds the issue report form; the buttons have no handlers in this control.
        /// </summary>
        public ReportAnIssueView()
        {
            InitializeComponent();
        }
    }
}
