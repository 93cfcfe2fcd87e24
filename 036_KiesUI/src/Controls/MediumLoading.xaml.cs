/*
 * Starts the "stb_loading" storyboard from the control's resources when the control becomes
 * visible and stops it when the control is hidden. The IsVisibleChanged handler is attached once,
 * in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    ////////////////////////////////////////////////////////////////////////////////
    public partial class MediumLoading : UserControl
    {
        public MediumLoading()
        {
            this.InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Storyboard sb = this.Resources["stb_loading"] as Storyboard;
            if (sb != null)
            {
                // NewValue carries the new IsVisible value, and Begin restarts the animation from
                // its start each time the control is shown.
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
