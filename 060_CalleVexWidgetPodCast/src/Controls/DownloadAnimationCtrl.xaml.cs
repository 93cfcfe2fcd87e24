/*
 * Wraps a storyboard in a user control so a binding can run it. The IsBeginStroyBoard dependency
 * property defaults to false, and its change callback finds the ui_sbDownloadingAnimation
 * storyboard in the control's resources, beginning it when the value becomes true and stopping it
 * when it becomes false.
 */
namespace CalleVex.Widget.PodCast.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// DownloadAnimationCtrl.xaml에 대한 상호 작용 논리.
    /// </summary>
    public partial class DownloadAnimationCtrl : UserControl
    {
        #region DependecyProperty
        public static readonly DependencyProperty IsBeginStroyBoardProperty =
            DependencyProperty.Register("IsBeginStroyBoard", typeof(bool), typeof(DownloadAnimationCtrl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsBeginStroyBoardChanged)));

        public bool IsBeginStroyBoard
        {
            get { return (bool)GetValue(IsBeginStroyBoardProperty); }
            set { SetValue(IsBeginStroyBoardProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true twice does not
        /// restart the animation. FindResource throws if the storyboard key is missing.
        /// </summary>
        static void OnIsBeginStroyBoardChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
            {
                ((dobj as DownloadAnimationCtrl).FindResource("ui_sbDownloadingAnimation") as Storyboard).Stop();
            }
            else
            {
                ((dobj as DownloadAnimationCtrl).FindResource("ui_sbDownloadingAnimation") as Storyboard).Begin();
            }
        }
        #endregion DependecyProperty
        #region Override Method

        public DownloadAnimationCtrl()
        {
            InitializeComponent();
        }
        #endregion Override Method
    }
}
