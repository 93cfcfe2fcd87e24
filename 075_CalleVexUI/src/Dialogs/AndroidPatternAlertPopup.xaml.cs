/*
 * An alert popup whose only action, OK, closes the SubFrame held in its MainSubFrameProperty
 * value. That value must be set by whatever hosts the popup.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    public partial class AndroidPatternAlertPopup : UserControl
    {

        public AndroidPatternAlertPopup()
        {
            InitializeComponent();
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            var subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            subFrame.Close();
        }
    }
}
