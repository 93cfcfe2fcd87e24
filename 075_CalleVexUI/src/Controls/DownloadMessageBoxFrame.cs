/*
 * Keeps a message-box frame alive and switches it between visible and collapsed instead of closing
 * it, so the same frame can be shown again. When loaded it shows itself only if its owner is a
 * DataTransferWindow and collapses otherwise; a one-shot timer then reapplies the visibility
 * stored in _isVisible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CalleVex.UI.Controls
{
    public class DownloadMessageBoxFrame : MessageBoxFrame
    {
        private bool _isVisible;
        private bool _isStartShow;
        private DispatcherTimer _visibleTimer;

        public DownloadMessageBoxFrame(UIElement mainUI, string title)
            : base(mainUI, title)
        {
            if (mainUI is DataTransferWindow)
            {
                _isStartShow = true;
            }

            Loaded += OnLoaded;
            Closed += new SubFrameCloseEventHandler(OnClosed);
        }

        /// <summary>
        /// Collapses the frame instead of closing it, and returns false without changing anything
        /// when CanHide refuses.
        /// </summary>
        public override bool Close()
        {
            if (CanHide() == false)
            {
                return false;
            }

            Visibility = Visibility.Collapsed;
            _isVisible = false;
            return true;
        }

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

            // The timer stops on its first tick, so the stored visibility is reapplied only once,
            // about 10 ms after loading.
            _visibleTimer = new DispatcherTimer();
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
                Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clears the popup flag that OnLoaded set.
        /// </summary>
        private void OnClosed(object sender, SubFrameCloseEventArgs args)
        {
            _isPopuped = false;
        }
    }
}
