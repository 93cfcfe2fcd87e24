/*
 * Drag source for widget icons. Only Buttons may start a drag, and the payload is the
 * WidgetIconCtrl's DataContext stored under "WidgetIconVM". The dragged element is hidden while
 * the drag runs and shown again when it finishes, whatever the drop effect.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Shapes;
using System;

namespace CalleVex.UI.Controls
{
    internal class WidgetDragSourceAdvisor : DragSourceAdvisorBase
    {
        public WidgetDragSourceAdvisor()
        {
            // Sets the base format key to the same string GetDataObject below writes under.
            SupportedFormat = "WidgetIconVM";
        }

        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            bool removed = false;

            // The element is made visible again for every outcome, including a cancelled drag or a
            // move.
            if (!removed && draggedElt.Element != null)
                draggedElt.Element.Visibility = Visibility.Visible;
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            Button button = dragElt as Button;
            return !(button == null);
        }

        /// <summary>
        /// Returns null for any element other than WidgetIconCtrl. It also overwrites
        /// draggedData.Data with the icon's DataContext, so the caller's object carries that view
        /// model afterwards.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if ((draggedData.Element) is WidgetIconCtrl)
            {
                draggedData.Data = ((WidgetIconCtrl)draggedData.Element).DataContext;
                DataObject data = new DataObject();
                data.SetData("WidgetIconVM", draggedData);
                return data;
            }

            return null;
        }

        public override void StartDrag(DraggedData draggedElt)
        {
            // Hidden, not Collapsed, so the icon's slot keeps its space in the layout during the
            // drag.
            if (draggedElt.Element != null)
                draggedElt.Element.Visibility = Visibility.Hidden;
        }

        public override UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            // Unlike the base version, null data throws instead of returning null. The image is
            // built with the item count hidden, and the result uses the fainter 0.2 opacity.
            if (draggedData == null)
                throw new ArgumentNullException("draggedData");

            FrameworkElement notDropElement = DragHelper.GetNotDropImage(draggedData, Visibility.Hidden);

            System.Type myElementType = notDropElement.GetType();

            return new Rectangle()
            {
                Width = (double)myElementType.GetProperty("Width").GetValue(notDropElement, null),
                Height = (double)myElementType.GetProperty("Height").GetValue(notDropElement, null),
                Fill = new VisualBrush(notDropElement),
                Opacity = 0.2,
                IsHitTestVisible = false
            };
        }

    }
}
