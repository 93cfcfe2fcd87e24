/*
 * Code-behind for a loading list view that runs its progress indicator's animation only while the
 * control is visible, copying IsVisible into the indicator on each visibility change.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary> LodingListView.xaml에 대한 상호 작용 논리 </summary>
    public partial class LodingListView : UserControl
    {
        public LodingListView()
        {
            InitializeComponent();

            IsVisibleChanged += LodingListView_IsVisibleChanged;
        }

        private void LodingListView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ui_ListProgressViewer.IsBeginStroyBoard = this.IsVisible;
        }
    }
}
