using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views
{
    /// <summary>
    /// DetailInfoFrameView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailInfoFrameView : UserControl
    {
        public DetailInfoFrameView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the open/close toggle of the left menu when clicked.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void Disable_Click(object sender, RoutedEventArgs e)
        {
            // The toggle is searched for by name among descendants, and nothing happens if it is
            // not found.
            ToggleButton tempToggle = VisualTreeSearch.GetDescendantByName(this, "ui_btnOpenNClose") as ToggleButton;
            if (tempToggle != null)
            {
                tempToggle.IsChecked = false;
            }
        }
    }
}
