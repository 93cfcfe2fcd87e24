/*
 * Hides and shows a message box frame while keeping it open: Hide and Show toggle Visibility and
 * record the wanted state in _isVisible. On load the frame is marked popped up and shown. A
 * one-shot 10 ms timer then re-applies the recorded visibility after load-time processing. Closing
 * clears the popped-up flag.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace CalleVex.UI.Controls.PIMs
{
    public class PimsEzStartMessageBoxFrame : MessageBoxFrame
    {
        private bool _isVisible;
        private bool _isStartShow;
        private DispatcherTimer _visibleTimer;

        public PimsEzStartMessageBoxFrame(UIElement mainUI, string title)
            : base(mainUI, title)
        {
            _isStartShow = true;

            Loaded += OnLoaded;

            Closed += OnClosed;
        }

        /// <summary>
        /// Returns false and leaves the visibility unchanged when CanHide refuses.
        /// </summary>
        public bool Hide()
        {
            if (CanHide() == false)
            {
                return false;
            }

            Visibility = Visibility.Hidden;
            _isVisible = false;
            
            return true;
        }

        /// <summary>
        /// Besides making the frame visible, Show selects it and makes it movable.
        /// </summary>
        public void Show()
        {
            Visibility = Visibility.Visible;
            _isVisible = true;
            Select();
            IsMovable = true;

        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            _isPopuped = true;

            if (_isStartShow)
            {
                Show();
            }
            else
            {
                Close();
            }

            _visibleTimer = new DispatcherTimer();
            // The tick handler stops the timer, so it runs once; Hidden keeps the frame's layout
            // space, unlike Collapsed.
            _visibleTimer.Interval = TimeSpan.FromMilliseconds(10);
            _visibleTimer.Tick += OnVisibleTimer;
            _visibleTimer.Start();
        }

        private void OnVisibleTimer(object sender, EventArgs args)
        {
            _visibleTimer.Stop();

            if (_isVisible)
            {
                Visibility = Visibility.Visible;
            }
            else
            {
                Visibility = Visibility.Hidden;
            }
        }

        private void OnClosed(object sender, SubFrameCloseEventArgs args)
        {
            _isPopuped = false;
        }
    }
}
