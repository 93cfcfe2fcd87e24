/*
 * A radio button with a string FilterTitle dependency property, styled by its own default style
 * instead of the RadioButton style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls
{
    public class FilterRadioButton : RadioButton
    {
        public static readonly DependencyProperty FilterTitleProperty;

        public string FilterTitle
        {
            get { return (string)GetValue(FilterTitleProperty); }
            set { SetValue(FilterTitleProperty, value); }
        }

        static FilterRadioButton()
        {
            // FilterTitle defaults to an empty string, and overriding DefaultStyleKey makes WPF
            // look up a theme style keyed by FilterRadioButton.
            PropertyMetadata metadata = new PropertyMetadata("");
            FilterTitleProperty = DependencyProperty.Register("FilterTitle", typeof(string), typeof(FilterRadioButton), metadata);
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterRadioButton),
                new FrameworkPropertyMetadata(typeof(FilterRadioButton)));
        }
    }
}
