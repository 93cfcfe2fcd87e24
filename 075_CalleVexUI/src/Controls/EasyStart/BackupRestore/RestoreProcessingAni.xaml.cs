/*
 * Busy animation that runs only while the control is visible: the AnimationForever storyboard from
 * the control's resources starts when it becomes visible and stops when it is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public partial class RestoreProcessingAni : System.Windows.Controls.UserControl
    {
        public RestoreProcessingAni()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(RestoreProcessingAni_IsVisibleChanged);
        }

        private void RestoreProcessingAni_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;
            // If the resource is missing or is not a Storyboard, visibility changes do nothing.
            Storyboard startAni = this.Resources["AnimationForever"] as Storyboard;

            if (startAni != null)
            {
                if (visible)
                {
                    startAni.Begin();
                }
                else
                {
                    startAni.Stop();
                }
            }

        }
    }
}
