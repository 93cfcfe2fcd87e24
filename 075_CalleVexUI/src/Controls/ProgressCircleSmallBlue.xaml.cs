/*
 * Runs the Progress storyboard from the control's resources while the spinner is visible. Becoming
 * visible clears a direct rotation animation on the image and starts the storyboard; becoming
 * hidden stops it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls
{
    public partial class ProgressCircleSmallBlue : UserControl
    {
        #region Constructor
        public ProgressCircleSmallBlue()
        {
            InitializeComponent();

            #region DependencyProperty VisibleChanged 핸들러 

            IsVisibleChanged += new DependencyPropertyChangedEventHandler(ProgressCircleSmallBlue_IsVisibleChanged);

            #endregion
        }

        #endregion

        #region Event Handler

        private void ProgressCircleSmallBlue_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null && !(e.NewValue is Boolean))
                return;

            if (!((Boolean)e.NewValue))
            {
                (base.FindResource("Progress") as Storyboard).Stop();
                return;
            }
            else
            {
                // Passing null to BeginAnimation removes any animation applied directly to the
                // image's rotation angle, so only the storyboard drives it after it begins.
                image.BeginAnimation(RotateTransform.AngleProperty, null);
            }

            Storyboard storyboard = new Storyboard();

            storyboard = base.FindResource("Progress") as Storyboard;

            if (storyboard != null)
            {
                storyboard.Begin();
            }
        }

        #endregion
    }
}
