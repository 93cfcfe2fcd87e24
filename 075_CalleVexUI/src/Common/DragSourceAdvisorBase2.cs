/*
 * Base class for the dragging side of a drag and drop. Subclasses decide which elements may be
 * dragged and what happens when the drag ends. The shared members here filter the mouse press,
 * decide when a movement counts as a drag, package the payload and build a faint not-drop image.
 * The payload is stored under the format named by SourceWidgetName. Its default matches the
 * default format that DropTargetAdvisorBase checks for. StartDrag is an empty hook that subclasses
 * may override.
 */
namespace CalleVex.UI.Common
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Resources;
    using System.Reflection;
    using System.Windows.Automation.Peers;
    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Controls;
    using CalleVex.Common.Util;

    public abstract class DragSourceAdvisorBase2
    {
        /// <summary>
        /// GetDataObject uses this as the data format key; a null or empty name makes GetDataObject
        /// return a DataObject with no data in it.
        /// </summary>
        private string sourceWidgetName = "SampleFormat";
        
        /// <summary>
        /// CanDraggable checks whether this element is a MultiDragListView, and IsPartOfAdvisorUI
        /// compares mapped elements against it.
        /// </summary>
        public virtual UIElement AdvisorUI { get; set; }

        public virtual UIElement DragedSourceUI { get; set; }

        /// <summary>
        /// Both copy and move are offered by default; subclasses may narrow the set.
        /// </summary>
        public virtual DragDropEffects SupportedEffects
        {
            get
            {
                return DragDropEffects.Copy | DragDropEffects.Move;
            }
        }

        public virtual string SourceWidgetName
        {
            get
            {
                return this.sourceWidgetName;
            }

            set
            {
                this.sourceWidgetName = value;
            }
        }

        public abstract void FinishDrag(DraggedData2 draggedElt, DragDropEffects finalEffects);

        public abstract bool IsDraggable(UIElement source, UIElement dragElt);

        /// <summary>
        /// Stores draggedData under the SourceWidgetName format, so a drop target must query that
        /// same format name to read it back; uiElement is not used here.
        /// </summary>
        public virtual DataObject GetDataObject(UIElement uiElement, DraggedData2 draggedData)
        {
            DataObject obj = new DataObject();
            if (!string.IsNullOrEmpty(this.sourceWidgetName))
            {
                obj.SetData(this.sourceWidgetName, draggedData);
            }
            return obj;
        }

        /// <summary>
        /// Reports a drag once the pointer has moved farther than the system minimum on either
        /// axis. The test is strictly greater, so a move of exactly the minimum does not count. For
        /// example, with a horizontal minimum of 4, moving from (10,10) to (15,11) gives a 5-pixel
        /// horizontal move and returns true.
        /// </summary>
        public virtual bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            bool isMoveOverHorizontalDragDistance = 
                Math.Abs(currentMousePoint.X - dragStartPoint.X)
                > SystemParameters.MinimumHorizontalDragDistance;

            bool isMoveOverVerticalDragDistance = 
                Math.Abs(currentMousePoint.Y - dragStartPoint.Y)
                > SystemParameters.MinimumVerticalDragDistance;

            return isMoveOverHorizontalDragDistance || isMoveOverVerticalDragDistance;
        }
        
        /// <summary>
        /// Walks up from the event's original source and refuses the drag when the press lands
        /// inside an EditableTextBlock in edit mode, a ScrollBar or a GridView header row.
        /// </summary>
        public virtual bool CanDraggable(MouseButtonEventArgs e)
        {
            bool isDrag = true;

            var edittextBlock = 
                VisualTreeSearch.FindParentControlOfType(e.OriginalSource, 
                    typeof(EditableTextBlock)) as EditableTextBlock;
            if (edittextBlock != null && edittextBlock.IsInEditMode)
            {
                isDrag = false;
            }

            var scrollBar = 
                VisualTreeSearch.FindParentControlOfType(e.OriginalSource, 

                typeof(ScrollBar)) as ScrollBar;
            if (scrollBar != null)
            {
                isDrag = false;
            }

            GridViewHeaderRowPresenter headerRow = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (headerRow != null)
            {
                isDrag = false;
            }

            // When the advisor's UI is a MultiDragListView, its IsSelecting flag alone decides the
            // result and the checks above do not apply.
            MultiDragListView _listBox = AdvisorUI as MultiDragListView;

            if (_listBox != null)
            {
                return !_listBox.IsSelecting;
            }

            return isDrag;
        }

        /// <summary>
        /// Paints the not-drop image from DragHelper into a rectangle at 20% opacity, sized from
        /// its Width and Height read through reflection. The rectangle is not hit-testable, so it
        /// does not take mouse hit tests under the pointer. itemCountVisibility is passed through
        /// to DragHelper.
        /// </summary>
        public virtual UIElement GetNotDropVisualFeedback(DraggedData2 draggedData, Visibility itemCountVisibility)
        {
            if (draggedData == null)
            {
                throw new ArgumentNullException("draggedData");
            }
            
            FrameworkElement element = DragHelper.GetNotDropImage(draggedData, itemCountVisibility);

            Type type = element.GetType();

            return new Rectangle
            {
                Width = (double)type.GetProperty("Width").GetValue(element, null),
                Height = (double)type.GetProperty("Height").GetValue(element, null),
                Fill = new VisualBrush(element),
                Opacity = 0.2,
                IsHitTestVisible = false
            };
        }

        /// <summary>
        /// Same as the overload above, but without an item-count visibility argument.
        /// </summary>
        public virtual UIElement GetNotDropVisualFeedback(DraggedData2 draggedData)
        {
            if (draggedData == null)
            {
                throw new ArgumentNullException("draggedData");
            }

            FrameworkElement element = DragHelper.GetNotDropImage(draggedData);


            Type type = element.GetType();

            return new Rectangle
            {
                Width = (double)type.GetProperty("Width").GetValue(element, null),
                Height = (double)type.GetProperty("Height").GetValue(element, null),
                Fill = new VisualBrush(element),
                Opacity = 0.2,
                IsHitTestVisible = false
            };
        }

        public virtual void StartDrag(DraggedData2 draggedElt)
        {
        }

        /// <summary>
        /// True only when the DragDropManager2 mapper links source to an advisor UI and that UI is
        /// this advisor's AdvisorUI; an unmapped source gives false.
        /// </summary>
        protected bool IsPartOfAdvisorUI(UIElement source)
        {
        	UIElement advisorUI = DragDropManager2.SouceUIDragUIMapper.GetSourceAdvisorUI(source);
        	if(advisorUI == null)
        	{
        		return false;
        	}
            return object.Equals(this.AdvisorUI, advisorUI);
        }
    }
}
