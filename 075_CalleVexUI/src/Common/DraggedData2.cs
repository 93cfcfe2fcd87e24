using System.Windows;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Data shared between the drag source and the drop target
    /// </summary>
    public class DraggedData2
    {
        /// <summary>
        /// Internal so that only this assembly can set the element that owns the drag.
        /// </summary>
        internal UIElement AdvisorElement;

        /// <summary>
        /// Name of the widget that started the drag, for use by the drop target.
        /// </summary>
        public string SourceWidgetName { get; set; }
        public DraggedItemCollection DraggedItems { get; set; }
    }
}
