/*
 * Event data carrying one free-form string option, null unless set.
 */
using System;

namespace CalleVex.UI.Controls
{
    public class SubFrameEventArgs : EventArgs
    {
        public string EventOption { get; set; }
    }
}
