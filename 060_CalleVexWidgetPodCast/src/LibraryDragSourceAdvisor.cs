/*
 * Decides which items in the podcast library list can be dragged, and builds the drag payload and
 * the preview shown where a drop is not allowed. IsDraggable records the ListBoxItem being
 * dragged, IsDragArea needs that record, and FinishDrag clears it. The preview is a grid the size
 * of the dragged row, holding the group name or channel title and an error icon over a translucent
 * bordered background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast
{
    public class LibraryDragSourceAdvisor : DragSourceAdvisorBase
    {
        /// <summary>
        /// Set by IsDraggable when the source is a list item and cleared by FinishDrag. While it is
        /// null, IsDragArea refuses to start a drag.
        /// </summary>
        ListBoxItem _dragElement = null;

        #region DragSourceAdvisorBase_abstract
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            _dragElement = null;
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source == null || dragElt == null)
                return false;

            // An item whose descendant TextBox is visible cannot be dragged, so mouse actions
            // inside that box are not taken as a drag.
            TextBox tb = VisualTreeSearch.GetDescendantByType(source as FrameworkElement, typeof(TextBox)) as TextBox;
            if (tb != null && tb.Visibility == Visibility.Visible)
                return false;

            if (source is ListBoxItem)
            {
                _dragElement = source as ListBoxItem;
                return true;
            }

            // Sources that are not list items can be dragged when dragElt is a ContentControl;
            // _dragElement is left unchanged here.
            return dragElt is ContentControl;
        }

        /// <summary>
        /// Returns true whenever a list item has been recorded; the two points do not affect the
        /// result.
        /// </summary>
        public override bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            if (_dragElement == null)
                return false;

            Window win = Application.Current.MainWindow as Window;
            win.TranslatePoint(currentMousePoint, _dragElement as UIElement);

            return true;
        }
        #endregion DragSourceAdvisorBase_abstract

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            // For list items the payload is the ListBoxItem itself, which GetNotDropImage later
            // casts back.
            if (uiElement is ListBoxItem)
                draggedData.Data = draggedData.Element;

            DataObject obj = new DataObject();
            // Stored under SupportedFormat, so drop targets that ask for that format get the
            // DraggedData back.
            obj.SetData(SupportedFormat, draggedData);
            return obj;
        }

        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            if (draggedData == null)
                return null;

            // Yields null for null data, otherwise the preview grid.
            FrameworkElement draggedFE = GetNotDropImage(draggedData);
            if (draggedFE == null)
                return null;

            Type selectedAppItemType = draggedFE.GetType();
            if (selectedAppItemType == null)
                return null;

            return draggedFE;
        }

        /// <summary>
        /// Picks the layout from the content's type name. A name containing "Group" is treated as
        /// PodCastGroupInfo and sized to the group's ToggleButton height. Any other name is treated
        /// as PodCastChannelInfo and sized to the whole item. draggedData.Data must be a
        /// ListBoxItem.
        /// </summary>
        private FrameworkElement GetNotDropImage(DraggedData draggedData)
        {
            Grid rootGrid = new Grid();


            ListBoxItem item = draggedData.Data as ListBoxItem;

            if (item.Content.GetType().ToString().Contains("Group"))
            {
                ToggleButton arrow = VisualTreeSearch.GetDescendantByType(item, typeof(ToggleButton)) as ToggleButton;

                Border border = new Border();
                border.BorderThickness = new Thickness(1.0);
                // Border alpha 153 of 255 gives about 60% opacity; background alpha 102 gives
                // about 40%.
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(153, 102, 108, 133));
                border.Background = new SolidColorBrush(Color.FromArgb(102, 203, 220, 250));
                border.Width = item.ActualWidth;
                // The height comes from the group's ToggleButton rather than from the whole item.
                border.Height = arrow.ActualHeight;

                TextBlock tb = new TextBlock();
                tb.Text = (item.Content as PodCastGroupInfo).Name;
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Margin = new Thickness(20, 0, 0, 0);
                tb.FontWeight = FontWeights.Bold;

                Image img = new Image();
                // Pack URI to an image resource compiled into the widget assembly.
                img.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/DragPreview_error.png", UriKind.RelativeOrAbsolute));
                img.Width = 29;
                img.Height = 29;

                img.VerticalAlignment = VerticalAlignment.Center;
                img.HorizontalAlignment = HorizontalAlignment.Left;

                Grid innerGrid = new Grid();
                rootGrid.Children.Add(tb);
                rootGrid.Children.Add(img);

                border.Child = innerGrid;

                // The VisualBrush paints the border as the grid's background, so the border is
                // never part of the visual tree, and the text and icon sit on top of it as the
                // grid's children.
                rootGrid.Background = new VisualBrush(border);
                rootGrid.Width = item.ActualWidth;
                rootGrid.Height = arrow.ActualHeight;

            }
            else
            {
                Border border = new Border();
                border.BorderThickness = new Thickness(1.0);
                border.BorderBrush = new SolidColorBrush(Color.FromArgb(153, 102, 108, 133));
                border.Background = new SolidColorBrush(Color.FromArgb(102, 203, 220, 250));
                border.Width = item.ActualWidth;
                border.Height = item.ActualHeight;

                TextBlock tb = new TextBlock();
                // Channel rows show the Title in normal weight, while group rows use the bold
                // Name.
                tb.Text = (item.Content as PodCastChannelInfo).Title;
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Margin = new Thickness(20, 0, 0, 0);

                Image img = new Image();
                img.Source = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/DragPreview_error.png", UriKind.RelativeOrAbsolute));
                img.Width = 29;
                img.Height = 29;

                img.VerticalAlignment = VerticalAlignment.Center;
                img.HorizontalAlignment = HorizontalAlignment.Left;

                Grid innerGrid = new Grid();
                rootGrid.Children.Add(tb);
                rootGrid.Children.Add(img);

                border.Child = innerGrid;

                rootGrid.Background = new VisualBrush(border);
                rootGrid.Width = item.ActualWidth;
                rootGrid.Height = item.ActualHeight;
            }

            return rootGrid;
        }
    }
}
