/*
 * Supplies the drag behaviour for a WPF list of podcast channels. IsDraggable accepts a
 * ListViewItem source, remembering it, or any ContentControl drag element. GetDataObject then
 * packs the selected channels of the item's parent ListView into the DraggedData and wraps it in a
 * DataObject under SupportedFormat. GetNotDropVisualFeedback builds a small preview that shows how
 * many items are dragged, and FinishDrag clears the remembered item.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.Widget.PodCast
{
    /// <summary>
    /// ChannelListDragSourceAdvisor Class.
    /// </summary>
    public class ChannelListDragSourceAdvisor : DragSourceAdvisorBase
    {
        #region Fields (1) 

        /// <summary>
        /// Holds the ListViewItem that IsDraggable accepted; FinishDrag resets it to null when the
        /// drag ends.
        /// </summary>
        private ListViewItem _dragElement;

        #endregion Fields 

        #region Methods (4) 


        // Public Methods (3) 

        /// <summary>
        /// Finishes the drag.
        /// </summary>
        /// <param name="draggedElt">The dragged elt.</param>
        /// <param name="finalEffects">The final effects.</param>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            // finishing a drag only releases the dragged element
            _dragElement = null;
        }

        /// <summary>
        /// Determines whether the specified source is draggable.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dragElt">The drag elt.</param>
        /// <returns>
        /// 	<c>true</c> if the specified source is draggable; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is ListViewItem)
            {
                // remember the list item that is dragged
                _dragElement = source as ListViewItem;
                return true;
            }

            // A source that is not a ListViewItem is still draggable when its drag element is a
            // ContentControl; in that case _dragElement keeps its previous value.
            return ((dragElt is ContentControl));
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <param name="uiElement">The UI elt.</param>
        /// <param name="draggedData">The dragged data.</param>
        /// <returns></returns>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is ListViewItem)
            {
                // Walks up the visual tree from the item to its ListView, so the drag carries the
                // whole selection, not only the row under the cursor.
                ListView listView = (ListView)VisualTreeSearch.FindByParentType(uiElement, typeof(ListView));
                ObservableCollection<PodCastChannelInfo> var = new ObservableCollection<PodCastChannelInfo>();

                // Each selected item is cast to PodCastChannelInfo; with three rows selected, the
                // collection holds three channels.
                foreach (PodCastChannelInfo info in listView.SelectedItems)
                {
                    var.Add(info);
                }

                draggedData.Data = var;
                draggedData.FileType = DragFileType.CategorieChannel;
            }

            // For elements other than a ListViewItem, the incoming draggedData is wrapped
            // unchanged.
            DataObject data = new DataObject();
            data.SetData(SupportedFormat, draggedData);
            return data;
        }

        /// <summary>
        /// Gets the not drop visual feedback.
        /// </summary>
        /// <param name="draggedData">The dragged data.</param>
        /// <returns></returns>
        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            if (draggedData == null)
                return null;

            // GetNotDropImage returns null when draggedData.Data is null, so no feedback is shown.
            FrameworkElement visualFeedback = GetNotDropImage(draggedData);
            if (visualFeedback == null)
                return null;

            Type visualType = visualFeedback.GetType();
            if (visualType == null)
                return null;

            return visualFeedback as UIElement;
        }

        #endregion Methods 

        #region Methods (1) 

        // Private Methods (1) 

        private FrameworkElement GetNotDropImage(DraggedData draggedData)
        {
            // Wrap all image and return to grid
            if (draggedData.Data != null)
            {
                // Children of a Grid draw in the order they are added, so the error badge lies
                // over the preview image and the count lies over both.
                Grid orgPanel = new Grid();

                Image image = new Image();
                image.Source = new BitmapImage(
                    new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/DragPreview.png",
                            UriKind.RelativeOrAbsolute));
                image.Width = 38;
                image.Height = 38;

                Image image2 = new Image();
                image2.Source = new BitmapImage(
                    new Uri("pack://application:,,,/CalleVex.Widget.PodCast;component/Images/DragPreview_error.png",
                            UriKind.RelativeOrAbsolute));
                image2.Width = 29;
                image2.Height = 29;
                // The 29x29 badge is anchored to the bottom-left corner of the 38x38 panel.
                image2.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                image2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;


                Grid grid = new Grid();
                grid.VerticalAlignment = VerticalAlignment.Top;
                grid.HorizontalAlignment = HorizontalAlignment.Right;
                grid.MinWidth = 12;
                // Places the count near the top-right corner: 6 units from the top and 7 from the
                // right edge.
                grid.Margin = new Thickness(0, 6, 7, 0);

                TextBlock text = new TextBlock();
                // Data must be an ICollection; otherwise the 'as' cast yields null and reading
                // Count throws. For three dragged channels the text is "3".
                text.Text = (draggedData.Data as System.Collections.ICollection).Count.ToString();
                text.Foreground = new SolidColorBrush(Colors.White);
                text.VerticalAlignment = VerticalAlignment.Center;
                text.HorizontalAlignment = HorizontalAlignment.Center;

                grid.Children.Add(text);



                orgPanel.Children.Add(image);
                orgPanel.Children.Add(image2);
                orgPanel.Children.Add(grid);

                // Fixes the panel to the base image's 38x38 size, so the badge and the count align
                // with that image's corners.
                orgPanel.Width = 38;
                orgPanel.Height = 38;

                return orgPanel;
            }

            return null;
        }

        #endregion Methods 

    }
}
