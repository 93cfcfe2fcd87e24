/*
 * Runs the Progress storyboard while the control is visible and stops it when the control is
 * hidden. The constructor subscribes to IsVisibleChanged after InitializeComponent has loaded the
 * XAML resources that FindResource looks up.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;       // 사용

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// ProgressCircle - 원형 진행 바
    /// </summary>
    public partial class ProgressCircle : UserControl
    {
        public ProgressCircle()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ProgressCircle_IsVisibleChanged);
        }

        private void ProgressCircle_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null
                && !(e.NewValue is bool))
                return;

            // Hiding stops the storyboard, and showing the control calls Begin, which starts it
            // again from the beginning.
            if ((bool)e.NewValue == false)
                (FindResource("Progress") as Storyboard).Stop();         // stop!
            else
                (FindResource("Progress") as Storyboard).Begin();
        }
    }
}
