/*
 * Decides whether a drag payload can be dropped on a target and builds a half-transparent preview
 * of it. A payload is accepted when it carries data under SourceWidgetName or under any name in
 * the comma-separated SourceWidgetNames list. GetDraggedData checks those names in that order,
 * returns the first hit as DraggedData2 and records the matching name in CurrentDragSourceFormat
 * for subclasses. GetVisualFeedback builds on GetDraggedData, and subclasses finish the drop in
 * OnDropCompleted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

namespace CalleVex.UI.Common
{
    public abstract class DropTargetAdvisorBase2
    {
        /// <summary>
        /// Single format name that is checked before formatList, both when validating and when
        /// extracting data.
        /// </summary>
        private string sourceWidgetName = @"SampleFormat";
        /// <summary>
        /// Only the SourceWidgetNames setter builds this list; until then it stays null, and the
        /// null checks below skip it.
        /// </summary>
        protected List<string> formatList;

        /// <summary>
        /// Reset to null at the start of every GetDraggedData call and then set to the format that
        /// matched, so it stays null when nothing matched.
        /// </summary>
        protected string CurrentDragSourceFormat;

        public abstract void OnDropCompleted(IDataObject obj, Point dropPoint);

        protected DropTargetAdvisorBase2()
        {
        }

        public List<string> FormatList { get { return this.formatList; } }

        public string SourceWidgetNames
        {
            set
            {
                sourceWidgetNames = value;
                // Split keeps entries verbatim: "A,B" gives ["A","B"], but "A, B" gives ["A","
                // B"], and the leading space stops it matching format "B". The value must not be
                // null, or Split throws.
                formatList = new List<string>(this.sourceWidgetNames.Split(','));
            }
            get
            {
                return this.sourceWidgetNames;
            }
        }
        private string sourceWidgetNames;

        public virtual UIElement AdvisorUI { get; set; }
        public virtual UIElement DropTargetUI { get; set; }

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

        /// <summary>
        /// Uses the same check order as GetDraggedData, so a payload accepted here is one
        /// GetDraggedData can find a format for.
        /// </summary>
        public virtual bool IsValidDataObject(IDataObject obj)
        {
            if (obj.GetDataPresent(SourceWidgetName))
                return true;
            if (this.formatList != null)
            {
                foreach (var format in this.formatList)
                {
                    if (obj.GetDataPresent(format))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public virtual UIElement GetVisualFeedback(IDataObject obj)
        {
            DraggedData2 draggedData = this.GetDraggedData(obj);
            FrameworkElement draggedElement = DragHelper.GetDragImage(draggedData);

            Type eleType = draggedElement.GetType();
            // Sizes the preview from the dragged element's Width and Height, read by reflection,
            // so its type must expose public double properties with those names. It paints the
            // element through a VisualBrush at half opacity and turns off hit testing so the
            // preview does not take mouse input meant for the target beneath it.
            return new Rectangle() { Width = (double)eleType.GetProperty("Width").GetValue(draggedElement, null),
                Height = (double)eleType.GetProperty("Height").GetValue(draggedElement, null), Fill = new VisualBrush(draggedElement), Opacity = .5, IsHitTestVisible = false };
        }

        protected DraggedData2 GetDraggedData(IDataObject obj)
        {
            DraggedData2 draggedData;

            CurrentDragSourceFormat = null;
            if (obj.GetDataPresent(SourceWidgetName))
            {
                CurrentDragSourceFormat = SourceWidgetName;
                // The "as" cast gives null for a payload of another type, even though the format
                // matched and CurrentDragSourceFormat already holds its name.
                return obj.GetData(SourceWidgetName) as DraggedData2;
            }
            if (this.formatList != null)
            {
                // List order decides the result: the first listed format present in the payload
                // wins.
                foreach (var format in this.formatList)
                {
                    if (obj.GetDataPresent(format))
                    {
                        CurrentDragSourceFormat = format;
                        draggedData = obj.GetData(format) as DraggedData2;
                        return draggedData;
                    }
                }
            }

            return null;
        }
    }

    public class DraggedData
    {
        public UIElement SenderElement { get; set; }
        public UIElement Element { get; set; }
        public DragFileType FileType { get; set; }
        public object Data { get; set; }
        public int EMediaType { get; set; }
    }
}
