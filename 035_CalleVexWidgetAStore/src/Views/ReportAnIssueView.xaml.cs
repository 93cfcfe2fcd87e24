/*
 * Passes an issue report's length limit to the view model: when the text reaches 2000 characters
 * or more, the report command runs with true.
 */
using System.Windows.Controls;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// ReportAnIssueView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ReportAnIssueView : UserControl
    {
        #region Constructor
        public ReportAnIssueView()
        {
            InitializeComponent();
        }
        #endregion

        private void OnIssueContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox temp = sender as TextBox;
            if (temp != null)
            {
                // Shorter text triggers nothing; the DataContext must be a ReportAnIssueViewModel
                // for the cast to work.
                if (2000 <= temp.Text.Length)
                {
                    ((ReportAnIssueViewModel)this.DataContext).ReportAnIssueContentChangeCommand.Execute(true);
                }
            }
        }
    }
}
