/*
 * Event data carrying a WPF Size, given at construction and settable afterwards.
 */
using System;
using System.Windows;

namespace CalleVex.UI.Controls
{
    public class MainCanvasSizeEventArgs : EventArgs
    {
        public Size NewSize { get; set; }

        public MainCanvasSizeEventArgs(Size mainCanvasSize) { NewSize = mainCanvasSize; }
    }
}
