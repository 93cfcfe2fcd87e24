/*
 * Makes a WPF Slider jump straight to the pointer instead of stepping toward it. Left-button
 * presses, drags with the left button held, and releases when controlType is VOLUME each turn the
 * pointer's X offset into a value. The value is in proportion to Maximum over ActualWidth, is set
 * as Value, and the event then goes on to the base Slider.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.ContentsManager.Controls
{
    public class RatingSlider : Slider
    {
        public enum ControlType { DEFAULT = 0, VOLUME };

        /// <summary>
        /// Holds a ControlType value as an int; only VOLUME changes behaviour, by also setting
        /// Value on release.
        /// </summary>
        public int controlType = (int)ControlType.DEFAULT;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point ptCurrentPoint = e.GetPosition(this);
                // E.g. X=50, Maximum=10, ActualWidth=200 gives 2.5, which Math.Round rounds to
                // even, so Value becomes 2; Minimum plays no part in the mapping.
                int iSelectValue = (int)Math.Round(ptCurrentPoint.X * this.Maximum / this.ActualWidth, 0);
                this.Value = iSelectValue;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Point ptCurrentPoint = e.GetPosition(this);
            int iSelectValue = (int)Math.Round(ptCurrentPoint.X * this.Maximum / this.ActualWidth, 0);
            this.Value = iSelectValue;

            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {

            if (controlType == (int)ControlType.VOLUME)
            {
                System.Windows.Point ptCurrentPoint = e.GetPosition(this);
                int iSelectValue = (int)Math.Round(ptCurrentPoint.X * this.Maximum / this.ActualWidth, 0);
                this.Value = iSelectValue; 
            }

            base.OnMouseLeftButtonUp(e);
        }        
    

    }
}
