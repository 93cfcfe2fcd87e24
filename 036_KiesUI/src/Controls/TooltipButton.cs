/*
 * A Button whose IsAnimationPlay property follows its visibility: true when it becomes visible,
 * and false when it is hidden or unloaded. The property is registered without metadata or a change
 * callback, so setting it triggers nothing inside this class itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public class TooltipButton : Button
    {
        public TooltipButton() : base()
        {
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(TooltipButton_IsVisibleChanged);
            this.Unloaded += new RoutedEventHandler(TooltipButton_Unloaded);
        }

        private void TooltipButton_Unloaded(object sender, RoutedEventArgs e)
        {
            this.IsAnimationPlay = false;
        }

        private void TooltipButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors the new IsVisible value directly into IsAnimationPlay.
            if (!(bool)e.NewValue)
            {
                this.IsAnimationPlay = false;
            }
            else
            {
                this.IsAnimationPlay = true;
            }
        }
        public static readonly DependencyProperty IsAnimationPlayProperty = DependencyProperty.Register("IsAnimationPlay", typeof(bool), typeof(TooltipButton));
        public bool IsAnimationPlay
        {
            get { return (bool)GetValue(IsAnimationPlayProperty); }
            set { SetValue(IsAnimationPlayProperty, value); }
        }

    }
}
