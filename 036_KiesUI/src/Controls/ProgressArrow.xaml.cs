/*
 * Runs the stb_Progress storyboard from the control's resources while the control is visible, and
 * stops it when the control becomes hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public partial class ProgressArrow : UserControl
    {
        public ProgressArrow()
        {
            InitializeComponent();

            this.IsVisibleChanged += this.ProgressArrow_IsVisibleChanged;
        }       

        private void ProgressArrow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Ignores any change whose new value is not a bool.
            if (e.NewValue == null || !(e.NewValue is bool)) return;

            if (!((bool)e.NewValue))
            {
                Storyboard sb = this.FindResource("stb_Progress") as Storyboard;
                if (sb != null) sb.Stop();
            }
            else
            {
                // Removes any animation applied directly to image for the rotate angle property
                // before the storyboard starts again.
                this.image.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);

                Storyboard sb = this.FindResource("stb_Progress") as Storyboard;
                if (sb != null) sb.Begin();
            }
        }

    }
}
