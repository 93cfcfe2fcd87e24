/*
 * A headered items control with two dependency properties, TitleHeight (default 25.0) and
 * IsHorizontal (default true), for templates to bind to; the static constructor registers them and
 * CLR wrappers expose them.
 */
namespace StoreUI_ko_KR
{
    using System.Windows;
    using System.Windows.Controls;

    public class HeaderBox : HeaderedItemsControl
    {
        #region 종속성 속성

        public static readonly DependencyProperty IsHorizontalProperty;
        public static readonly DependencyProperty TitleHeightProperty;

        #endregion 종속성 속성

        #region 개체

        /// <summary>
        /// Each read builds a new ComponentResourceKey from the runtime type, so a subclass gets a
        /// key with its own type and the name HeaderBox.
        /// </summary>
        protected object DefaultStyleKey
        {
            get
            {
                return new ComponentResourceKey(this.GetType(), "HeaderBox");
            }
        }

        #endregion 개체


        /// <summary>
        /// Each boxed default must match its registered type (double and bool), or Register throws
        /// when the type is first used.
        /// </summary>
        static HeaderBox()
        {
            PropertyMetadata metaData = new PropertyMetadata(25.0);
            TitleHeightProperty = DependencyProperty.Register("TitleHeight", typeof(double), typeof(HeaderBox), metaData);

            PropertyMetadata metaData1 = new PropertyMetadata(true);
            IsHorizontalProperty = DependencyProperty.Register("IsHorizontal", typeof(bool), typeof(HeaderBox), metaData1);
        }

        #region 종속성 속성 CLR 속성 래퍼

        public double TitleHeight
        {
            get { return (double)GetValue(TitleHeightProperty); }
            set { SetValue(TitleHeightProperty, value); }
        }

        public bool IsHorizontal
        {
            get { return (bool)GetValue(IsHorizontalProperty); }
            set { SetValue(IsHorizontalProperty, value); }
        }
        #endregion 종속성 속성 CLR 속성 래퍼
    }
}
