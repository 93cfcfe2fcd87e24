/*
 * Starts the Progress storyboard from the control's resources whenever the control becomes
 * visible, and stops it when the control is hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public partial class ProgressCircleSmallBlue : UserControl
    {
        public ProgressCircleSmallBlue()
        {
            InitializeComponent();

            this.IsVisibleChanged += this.ProgressCircleSmallBlue_IsVisibleChanged;
        }

        private void ProgressCircleSmallBlue_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || !(e.NewValue is bool)) return;

            if (!((bool)e.NewValue))
            {
                Storyboard sb = this.FindResource("Progress") as Storyboard;
                if (sb != null) sb.Stop();
            }
            else
            {
                // Clears any animation applied directly to image for the rotate angle property
                // before the storyboard begins.
                this.image.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);
                
                Storyboard sb = new Storyboard();
                sb = this.FindResource("Progress") as Storyboard;
                // FindResource throws when the key is absent, so this null check only covers a
                // resource under that key that is not a Storyboard.
                if (sb != null) sb.Begin();
            }
        }


        
    }
}
