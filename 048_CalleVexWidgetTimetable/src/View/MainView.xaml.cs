/*
 * Code-behind for the main user control. It builds the XAML layout, then routes the tab control's
 * SelectionChanged event to PimsWorkspaceViewModel.OnTabSelected, which needs ui_tabWorkspaces to
 * exist first.
 */
namespace CalleVex.Widget.Timetable.View
{
    using CalleVex.Common.Resources;
    using CalleVex.UI.Common;
    using CalleVex.UI.Dialogs;
    using CalleVex.Widget.Timetable.ViewModel;
    using System.Windows.Controls;

    /// <summary>
    /// MainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
            ui_tabWorkspaces.SelectionChanged += PimsWorkspaceViewModel.OnTabSelected;
        }
    }
}
