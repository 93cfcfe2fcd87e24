/*
 * Gives a WPF ScrollViewer drag-and-coast scrolling, driven by a 20 ms DispatcherTimer that starts
 * in the constructor and runs until Dispose. While the viewer holds mouse capture, each tick
 * stores the pointer's movement since the previous tick as the velocity. After capture ends, each
 * tick scrolls to ScrollTarget, moves the target by that velocity and slows it, until the velocity
 * is too small.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    public class ScrollHandler : IDisposable
    {
        private bool _isScrolling = false;
        private Point scrollTarget;
        private Point previousPoint;
        private Vector velocity;
        private ScrollViewer scroller;
        private DispatcherTimer scrollTimer; 
        public bool IsScrolling
        {
            get
            {
                return this._isScrolling;
            }
            set
            {
                this._isScrolling = value;
            }
        }

        public Point ScrollTarget
        {
            get
            {
                return this.scrollTarget;
            }
            set
            {
                this.scrollTarget = value;
            }
        }

        public void StopScrolling()
        {
            // A zero velocity fails the minimum check on the next uncaptured tick, which ends
            // coasting and clears IsScrolling.
            velocity = new Vector(0, 0);
        }

        public void Dispose()
        {
            scrollTimer.Stop();
        }

        public ScrollHandler(ScrollViewer scroller)
        {
            this.scroller = scroller;
            scrollTimer = new DispatcherTimer();
            scrollTimer.Interval = new TimeSpan(0, 0, 0, 0, 20); // 50fps
            scrollTimer.Tick += new EventHandler(ScrollingTimerTick);
            scrollTimer.Start();
        }

        private void ScrollingTimerTick(object sender, EventArgs e)
        {
                if (this.scroller.IsMouseCaptured)
                {
                    Point currentPoint = Mouse.GetPosition(scroller);
                    // Previous minus current, so moving the pointer down 10 px gives a velocity Y
                    // of -10, lowering the offset so content follows the pointer.
                    velocity = previousPoint - currentPoint;
                    previousPoint = currentPoint;

                    _isScrolling = false;
                }
                else
                {
                    // A velocity of 10, cut by 5% per tick, falls to 1 or below after about 45
                    // ticks, roughly 0.9 s of coasting.
                    if (velocity.Length > 1) // Minimum velocity
                    {
                        // The viewer goes to the target before it advances, so the applied offset
                        // trails the target by one tick's velocity.
                        scroller.ScrollToHorizontalOffset(ScrollTarget.X);
                        scroller.ScrollToVerticalOffset(ScrollTarget.Y);
                        scrollTarget.X += velocity.X;
                        scrollTarget.Y += velocity.Y;
                        velocity *= 0.95; // Deceleration
                        _isScrolling = true;
                    }
                    else
                    {
                        _isScrolling = false;
                    }
                }
        }
    }
}
