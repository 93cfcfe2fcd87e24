/*
 * Hosts the workspace tabs; the handler is attached after InitializeComponent, which creates
 * ui_tabWorkspaces, and routes tab changes to PimsWorkspaceViewModel.OnTabSelected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.Widget.MyDiary.ViewModel;

namespace CalleVex.Widget.MyDiary.View
{
    public partial class MyDiaryMainWindowView : UserControl
    {
        public MyDiaryMainWindowView()
        {
            InitializeComponent();
            ui_tabWorkspaces.SelectionChanged += CalleVex.UI.Common.PimsWorkspaceViewModel.OnTabSelected;
        }
    }
}
