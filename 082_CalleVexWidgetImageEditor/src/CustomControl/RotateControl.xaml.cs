/*
 * A Grid that sits on a detailDrawingCanvas as a rotation handle and exposes two bubbling routed
 * events, AngleChanged and AngleChangedComplete. On mouse-up it releases the mouse, clears the
 * canvas's bRotating flag, raises AngleChangedComplete and restores the canvas's hand cursor.
 * RefreshPosition places the control centred above a given rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CalleVex.Widget.ImageEditor.CustomCanvas;
using CalleVex.Widget.ImageEditor.Helper;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// Interaction logic for RotateControl.xaml
    /// </summary>
    public partial class RotateControl : Grid
    {
        #region ROUTED EVENTS
        public event RoutedEventHandler AngleChanged
        {
           add { AddHandler(AngleChangedEvent, value); }
           remove { RemoveHandler(AngleChangedEvent, value); }
        }

        public event RoutedEventHandler AngleChangedComplete
        {
            add { AddHandler(AngleChangedCompleteEvent, value); }
            remove { RemoveHandler(AngleChangedCompleteEvent, value); }
        }

        /// <summary>
        /// Both events bubble, so an ancestor can handle them without holding a reference to this
        /// control.
        /// </summary>
        public static readonly RoutedEvent AngleChangedEvent = EventManager.RegisterRoutedEvent("AngleChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RotateControl));
        public static readonly RoutedEvent AngleChangedCompleteEvent = EventManager.RegisterRoutedEvent("AngleChangedComplete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RotateControl));


        #endregion


        public RotateControl()
        {
            this.InitializeComponent();
            this.PreviewMouseDown += new MouseButtonEventHandler(RotateControl_PreviewMouseDown);
            this.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(RotateControl_PreviewMouseMove);
            this.PreviewMouseUp += new MouseButtonEventHandler(RotateControl_PreviewMouseUp);
        }

        /// <summary>
        /// Does nothing unless the parent is a detailDrawingCanvas.
        /// </summary>
        private void RotateControl_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            detailDrawingCanvas canvas = this.Parent as detailDrawingCanvas;
            if (canvas == null)
                return;

            this.ReleaseMouseCapture();
            canvas.bRotating = false;
            this.RaiseEvent(new RoutedEventArgs(AngleChangedCompleteEvent,this));
            this.Cursor = canvas.MainUI.ImageCanvas.HandCursor;
        }

        private void RotateControl_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            detailDrawingCanvas canvas = this.Parent as detailDrawingCanvas;
        }

        private void RotateControl_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            detailDrawingCanvas canvas = this.Parent as detailDrawingCanvas;            
        }

        /// <summary>
        /// Centres the control horizontally on rcInit and sets its top to minus its own height, so
        /// its bottom edge meets y 0. For example, Left 10, Width 200 and ActualWidth 40 give a
        /// left of 10 + 100 - 20 = 90. ActualWidth and ActualHeight are only meaningful after
        /// layout.
        /// </summary>
        public void RefreshPosition(Rect rcInit)
        {
            Canvas.SetLeft(this, rcInit.Left + rcInit.Width / 2 - ActualWidth / 2);
            Canvas.SetTop(this, -ActualHeight);
        }
    }
}
