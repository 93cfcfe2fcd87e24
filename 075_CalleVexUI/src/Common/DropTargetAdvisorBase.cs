/*
 * Base class for the receiving side of a drag and drop. It accepts a data object only if the
 * object carries the format named by SupportedFormat. It builds a see-through preview of the
 * dragged element and leaves the drop handling to OnDropCompleted in subclasses.
 */
namespace CalleVex.UI.Common
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Controls;
    using System.Resources;
    using System.Reflection;
    using System.Windows.Automation.Peers;
    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Controls;

    public abstract class DropTargetAdvisorBase
    {
        private string supportedFormat = "SampleFormat";

        public abstract void OnDropCompleted(IDataObject obj, Point dropPoint);

        public virtual UIElement TargetUI { get; set; }

        public virtual string SupportedFormat
        {
            get
            {
                return this.supportedFormat;
            }
            set
            {
                this.supportedFormat = value;
            }
        }

        /// <summary>
        /// Checks the format only; the payload itself is not inspected.
        /// </summary>
        public virtual bool IsValidDataObject(IDataObject obj)
        {
            return obj.GetDataPresent(this.supportedFormat);
        }

        /// <summary>
        /// Returns null when the payload under SupportedFormat is not a DraggedData or has no
        /// Element. Otherwise it returns a copy at 70% opacity that is not hit-testable, sized from
        /// the element's Width and Height read through reflection.
        /// </summary>
        public virtual UIElement GetVisualFeedback(IDataObject obj)
        {
            DraggedData data = obj.GetData(this.SupportedFormat) as DraggedData;
            if (data == null)
            {
                return null;
            }
            UIElement element = data.Element;
            if (element == null)
            {
                return null;
            }
            Type type = element.GetType();
            if (type == null)
            {
                return null;
            }
            return new Rectangle
            {
                Width = (double)type.GetProperty("Width").GetValue(element, null),
                Height = (double)type.GetProperty("Height").GetValue(element, null),
                Fill = new VisualBrush(element),
                Opacity = 0.7,
                IsHitTestVisible = false
            };
        }

    }
}
