/*
 * Plays the stb_loading storyboard only while this control is visible, starting it on show and
 * stopping it on hide.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Kies.UI.Controls
{
    /// <summary>
    /// BluetoothSearch.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BluetoothSearch : UserControl
    {
        public BluetoothSearch()
        {
            InitializeComponent();

            // Ties the animation to visibility so a hidden control stops animating.
            this.IsVisibleChanged += Loading_IsVisibleChanged;
        }

        private void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Media.Animation.Storyboard sb = this.Resources["stb_loading"] as System.Windows.Media.Animation.Storyboard;

            // A missing or non-Storyboard resource yields null and is ignored.
            if (sb != null)
            {
                if ((bool)e.NewValue)
                {
                    sb.Begin();
                }
                else
                {
                    sb.Stop();
                }
            }
        }
    }
}
