/*
 * Starts the "stl_Ani" storyboard from the control's resources whenever the control becomes
 * visible and stops it when the control is hidden. The IsVisibleChanged handler is hooked up in
 * the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    ////////////////////////////////////////////////////////////////////////////////
    public partial class MDGLoading : UserControl
    {
        public MDGLoading()
        {
            this.InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(Loading_IsVisibleChanged);
        }

        void Loading_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Storyboard sb = this.Resources["stl_Ani"] as Storyboard;
            // A missing resource, or one that is not a Storyboard, leaves the control still
            // instead of throwing.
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
