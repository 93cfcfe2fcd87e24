namespace CalleVex.Widget.CDRip
{
    using System;
    using System.Windows.Data;

    /// <summary>  
    /// Notice画面Visibilityを設定する為のオブジェクト
    /// </summary>  	 
    public class NoticeViewConverter : IValueConverter
    {
        /// <summary>
        /// Shows the notice panel only while the state is None or NoDisc; every other state
        /// collapses it. The unboxing cast throws if the bound value is not a RippState.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            System.Windows.Visibility ret = System.Windows.Visibility.Collapsed;
            if ((RippState)value == RippState.None || (RippState)value == RippState.NoDisc)
            {
                ret = System.Windows.Visibility.Visible ;
            }
            return ret;
        }

        /// <summary>
        /// Binding is one-way only. The returned empty string is never used as a state.
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
