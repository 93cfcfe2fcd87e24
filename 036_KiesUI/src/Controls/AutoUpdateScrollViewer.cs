/*
 * Extends ScrollViewer with a slot for an item index and a lookup of the virtualizing panel that
 * hosts its content. The ScrollChanged handler is attached on Loaded and detached on Unloaded, so
 * it is subscribed only while the viewer is in the tree.
 */
#region Using directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.ComponentModel;
using Kies.UI.Util;


#endregion

namespace Kies.UI.Controls
{
    public class AutoUpdateScrollViewer : ScrollViewer
    {
        /// <summary>
        /// -1 means no index is reserved; here the value is only stored and returned through
        /// ReservedItemIndexToScroll.
        /// </summary>
        private int _reservedItemIndexToScroll = -1;
        public Boolean processing = false;

        public AutoUpdateScrollViewer() : base()
        {
            this.Loaded += new RoutedEventHandler(OnAutoUpdateScrollViewerLoaded);
            this.Unloaded += new RoutedEventHandler(OnAutoUpdateScrollViewerUnloaded);
        }

        public int ReservedItemIndexToScroll
        {
            get { return _reservedItemIndexToScroll; }
            set { _reservedItemIndexToScroll = value; }
        }

        private void OnAutoUpdateScrollViewerUnloaded (object sender, RoutedEventArgs e)
        {
            ScrollChanged -= new ScrollChangedEventHandler( OnAutoUpdateScrollViewerScrollChanged );
        }

        private void OnAutoUpdateScrollViewerLoaded( object sender, RoutedEventArgs e )
        {
            ScrollChanged += new ScrollChangedEventHandler( OnAutoUpdateScrollViewerScrollChanged );
        }

        private void OnAutoUpdateScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the VirtualizingTilePanel found under this viewer, otherwise a
        /// VirtualizingStackPanel, otherwise null. When both are present the tile panel wins. The
        /// result is typed as object, so callers must cast it and check which panel they got.
        /// </summary>
        public object GetScrollPanelInfo()
        {
            // Show Container Region
            VirtualizingTilePanel viewdescendant = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingTilePanel)) as VirtualizingTilePanel;
            if (viewdescendant != null)
            {
                return viewdescendant;

            }else {
                // Thumbnail Container Region
                VirtualizingStackPanel listviewdescendant = VisualTreeSearch.GetDescendantByType(this, typeof(VirtualizingStackPanel)) as VirtualizingStackPanel;
                if (listviewdescendant != null)
                {
                    return listviewdescendant;
                }
            }

            return null;
        }
    }
}
