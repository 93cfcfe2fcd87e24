/*
 * Plays the stb_loading storyboard from the control's resources while the control is visible and
 * stops it when the control is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    /// <summary>
    /// SmallLoading.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SmallLoading : UserControl
    {
        public SmallLoading()
        {
            InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        private void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Does nothing when the resource is missing or is not a Storyboard.
            var storyboard = this.Resources["stb_loading"] as Storyboard;
            if (storyboard != null)
            {
                if ((bool)e.NewValue)
                    storyboard.Begin();
                else
                    storyboard.Stop();
            }
        }
    }
}
