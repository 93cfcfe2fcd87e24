/*
 * Adds a BufferValue double dependency property to Slider so a template can bind a second value;
 * with no metadata it defaults to 0.0.
 */
using System.Windows.Controls;
using System.Windows;

namespace CalleVex.UI.Controls
{
    public class SliderBufferCtrl : Slider
    {
        public static readonly DependencyProperty BufferValueProperty =
        DependencyProperty.Register("BufferValue", typeof(double), typeof(SliderBufferCtrl), null);

        public double BufferValue
        {
            get { return (double)GetValue(BufferValueProperty); }
            set { SetValue(BufferValueProperty, value); }
        }
    }
}
