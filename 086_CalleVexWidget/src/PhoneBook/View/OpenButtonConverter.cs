/*
 * Enables the device-connect button for every service state except NotOpen.
 */
using System;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.PhoneBook.View
{
    /// <summary>
    /// Service 상태에따른 단말연결 버튼의 활성/비활성 설정
    /// </summary>
    public class OpenButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null or non-ServiceState value makes this cast throw, and the catch turns that
                // into false, so the button is disabled.
                if ((ServiceState)value == ServiceState.NotOpen) return false;
                else return true;            
            }
            catch
            {
                return false;
            }            
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }

    }
}
