using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Busy indicator of the plug-in views: it turns while it is visible.
    /// </summary>
    public partial class Loading : UserControl
    {
        public Loading()
        {
            InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        private void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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
