using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// CoverFlow 의 각각의 Item 에 표시할 Tooltip control 입니다.
    /// 상품 이름, 카테고리 명의 속성이 있으며 DependencyProperty 로 바인딩 될 수 있습니다.
    /// </summary>
    public class CoverFlowToolTip : ToolTip
    {
        #region Field
        /// <summary>
        /// ProductNameProperty 의 Dependency Property 를 식별합니다.
        /// </summary>
        public static readonly DependencyProperty ProductNameProperty;

        /// <summary>
        /// CategoryNameProperty 의 Dependency Property 를 식별합니다.
        /// </summary>
        public static readonly DependencyProperty CategoryNameProperty;
        #endregion

        #region Initialization
        /// <summary>
        /// CoverFlowToolTip의 DependencyProperty 초기화 함수 입니다.
        /// </summary>
        static CoverFlowToolTip()
        {
            // Both properties have no default value, so they read as null until bound or set.
            CoverFlowToolTip.ProductNameProperty = DependencyProperty.Register("ProductName", typeof(string), typeof(CoverFlowToolTip), new PropertyMetadata());
            CoverFlowToolTip.CategoryNameProperty = DependencyProperty.Register("CategoryName", typeof(string), typeof(CoverFlowToolTip), new PropertyMetadata());

            // Makes the control look up an implicit style keyed on CoverFlowToolTip instead of
            // falling back to the ToolTip style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CoverFlowToolTip), new FrameworkPropertyMetadata(typeof(CoverFlowToolTip)));
        }

        /// <summary>
        /// CoverFlowToolTip 인스턴스를 초기화하는 생성자입니다.
        /// </summary>
        public CoverFlowToolTip()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// 제품명 바인딩을 위한 DependencyProperty control 입니다.
        /// </summary>
        public string ProductName
        {
            // The value is stored in the dependency property system; bindings update it without
            // going through this setter.
            get { return (string)GetValue(ProductNameProperty); }
            set { SetValue(ProductNameProperty, value); }
        }

        /// <summary>
        /// 카테고리명 바인딩을 위한 DependencyProperty control 입니다.
        /// </summary>
        public string CategoryName
        {
            get { return (string)GetValue(CategoryNameProperty); }
            set { SetValue(CategoryNameProperty, value); }
        }
        #endregion
    }
}
