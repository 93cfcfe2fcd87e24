/*
 * Event data carrying a single settable WidgetNamespace string.
 */
using System;

namespace CalleVex.UI.Controls
{
    public class WidgetPopupEventArgs : EventArgs
    {
        public string WidgetNamespace { get; set; }
    }
}
