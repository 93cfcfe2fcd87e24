/*
 * Converts a RippState into a Visibility, so the guide view is shown only while the state is
 * AMGLoading and is collapsed otherwise.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.Windows.Data;

    /// <summary>  
    /// Guide画面Visibilityを設定する為のオブジェクト
    /// </summary>  	 
    public class GuideViewConverter : IValueConverter
    {
        /// <summary>
        /// Unboxes the value directly, so a null or non-RippState value throws instead of
        /// collapsing the view.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            System.Windows.Visibility ret = System.Windows.Visibility.Collapsed;
            if ((RippState)value == RippState.AMGLoading)
            {
                ret = System.Windows.Visibility.Visible;
            }
            return ret;
        }

        public Object ConvertBack(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
