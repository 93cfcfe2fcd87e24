/*
 * Supplies the drop-target side of drag and drop for the podcast library list, mainly the feedback
 * element built for a drag. GetVisualFeedback finds the dragged payload through the first
 * supported format present in the data object. GetDragImage then builds either a 38×38 preview
 * image with a count badge for multi-item drags, or a translucent bordered strip showing a single
 * group's name or channel's title. OnDropCompleted is left empty here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.PodCast
{
    public class LibraryDropTargetAdvisor : ListDropTargetAdvisor
    {
        public LibraryDropTargetAdvisor()
        {
            // GetDraggedData splits this on commas and probes in this order, so PodCastLibrary
            // wins when both formats are present.
            SupportedFormats = "PodCastLibrary,PodCastAllChannel";
        }

        public override void OnDropCompleted(System.Windows.IDataObject obj, Point dropPoint)
        {
            
        }

        public override System.Windows.UIElement GetVisualFeedback(System.Windows.IDataObject obj)
        {
            var dragData = this.GetDraggedData(obj);
            var feed = this.GetDragImage(dragData);
            if (feed == null) return null;
            
            return feed;
        }

        private DraggedData GetDraggedData(IDataObject obj)
        {
            // Returns the payload of the first present format, or null when none is present or the
            // payload is not a DraggedData.
            string[] formats = this.SupportedFormats.Split(',');
            foreach (string format in formats)
            {
                if (obj.GetDataPresent(format))
                {
                    return obj.GetData(format) as DraggedData;
                }
            }
            return (DraggedData)null;
        }

        private FrameworkElement GetDragImage(DraggedData draggedData)
        {
            // The sender type picks the layout: a MultiDragListViewItem means Data is a collection
            // of items, otherwise Data is read as a single ListBoxItem.
            if (draggedData.SenderElement is MultiDragListViewItem)
            {
                // show the DragPreview.png image with the number of dragged items
                Grid grid = new Grid();
                Image img = new Image();
                img.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/DragPreview.png", UriKind.RelativeOrAbsolute));
                img.Width = 38;
                img.Height = 38;

                Grid grid2 = new Grid();
                grid2.VerticalAlignment = VerticalAlignment.Top;
                grid2.HorizontalAlignment = HorizontalAlignment.Right;
                grid2.MinWidth = 12;
                // The badge sits in the top-right corner, 6 units down and 7 in from the right
                // edge of the 38×38 square.
                grid2.Margin = new Thickness(0, 6, 7, 0);
                TextBlock txt = new TextBlock();
                // Data must implement ICollection; dragging three items shows "3".
                txt.Text = ((System.Collections.ICollection)draggedData.Data).Count.ToString();
                txt.Foreground = new SolidColorBrush(Colors.White);
                txt.VerticalAlignment = VerticalAlignment.Center;
                txt.HorizontalAlignment = HorizontalAlignment.Center;
                grid2.Children.Add(txt);

                // The preview image is painted as the grid's background brush, so the badge grid
                // is the only child and lies over it.
                grid.Background = new VisualBrush(img);
                grid.Children.Add(grid2);
                
                grid.Width = 38;
                grid.Height = 38;
                return grid;
            }
            else
            {
                Grid grid = new Grid();
                ListBoxItem data = draggedData.Data as ListBoxItem;

                // Groups are told apart by the content's type name containing "Group", then read
                // as PodCastGroupInfo.
                if (data.Content.GetType().ToString().Contains("Group"))
                {
                    // The strip is as tall as the group's toggle button, so it covers only the
                    // header row, not an expanded body.
                    var toggle = VisualTreeSearch.GetDescendantByType(data, typeof(System.Windows.Controls.Primitives.ToggleButton)) as System.Windows.Controls.Primitives.ToggleButton;

                    Border brd = new Border();
                    brd.BorderThickness = new Thickness(1);
                    // Alpha 0x99 on the border and 0x66 on the fill make both partly see-through;
                    // the channel branch uses the same colors.
                    brd.BorderBrush = new SolidColorBrush(Color.FromArgb(0x99,0x66,0x6C,0x85));
                    brd.Background = new SolidColorBrush(Color.FromArgb(0x66,0xCB,0xDC,0xFA));
                    brd.Width = data.ActualWidth;
                    brd.Height = toggle.ActualHeight;

                    TextBlock tb = new TextBlock();
                    tb.Text = (data.Content as PodCastGroupInfo).Name;
                    tb.VerticalAlignment = VerticalAlignment.Center;
                    // The 20-unit left margin indents the name; only group names are bold.
                    tb.Margin = new Thickness(20, 0, 0, 0);
                    tb.FontWeight = FontWeights.Bold;

                    Grid empty = new Grid();
                    // Here the name is a child of the outer grid drawn over the border brush,
                    // which holds only an empty grid; the channel branch puts its title inside the
                    // border instead.
                    grid.Children.Add(tb);
                    brd.Child = empty;

                    grid.Background = new VisualBrush(brd);
                    grid.Width = data.ActualWidth;
                    grid.Height = toggle.ActualHeight;
                }
                else
                {
                    Border brd = new Border();
                    brd.BorderThickness = new Thickness(1);
                    brd.BorderBrush = new SolidColorBrush(Color.FromArgb(0x99, 0x66, 0x6C, 0x85));
                    brd.Background = new SolidColorBrush(Color.FromArgb(0x66, 0xCB, 0xDC, 0xFA));
                    brd.Width = data.ActualWidth;
                    brd.Height = data.ActualHeight;

                    TextBlock tb = new TextBlock();
                    tb.Text = (data.Content as PodCastChannelInfo).Title;
                    tb.VerticalAlignment = VerticalAlignment.Center;
                    tb.Margin = new Thickness(20, 0, 0, 0);

                    brd.Child = tb;
                    
                    // A channel preview takes the full size of the dragged row.
                    grid.Background = new VisualBrush(brd);
                    grid.Width = data.ActualWidth;
                    grid.Height = data.ActualHeight;
                }
                
                return grid;
            }
            
        }
    }

}
