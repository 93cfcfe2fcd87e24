using System.Windows.Controls;
using System.Windows;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// 최상위 화면 Page의 타이틀을 출력하는데 사용되는 타이틀 텍스트 컨트롤 입니다.
    /// <c>IsMainFrameTitle</c> 속성에 <c>true</c>설정시 Title에 강조색을 표시합니다.
    /// <para></para>
    /// 예제
    /// <code>
    /// <c>&lt;controls:TitleTextBlock 
    ///         TitleText="{Resx ResxName=CalleVex.UI.Resources.Strings, Key=MWND01_00_T}" 
    ///         IsMainFrameTitle="True"/&gt;</c>
    /// </code>
    /// </summary>
    public class TitleTextBlock : ContentControl
    {
        public static readonly DependencyProperty IsMainFrameTitleProperty;
        public static readonly DependencyProperty TitleTextProperty;

        /// <summary>
        /// The default style is keyed by this type, so the theme must supply a TitleTextBlock style
        /// for anything to render. IsMainFrameTitle is only stored; the template reads it to choose
        /// the emphasis color.
        /// </summary>
        static TitleTextBlock()
        {
            UIPropertyMetadata TitleTextMetadata = new UIPropertyMetadata("");
            TitleTextProperty = DependencyProperty.Register("TitleText", typeof(string), typeof(TitleTextBlock), TitleTextMetadata);

            UIPropertyMetadata IsMainFrameTitleMetadata = new UIPropertyMetadata(false);
            IsMainFrameTitleProperty = DependencyProperty.Register("IsMainFrameTitle", typeof(bool), typeof(TitleTextBlock), IsMainFrameTitleMetadata);

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TitleTextBlock), new FrameworkPropertyMetadata(typeof(TitleTextBlock)));
        }

        /// <summary>
        /// 출력되는 텍스트를 설정합니다.
        /// </summary>
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        /// <summary>
        /// 상위 화면의 제목 여부 입니다.
        /// </summary>
        public bool IsMainFrameTitle
        {
            get { return (bool)GetValue(IsMainFrameTitleProperty); }
            set { SetValue(IsMainFrameTitleProperty, value); }
        }
    }
}
