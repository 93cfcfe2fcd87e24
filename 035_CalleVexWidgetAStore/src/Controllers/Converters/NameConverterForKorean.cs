using System;
using System.Windows.Data;
using System.Windows;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary> 
    //< FENLEVEL_2012_KR_Model_Additionals : Mobile Store 에이전트에서 운영국가가 한국인 경우의 이름 항목의 순서를 last, first 에서 first  -> last 로 
    //바꿔 보여지도록 처리하는  convert 클래스 입니다.
    public class NameConverterForKorean : IValueConverter
    {
        /// <summary>
        /// Returns the position index for a name field. For GALSAREN 450 or 460, Last=0 and First=1, and
        /// for others the order is reversed. A null GALSAREN or an unknown parameter gives the empty
        /// string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isQueryKOR = false;
            bool isQueryCHN = false;
            String strChkValue = String.Empty;

            if (AStoreStatic.CurrentGALSAREN != null)
            {
                isQueryKOR = AStoreStatic.CurrentGALSAREN.Equals("450");
                isQueryCHN = AStoreStatic.CurrentGALSAREN.Equals("460");

                if (isQueryKOR || isQueryCHN)
                {
                    if (parameter is String)
                    {    
                        if (System.Convert.ToString (parameter) == "Last") strChkValue = "0";
                        else if (System.Convert.ToString (parameter) == "First") strChkValue = "1";
                    }
                }
                else
                {
                    if (parameter is String)
                    {
                        if (System.Convert.ToString(parameter) == "Last") strChkValue = "1";
                        else if (System.Convert.ToString (parameter) == "First") strChkValue = "0";
                    }
                }
            }
            return strChkValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
