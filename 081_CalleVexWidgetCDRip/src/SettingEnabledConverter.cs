/*
 * Turns the bound drive information into an enabled flag that is true only when the disc state is
 * AudioCD.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.Windows.Data;

    /// <summary>  
    /// AudioCDが入れてある時に、Setting系のIsEnabledを操作する為のオブジェクト
    /// </summary>  	 
    public class SettingEnabledConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            // A null value casts to null and gives false; a value of another type throws
            // InvalidCastException.
            CDDeviceInfo _info = (CDDeviceInfo)value;
            if (null == _info)
            {
                return false;
            }

            DiscState ret = _info.DiscState;
            if (ret == DiscState.AudioCD)
            {
                return true;
            }
            return false;
        
        }

        public Object ConvertBack(Object value, Type targetType, Object param, System.Globalization.CultureInfo culture)
        {
            return "";
        } 
    }
}
