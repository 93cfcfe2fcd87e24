/*
 * Progress indicator whose IsBeginStroyBoard property starts and stops the Progressing storyboard
 * in its resources. The default is false, so nothing plays until the property is set to true, and
 * setting it back to false stops the animation. Setting the same value again raises no change
 * callback, so the storyboard is not restarted.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public partial class ProgressViewer : UserControl
    {
        public ProgressViewer()
        {
            InitializeComponent();
        }

        public bool IsBeginStroyBoard
        {
            get { return (bool)this.GetValue(IsBeginStroyBoardProperty); }
            set { this.SetValue(IsBeginStroyBoardProperty, value); }
        }

        public static readonly DependencyProperty IsBeginStroyBoardProperty = DependencyProperty.Register("IsBeginStroyBoard", typeof(bool), typeof(ProgressViewer), new PropertyMetadata(false, new PropertyChangedCallback(OnIsBeginStroyBoardChanged)));

        private static void OnIsBeginStroyBoardChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            // FindResource looks up Progressing from this control; the storyboard must be defined
            // there, or the call throws.
            if (!(bool)e.NewValue)
            {
                ((dobj as ProgressViewer).FindResource("Progressing") as System.Windows.Media.Animation.Storyboard).Stop();
            }
            else
            {
                ((dobj as ProgressViewer).FindResource("Progressing") as System.Windows.Media.Animation.Storyboard).Begin();
            }

        }
    }
}
