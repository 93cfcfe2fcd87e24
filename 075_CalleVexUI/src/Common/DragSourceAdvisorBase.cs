/*
 * Base class for a drag source: it packs the dragged data into a DataObject under one format name,
 * decides when pointer movement counts as a drag, rejects mouse presses on certain controls, and
 * builds faded "cannot drop" images. Subclasses must supply IsDraggable and FinishDrag, and may
 * override StartDrag, which does nothing here. SupportedFormat is the key GetDataObject stores the
 * data under, so a receiver has to ask for the same string to read it back.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    public abstract class DragSourceAdvisorBase
    {
        /// <summary>
        /// Default format key, used until a subclass or caller assigns SupportedFormat.
        /// </summary>
        private string supportedFormat ="SampleFormat";

        public virtual UIElement SourceUI { get; set; }
        public virtual DragDropEffects SupportedEffects { get { return DragDropEffects.Copy | DragDropEffects.Move; } }

        public virtual string SupportedFormat
        {
            get { return supportedFormat; }
            set { supportedFormat = value; }
        }

        /// <summary>
        /// uiElement에 대응하는 데이터 오브젝트를 생성해 돌려준다
        /// </summary>
        public virtual DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            // If the format has been set to null, the DataObject comes back empty and carries no
            // data.
            DataObject data = new DataObject();
            if (supportedFormat != null)
                data.SetData(supportedFormat, draggedData);

            return data;
        }
        public abstract void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects);
        public virtual bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            // Each axis is compared with the system minimum drag distance, and the test is
            // strictly greater. If the horizontal minimum were 4, a move of 5 px would count as a
            // drag on its own, while a move of exactly 4 px would not.
            bool xDragArea = System.Math.Abs(currentMousePoint.X - dragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance;
            bool yDragArea = System.Math.Abs(currentMousePoint.Y - dragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance;

            return (xDragArea || yDragArea);
        }
        public abstract bool IsDraggable(UIElement source, UIElement dragElt);

        /// <summary>
        /// A press may start a drag unless its original source sits inside any of these: an element
        /// named "PART_Corner", an EditableTextBlock in edit mode, a ScrollBar, or a grid view
        /// header row. All four tests always run, and any match makes the result false.
        /// </summary>
        public virtual bool CanDraggable(MouseButtonEventArgs e)
        {
            bool bReturn = true;
            object cornerControl = VisualTreeSearch.FindParentControlByName(e.OriginalSource, "PART_Corner");
            if (cornerControl != null)
                bReturn = false;

            EditableTextBlock editControl = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
            if (editControl != null && editControl.IsInEditMode)
                bReturn = false;

            ScrollBar scrollControl = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ScrollBar)) as ScrollBar;
            if (scrollControl != null)
                bReturn = false;

            GridViewHeaderRowPresenter headerControl = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (headerControl != null)
                bReturn = false;

            return bReturn;
        }

        /// <summary>
        /// Returns null if there is no data or no image. Otherwise it reads Width and Height
        /// through reflection, paints a rectangle of that size with the image, and makes it not
        /// hit-testable so it never catches the mouse under the pointer. This overload uses opacity
        /// 0.2; the one without a visibility argument uses 0.6.
        /// </summary>
        public virtual UIElement GetNotDropVisualFeedback(DraggedData draggedData, Visibility itemCountVisibility)
        {
            if (draggedData == null)
                return null;

            FrameworkElement notDropElement = DragHelper.GetNotDropImage(draggedData, itemCountVisibility);
            if (notDropElement == null)
                return null;

            System.Type myElementType = notDropElement.GetType();
            if (myElementType == null)
                return null;


            return new Rectangle()
            {
                Width = (double)myElementType.GetProperty("Width").GetValue(notDropElement, null),
                Height = (double)myElementType.GetProperty("Height").GetValue(notDropElement, null),
                Fill = new VisualBrush(notDropElement),
                Opacity = 0.2,
                IsHitTestVisible = false
            };
        }

        /// <summary>
        /// Same as the overload above, but it uses DragHelper's default image and a stronger
        /// opacity of 0.6.
        /// </summary>
        public virtual UIElement GetNotDropVisualFeedback(DraggedData draggedData)
        {
            if (draggedData == null)
                return null;

            FrameworkElement notDropElement = DragHelper.GetNotDropImage(draggedData);
            if (notDropElement == null)
                return null;

            System.Type myElementType = notDropElement.GetType();
            if (myElementType == null)
                return null;


            return new Rectangle()
            {
                Width = (double)myElementType.GetProperty("Width").GetValue(notDropElement, null),
                Height = (double)myElementType.GetProperty("Height").GetValue(notDropElement, null),
                Fill = new VisualBrush(notDropElement),
                Opacity = 0.6,
                IsHitTestVisible = false
            };
        }

        public virtual void StartDrag(DraggedData draggedElt) { }

    }
}
