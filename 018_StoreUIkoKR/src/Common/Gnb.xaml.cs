/*
 * Code-behind for a user control that loads its markup and adds one bool dependency property,
 * IsFixedWidth, which defaults to false; the nested WidthTypeEnum has two values, Fixed and
 * Variableness.
 */
namespace StoreUI_ko_KR.Common
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// GNB.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Gnb : UserControl
    {
        public static readonly DependencyProperty IsFixedWidthProperty =
            DependencyProperty.Register("IsFixedWidth", typeof(bool), typeof(Gnb), new PropertyMetadata(false));

        public Gnb() : base()
        {
            InitializeComponent();
        }

        public enum WidthTypeEnum
        {
            Fixed,
            Variableness
        }

        public bool IsFixedWidth
        {
            get { return (bool)GetValue(IsFixedWidthProperty); }
            set { SetValue(IsFixedWidthProperty, value); }
        }
    }
}
