#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.Views.Controls
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Hyper link 기능을 가진 텍스트블럭.
    /// </summary>
    public class HyperLinkTextBlock : TextBlock
    {
        /// <summary>
        /// Initializes static members of the <see cref="HyperLinkTextBlock"/> class.
        /// </summary>
        static HyperLinkTextBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HyperLinkTextBlock), new FrameworkPropertyMetadata(typeof(HyperLinkTextBlock)));
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperLinkTextBlock"/> class.
        /// </summary>
        public HyperLinkTextBlock()
        {   
            // Clicking anywhere on the text treats the whole Text as the link.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.HyperLinkTextBlock_MouseLeftButtonDown);
            this.TextWrapping = TextWrapping.Wrap;    
        }

        /// <summary>
        /// 하이퍼 링크 마우스 왼쪽버튼 다운이벤트 핸들러
        /// </summary>
        /// <param name="sender">의뢰원</param>
        /// <param name="e">이벤트파라매터</param>
        private void HyperLinkTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string param = this.Text;
            try
            {
                Uri uri;
                // Only absolute http and https addresses are opened; other text, relative paths
                // and other schemes are ignored.
                if (!string.IsNullOrEmpty(param)
                    && Uri.TryCreate(param, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    //// 별도 브라우저 프로세스 실행, 설정.
                    //// Parameter형식은 http:// 포함된 URL형식이어야 됨.                  
                    Process.Start(uri.AbsoluteUri);
                }
            }
            catch
            {
                // nothing to do.
            }
        }
    }
}
