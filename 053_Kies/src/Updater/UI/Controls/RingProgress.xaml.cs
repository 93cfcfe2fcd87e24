/*
 * Runs the control's stb_loading storyboard only while the control is visible, starting it when
 * the control becomes visible and stopping it when it is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Updater.UI.Controls
{
    /// <summary>
    /// RingProgress.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RingProgress : UserControl
    {
        public RingProgress()
        {
            InitializeComponent();

            IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        private void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the resource is not a Storyboard, the as-cast yields null and visibility changes
            // have no effect.
            Storyboard storyboard = this.Resources["stb_loading"] as Storyboard;

            if (storyboard != null)
            {
                if ((bool)e.NewValue == true)
                {
                    storyboard.Begin();
                }
                else
                {
                    storyboard.Stop();
                }
            }
        }
    }
}
