/*
 * A Slider that jumps straight to the pointer instead of stepping toward it. A press, a drag with
 * the left button held, and a release when controlType is 1 each map the pointer's X offset to a
 * whole value proportional to Maximum over the rendered width. Each handler then passes the event
 * on to the base Slider.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.UI.Controls
{
    public class RatingSlider : Slider
    {
        public enum ControlType
        {
            DEFAULT, VOLUME
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(this);
                // The mapping uses only Maximum and the width, so the left edge is 0. For example,
                // Maximum 100 and ActualWidth 200 with the pointer at X 51 gives Math.Round(25.5)
                // = 26, since halves round to the even neighbour.
                int correctValue = (int)System.Math.Round(p.X * this.Maximum / this.ActualWidth);
                this.Value = correctValue;
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(this);
            int correctValue = (int)System.Math.Round(p.X * this.Maximum / this.ActualWidth);
            this.Value = correctValue;
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Only the value 1 changes behaviour: it makes a button release snap the value too.
        /// </summary>
        public int controlType = 0;

        /// <summary>
        /// The kinds that callers store in controlType: the lyrics editor's volume slider has the
        /// VOLUME behaviour.
        /// </summary>
        public enum enumControlType { Default = 0, LyricsEdit = 1 }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (controlType == 1)
            {
                Point p = e.GetPosition(this);
                int correctValue = (int)System.Math.Round(p.X * this.Maximum / this.ActualWidth);
                this.Value = correctValue;
            }
            base.OnMouseLeftButtonUp(e);
        }
    }
}
