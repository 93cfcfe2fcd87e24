/*
 * Base for panels placed inside a group host. Each panel finds its GroupVirtualizingStackPanel
 * host through the host's inherited VirtualizingOwner property, and finds its ItemsControl through
 * GetItemsOwner, caching both. On Loaded it registers in the host's GroupVirtualizingPanels and on
 * Unloaded removes itself, calling the subclass's UpdateScroll with the host's ScrollHost each
 * time. Item size and paging keys are delegated to the host and its ScrollViewer, and
 * VisibleRangeIndex carries an inclusive first and last item index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    public abstract class VirtualizingPanelInGroup : VirtualizingPanel
    {
        GroupVirtualizingStackPanel _Host;
        public GroupVirtualizingStackPanel Host
        {
            // The lookup repeats while it yields null; once a host is found it is kept for the
            // panel's lifetime.
            get { return _Host ?? (_Host = this.GetValue(GroupVirtualizingStackPanel.VirtualizingOwnerProperty) as GroupVirtualizingStackPanel); }
        }

        ItemsControl _Owner;
        public ItemsControl Owner
        {
            get
            {
                if (_Owner == null)
                {
                    _Owner = ItemsControl.GetItemsOwner(this);
                }
                return _Owner;
            }
        }

        public int OwnerItemsCount
        {
            get
            {
                if (Owner != null && Owner.Items != null)
                    return Owner.Items.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Without a host both item dimensions report 0.
        /// </summary>
        public double ItemWidth
        {
            get
            {
                if (Host != null)
                    return Host.ItemWidth;
                else
                    return 0;
            }
        }

        public double ItemHeight
        {
            get
            {
                if (Host != null)
                    return Host.ItemHeight;
                else
                    return 0;
            }
        }

        public VirtualizingPanelInGroup()
        {
            this.Loaded += new RoutedEventHandler(GroupVirtualizingPanel_Loaded);
            this.Unloaded += new RoutedEventHandler(GroupVirtualizingPanel_Unloaded);
        }

        void GroupVirtualizingPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only a panel found in the list is removed and rescrolled, so an Unloaded without a
            // matching Loaded does nothing. Add on Loaded makes no duplicate check.
            if (Host != null && Host.GroupVirtualizingPanels.Contains(this))
            {
                Host.GroupVirtualizingPanels.Remove(this);
                UpdateScroll(Host.ScrollHost);
            }
        }

        void GroupVirtualizingPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (Host != null)
            {
                Host.GroupVirtualizingPanels.Add(this);                
                UpdateScroll(Host.ScrollHost);                
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return base.ArrangeOverride(finalSize);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Page Down moves a third of the viewport height and Page Up half of it. With offset
            // 1000 and a 600 viewport they scroll to 1200 and 700.
            if (e.Key == Key.Next)
            {                
                Host.ScrollHost.ScrollToVerticalOffset(Host.ScrollHost.VerticalOffset + Host.ScrollHost.ViewportHeight / 3);
            }
            else if (e.Key == Key.Prior)
            {
                Host.ScrollHost.ScrollToVerticalOffset(Host.ScrollHost.VerticalOffset - Host.ScrollHost.ViewportHeight / 2);
            }
            else if (e.Key == Key.End)
            {
                Host.ScrollHost.ScrollToEnd();
            }
            else if (e.Key == Key.Down)
            {
                Host.ScrollHost.LineDown();
            }

            // The base handler still runs, and e.Handled is not set here.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Called with the host's ScrollViewer each time this panel joins or leaves the host.
        /// </summary>
        internal abstract void UpdateScroll(ScrollViewer OwnerScrollViewer);
    }

    /// <summary>
    /// Both indexes are inclusive, as the loops in VirtualizingGroupPanel use them, so the default
    /// value names item 0 alone.
    /// </summary>
    public struct VisibleRangeIndex
    {
        public int FirstIndex { get; set; }
        public int LastIndex { get; set; }
        public Point Offset { get; set; }

        public override string ToString()
        {
            return string.Format("First = {0}, Last = {1}", FirstIndex, LastIndex);
        }
    }

}
