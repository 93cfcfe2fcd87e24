/*
 * A Button whose cart graphic pulses when DoAnimation is called. The template's "cartPath" grid
 * takes new margins, and the "path" shape's shadow and fill brighten, then everything plays back
 * to where it started.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace AStoreUI.Controls
{
    public class CartButton : Button
    {
        System.Windows.Media.Animation.Storyboard storyboard;
        public CartButton()
        {
            this.Resources = (ResourceDictionary)Application.LoadComponent(new System.Uri("AStoreUI;component/Themes/CartButton.xaml", UriKind.Relative));
            storyboard = new Storyboard();
            // AutoReverse makes each 200 ms run play back to the starting values, so one pulse
            // lasts about 400 ms.
            storyboard.AutoReverse = true;
        }

        public void DoAnimation()
        {
            Grid cartPath = this.Template.FindName("cartPath", this) as Grid;
            Path path = this.Template.FindName("path", this) as Path; ;

            ThicknessAnimation ta = new ThicknessAnimation(new Thickness(16, -1, 16, -1), TimeSpan.FromMilliseconds(200));
            DoubleAnimation da = new DoubleAnimation(1, TimeSpan.FromMilliseconds(200));
            ColorAnimation ca = new ColorAnimation(Color.FromArgb(255, 255, 255, 255), TimeSpan.FromMilliseconds(200));
            Storyboard.SetTarget(ta, cartPath);
            Storyboard.SetTarget(da, path);
            Storyboard.SetTarget(ca, path);
            Storyboard.SetTargetProperty(ta, new PropertyPath("(FrameworkElement.Margin)"));
            // These property paths require the shape's Effect to be a DropShadowEffect and its
            // Fill a SolidColorBrush. The ColorAnimation drives that fill to opaque white.
            Storyboard.SetTargetProperty(da, new PropertyPath("(UIElement.Effect).(DropShadowEffect.Opacity)"));
            Storyboard.SetTargetProperty(ca, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));
            
            storyboard.Children.Add(ta);
            storyboard.Children.Add(da);
            storyboard.Children.Add(ca);
            storyboard.Begin();
        }
    } 
}
