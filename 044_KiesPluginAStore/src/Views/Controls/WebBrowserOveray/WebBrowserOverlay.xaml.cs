/*
 * Keeps a separate top-level window, holding the WebBrowser from its XAML, laid over a placement
 * element inside a KiesPopupFrame. The constructor finds the enclosing frame and makes it the
 * owner once the frame is visible. It subscribes to the frame's moves, the target's size changes
 * and the popup root's render transform changes. Each of these calls OnSizeLocationChanged, which
 * converts the target's position and size to device pixels and screen coordinates and moves the
 * native window through the Win32 helpers. Closing this window also closes its owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using System.Windows.Interop;

namespace Kies.Plugin.AStore.Views.Controls.WebBrowserOveray
{
    /// <summary>
    /// WebBrowserOverlay.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WebBrowserOverlay : Window
    {       
        private FrameworkElement _placementTarget;
        public WebBrowser WebBrowser 
        {
            get { return this._wb; }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // The owner is closed only when the close was not cancelled. That close is queued on
            // the dispatcher, so it runs after this closing handler has returned.
            if (e.Cancel == false)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Owner.Close();
                }));
            }
        }

        public WebBrowserOverlay(FrameworkElement placementTarget)
        {
            InitializeComponent();

            // The window starts at zero size; its real bounds come from the first
            // OnSizeLocationChanged call.
            this.Width = 0;
            this.Height = 0;
            this._placementTarget = placementTarget;

            if (_placementTarget != null)
            {
                DependencyPropertyChangedEventHandler handler = null;

                KiesPopupFrame owner = VisualTreeSearch.FindParentControlOfType(_placementTarget, typeof(KiesPopupFrame)) as KiesPopupFrame;
                ContentControl popupRoot = VisualTreeSearch.GetDescendantByType(owner, typeof(ContentControl)) as ContentControl;
                if (owner != null)
                {
                    if (popupRoot != null)
                    {
                        popupRoot.RenderTransform.Changed += (a, b) => { this.OnSizeLocationChanged(); };
                    }
                    owner.LocationChanged += (a, b) => { this.OnSizeLocationChanged(); };
                    _placementTarget.SizeChanged += (a, b) => { this.OnSizeLocationChanged(); };

                    // If the frame is not yet visible, showing waits for its IsVisibleChanged
                    // event, so this window is shown only with a visible owner.
                    if (owner.IsVisible == true)
                    {
                        this.Owner = owner;
                        this.Show();
                    }
                    else
                    {
                        owner.IsVisibleChanged += handler = (a, b) =>
                        {
                            if (owner.IsVisible == true)
                            {
                                this.Owner = owner;
                                this.Show();
                            }
                        };
                    }
                }
            }
        }

        private void OnSizeLocationChanged()
        {
            // The position is taken relative to the owner in device-independent units and then
            // scaled. At a device scale of 1.5, a target at (100, 40) becomes (150, 60), and a
            // size of 200 by 100 becomes 300 by 150 pixels.
            Point absPos = _placementTarget.TranslatePoint(default(Point), Owner);
            Point absSize = new Point(_placementTarget.ActualWidth, _placementTarget.ActualHeight);

            HwndSource parentHwnd = PresentationSource.FromVisual(Owner) as HwndSource;
            if (parentHwnd != null)
            {
                var pt = parentHwnd.CompositionTarget.TransformToDevice;
                absPos = pt.Transform(absPos);
                absSize = parentHwnd.CompositionTarget.TransformToDevice.Transform(absSize);

                Win32.POINT absCoord = new Win32.POINT(absPos);
                // ClientToScreen turns the position in the owner's client area into screen
                // coordinates, which MoveWindow expects for a top-level window.
                Win32.ClientToScreen(parentHwnd.Handle, ref absCoord);

                Win32.POINT size = new Win32.POINT(absSize);
                HwndSource thisHwnd = PresentationSource.FromVisual(this) as HwndSource;

                // Nothing moves unless both windows have an HwndSource.
                if (thisHwnd != null)
                {
                    HwndSource hs = thisHwnd;
                    Win32.MoveWindow(hs.Handle, absCoord.X, absCoord.Y, size.X, size.Y, true);
                }
            }
        }

    }

    

    internal static class Win32
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);


        /// <summary>
        /// Matches the layout of the native POINT structure: two 32-bit integers, X then Y.
        /// </summary>
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }

            public POINT(Point pt)
            {
                // Convert.ToInt32 rounds halves to the even number, so 2.5 becomes 2 and 3.5
                // becomes 4.
                this.X = Convert.ToInt32(pt.X);
                this.Y = Convert.ToInt32(pt.Y);
            }
        }
    }
}
