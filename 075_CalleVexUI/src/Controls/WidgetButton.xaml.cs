/*
 * A button that opens a widget through the injected IWidgetManager and tracks the widget's
 * lifetime in IsRunning and IsMinimized. A click pops the widget up by WidgetNamespace. When no
 * widget was held before, the click also subscribes to the widget's SubFrame close and minimize
 * events. Closing clears the held widget, so the next click subscribes again to whatever widget is
 * then returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for WidgetButton.xaml
    /// </summary>
    public partial class WidgetButton : UserControl
    {
        private WidgetBase _widget;
        public IWidgetManager _widgetManager;

        public WidgetButton(IWidgetManager widgetManager)
        {
            InitializeComponent();

            this.IsMinimized = false;
            this.IsRunning = false;
            _widget = null;
            _widgetManager = widgetManager;
        }

        public bool IsMinimized { get; set; }
        public bool IsRunning { get; set; }
        public string WidgetNamespace { get; set; }
        public SubFrame WidgetSubFrame { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Handlers are attached only when no widget was held before this click, so repeated
            // clicks on a live widget add no duplicate subscriptions.
            bool IsNeedAttach = _widget == null ? true : false;

            // If PopupWidget returns null, the held widget is dropped and IsRunning and
            // IsMinimized keep their previous values.
            _widget = _widgetManager.PopupWidget(WidgetNamespace);

            if (_widget != null)
            {
                if (IsNeedAttach)
                {
                    _widget.MainSubFrame.SubFrameClose += OnSubFrameClose;
                    _widget.MainSubFrame.SubFrameMinimize += OnSubFrameMinimize;
                }

                this.IsRunning = true;
                this.IsMinimized = false;

            }
        }

        private void OnSubFrameClose(object obj, EventArgs args)
        {
            MessageBox.Show(WidgetNamespace + " : closed");
            // Clearing the reference makes the next click re-attach handlers to the newly popped
            // widget.
            _widget = null;
            this.IsRunning = false;
        }

        private void OnSubFrameMinimize(object obj, EventArgs args)
        {
            MessageBox.Show(WidgetNamespace + " : minimized");
            this.IsMinimized = true;

        }
    }
}
