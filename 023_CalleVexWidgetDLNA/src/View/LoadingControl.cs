/*
 * Shows a loading animation that a bool dependency property switches on and off. Setting the
 * property to true starts the storyboard resource keyed "Storyboard", and setting it to false
 * stops it, through a static change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// LoadingControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }

        // Using a DependencyProperty as the backing store for IsBeginStroyBoard.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsBeginStroyBoardProperty =
            DependencyProperty.Register("IsBeginStroyBoard", typeof(bool), typeof(LoadingControl),
            new PropertyMetadata(false, OnIsBeginStroyBoardChanged));

        public bool IsBeginStroyBoard
        {
            get { return (bool)GetValue(IsBeginStroyBoardProperty); }
            set { SetValue(IsBeginStroyBoardProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes. Because the default is false,
        /// nothing runs at construction, so the animation starts only once the property is first
        /// set to true, for example by a binding.
        /// </summary>
        private static void OnIsBeginStroyBoardChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                ((dobj as LoadingControl).FindResource("Storyboard") as System.Windows.Media.Animation.Storyboard).Stop();
            }
            else
            {
                ((dobj as LoadingControl).FindResource("Storyboard") as System.Windows.Media.Animation.Storyboard).Begin();
            }
        }

    }
}
