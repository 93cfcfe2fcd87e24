/*
 * Code-behind for the download screen: it only loads its XAML content and attaches a Loaded
 * handler that does nothing but detach itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CalleVex.Widget.PodCast.View
{
    /// <summary>
    /// 다운로드 메인화면 입니다.
    /// </summary>
    public partial class DownloadContentsView : UserControl
    {
        /// <summary>
        /// 다운로드 메인화면 생성자입니다.
        /// </summary>
        public DownloadContentsView()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A new delegate removes the earlier one because delegates are equal when their target
            // and method match.
            this.Loaded -= new RoutedEventHandler(OnLoaded);
        }
    }
}
