using System.Windows;
using System.Windows.Controls;
using Kies.Interface.MainUI;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Stack panel of one group inside a VirtualizingGroupPanel. While loaded it is one of the
    /// owner's ChildPanels, and it measures again when the owner's scroll or item size changes.
    /// </summary>
    public class VirtualizingStackPanelInGroup : VirtualizingStackPanel, IGroupVirtualizingChildPanel
    {
        public VirtualizingStackPanelInGroup()
        {
            this.Loaded += new RoutedEventHandler(VirtualizingStackPanelInGroup_Loaded);
            this.Unloaded += new RoutedEventHandler(VirtualizingStackPanelInGroup_Unloaded);
        }

        void VirtualizingStackPanelInGroup_Loaded(object sender, RoutedEventArgs e)
        {
            VirtualizingGroupPanel owner = VirtualizingGroupPanel.GetVirtualizingOwner(this);
            if (owner != null && !owner.ChildPanels.Contains(this))
                owner.ChildPanels.Add(this);
        }

        void VirtualizingStackPanelInGroup_Unloaded(object sender, RoutedEventArgs e)
        {
            VirtualizingGroupPanel owner = VirtualizingGroupPanel.GetVirtualizingOwner(this);
            if (owner != null)
                owner.ChildPanels.Remove(this);
        }

        public void UpdateScrollInfo(ScrollViewer sv)
        {
            InvalidateMeasure();
        }
    }
}
