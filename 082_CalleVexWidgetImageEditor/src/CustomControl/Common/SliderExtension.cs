using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.ImageEditor.CustomControl.Common
{
    public static class SliderExtension
    {
        public static int GetValue(this Slider slider)
        {
            // Rounds away from zero: 2.5 becomes 3 and -2.5 becomes -3.
            return (int)Math.Round(slider.Value, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Only Left and Right change the value; other keys are ignored, and the event is not
        /// marked handled.
        /// </summary>
        private static void ProcessKey(this Slider slider, KeyEventArgs keyEvent, Func<double, double> precision, double delta)
        {
            switch (keyEvent.Key)
            {
                case Key.Left:
                    // Rounding is applied to the value, the delta and the result. With integer
                    // rounding, 3.4 and Right with delta 1 gives 3 + 1 = 4.
                    slider.Value = precision(precision(slider.Value) - precision(delta));
                    break;

                case Key.Right:
                    slider.Value = precision(precision(slider.Value) + precision(delta));
                    break;
            }
        }
         
        /// <summary>
        /// Process key event (right, left keys) for slider with integer precision
        /// </summary>
        public static void ProcessKey(this Slider slider, KeyEventArgs keyEvent, int delta)
        {
            ProcessKey(slider, keyEvent, param => Math.Round(param, 0, MidpointRounding.AwayFromZero), delta);
        }

        /// <summary>
        /// Process key event (right, left keys) for slider with double precision
        /// </summary>
        public static void ProcessKey(this Slider slider, KeyEventArgs keyEvent, double delta)
        {
            ProcessKey(slider, keyEvent, param => param, delta);
        }

        /// <summary>
        /// Process key event (right, left keys) for slider with default precision
        /// </summary>
        public static void ProcessKey(this Slider slider, KeyEventArgs keyEvent)
        {
            // Default step is 1 with no rounding.
            ProcessKey(slider, keyEvent, param => param, 1);
        }
    }    
}
