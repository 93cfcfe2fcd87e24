/*
 * Shows one of two named elements, ui_tbcChecked or ui_tbcUnChecked, depending on IsChecked. The
 * property's change callback swaps their visibility whenever the value changes. The Loaded handler
 * applies the same swap once, because the default of false never raises the callback. Hidden
 * rather than Collapsed is used, so both elements keep their layout space and the control does not
 * resize when toggled.
 */
using System.Windows;
using System.Windows.Controls;

//*******************************************************************************
// 기능 설명 : ContentsTab에서 쓰는 체크박스 인터페이스의 표시부 Control
//*******************************************************************************
namespace CalleVex.UI.Controls.View
{
    /// <summary>
    /// TabViewCheck.xaml에 대한 상호 작용 논리입니다.
    /// </summary>
    public partial class TabViewCheck : UserControl
    {
        #region Property
        #region DependencyProperty
        #region IsChecked Property
        /// <summary>
        /// IsChecked(bool)
        /// </summary>
        /// <remarks>Description : 체크 박스의 경우 bool형의 값이 반환되므로
        /// 해당 Property에서 체크 상태임을 확인하고 UI로 구분짓고,
        /// 실제로는 Get Method를 이용하여 체크 상태를 확인한다.</remarks>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool), typeof(TabViewCheck), new PropertyMetadata(false, (dp, e) =>
            {
                // Runs only when the value actually changes; the "as" cast assumes the owner is
                // always a TabViewCheck.
                if ((dp as TabViewCheck).IsChecked)
                {
                    (dp as TabViewCheck).ui_tbcChecked.Visibility = Visibility.Visible;
                    (dp as TabViewCheck).ui_tbcUnChecked.Visibility = Visibility.Hidden;
                }
                else
                {
                    (dp as TabViewCheck).ui_tbcChecked.Visibility = Visibility.Hidden;
                    (dp as TabViewCheck).ui_tbcUnChecked.Visibility = Visibility.Visible;
                }
            }));

        /// <summary>
        /// IsChecked Property.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }
        #endregion
        #endregion
        #endregion

        #region Public Method
        public TabViewCheck()
        {
            this.InitializeComponent();
            // Without this handler, a control left at the default false would keep whatever
            // visibility the XAML gives both elements.
            this.Loaded += new RoutedEventHandler(this.TabViewCheck_Loaded);
        }
        #endregion

        #region Private Method
        private void TabViewCheck_Loaded(object sender, RoutedEventArgs e)
        {
            // Mirrors the property callback so the initial state matches IsChecked.
            if (this.IsChecked)
            {
                this.ui_tbcChecked.Visibility = Visibility.Visible;
                this.ui_tbcUnChecked.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ui_tbcChecked.Visibility = Visibility.Hidden;
                this.ui_tbcUnChecked.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
