/*
 * Plays or stops the storyboard resource ui_stbPlayerButtonEffect whenever the IsPlay dependency
 * property changes, so the animation is driven by setting or binding IsPlay, which starts as
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace CalleVex.UI.Controls
{
    public partial class PlayerButtonAnimation : UserControl
    {
        /// <summary>
        /// Reads the new value through IsPlay. Nothing happens if d is not this control or the
        /// resource is missing or not a Storyboard. WPF calls it only when the value actually
        /// changes, so setting true twice does not restart the animation.
        /// </summary>
        private static void IsPlayPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetUC = d as PlayerButtonAnimation;
            if (targetUC != null)
            {
                var sb = targetUC.Resources["ui_stbPlayerButtonEffect"] as Storyboard;
                if (sb != null)
                {
                    if (targetUC.IsPlay)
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

        #region IsPlay DependencyProperty

        public bool IsPlay
        {
            get { return (bool)GetValue(IsPlayProperty); }
            set { SetValue(IsPlayProperty, value); }
        }

        /// <summary>
        /// Starts or stops the button animation.
        /// </summary>
        public static readonly DependencyProperty IsPlayProperty =
            DependencyProperty.Register(
                "IsPlay",
                typeof(bool),
                typeof(PlayerButtonAnimation),
                new PropertyMetadata(
                    false,
                    new PropertyChangedCallback(IsPlayPropertyChangedCallback)
                ));

        #endregion

        public PlayerButtonAnimation()
        {
            InitializeComponent();
        }
    }
}
