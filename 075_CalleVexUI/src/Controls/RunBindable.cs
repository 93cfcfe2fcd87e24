/*
 * Adds a BoundText dependency property to a document Run and copies each change of it into the
 * Run's Text, so inline text can follow a binding.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Documents;

namespace CalleVex.UI.Controls
{
    public class RunBindable : Run
    {
        public static readonly DependencyProperty BoundTextProperty =
            DependencyProperty.Register("BoundText", typeof(string), typeof(RunBindable), new PropertyMetadata(onBoundTextChanged));

        static void onBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Run)d).Text = (string)e.NewValue;
        }

        public string BoundText
        {
            get { return (string)GetValue(BoundTextProperty); }
            set { SetValue(BoundTextProperty, value); }
        }
    }
}
