using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.ViewModels;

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

        /// <summary>
        /// Content of 2000 characters or more tells the view model, which shows its length notice.
        /// </summary>
        private void OnIssueContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            ReportAnIssueViewModel viewModel = this.DataContext as ReportAnIssueViewModel;
            if (viewModel != null && 2000 <= ui_tbxIssueContent.Text.Length)
            {
                viewModel.ReportAnIssueContentChangeCommand.Execute(true);
            }
        }
    }
}
