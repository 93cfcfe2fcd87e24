/*
 * Loading indicator driven by its LoadingStatus property. Begin restarts the Storyboard1 and
 * Storyboard2 resources and shows the control; Stop halts them and collapses it; any other value
 * changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AStoreUI.Controls
{
    public partial class PageLoading : UserControl
    {
        #region DependencyProperty
        /// <summary>
        /// The default None never triggers the callback, so until Begin or Stop is set the control
        /// keeps the visibility its XAML gives it.
        /// </summary>
        public static readonly DependencyProperty LoadingStatusProperty =
            DependencyProperty.Register("LoadingStatus", typeof(LoadingStatus), typeof(PageLoading), new PropertyMetadata(LoadingStatus.None, new PropertyChangedCallback(LoadingStatusChanged)));
        #endregion

        #region Accessors
        public LoadingStatus LoadingStatus
        {
            get { return (LoadingStatus)GetValue(LoadingStatusProperty); }
            set { SetValue(LoadingStatusProperty, value); }
        }
        #endregion

        #region Constructor
        public PageLoading()
        {
            InitializeComponent();
        }
        #endregion


        #region StaticMethod
        private static void LoadingStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is LoadingStatus)
            {
                Storyboard sb = ((PageLoading)d).Resources["Storyboard1"] as Storyboard;
                Storyboard sb2 = ((PageLoading)d).Resources["Storyboard2"] as Storyboard;
                // If either storyboard is missing from the control's own resources, the status
                // change has no effect, visibility included.
                if (sb == null || sb2 == null) return;

                switch ((LoadingStatus)e.NewValue)
                {
                    case LoadingStatus.Begin:
                        // Both are stopped before starting, so a repeated Begin starts them again
                        // together.
                        sb.Stop();
                        sb2.Stop();
                        sb.Begin();
                        sb2.Begin();
                        if (d as PageLoading != null)
                        {
                            (d as PageLoading).Visibility = Visibility.Visible;
                        }
                        break;
                    case LoadingStatus.Stop:
                        sb.Stop();
                        sb2.Stop();
                        if (d as PageLoading != null)
                        {
                            (d as PageLoading).Visibility = Visibility.Collapsed;
                        }
                        break;
                }

            }
        }
        #endregion


    }
}
