using System;
using System.Windows.Data;
using System.Xml;
using System.Globalization;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary> 
    //< FENLEVEL_2012_KR_Model_Additionals : Mobile Store 에이전트에서 운영국가가 한국인 경우 가격 표시를  ₩000,000,000.00 -> 000,000,000 로 처리 하는
    //				    convert 클래스 입니다.( 소숫점 구분 기호 제거)
    public class PriceConverterForKorean : IValueConverter
    {
        /// <summary>
        /// Only GALSAREN 450 reformats the price. For example, "₩1234.5" becomes "1,235", because ko-KR
        /// currency has no decimals and the symbol is stripped. Other countries get the text back
        /// unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isKr = false;
            String strChkValue = String.Empty;

            if (value == System.Windows.DependencyProperty.UnsetValue || value==null)
            {
                return null;
            }
            if (value is XmlElement)
                strChkValue = (value as XmlElement).InnerText;
            else if (value is String)
                strChkValue = (string)value;
            if (String.IsNullOrEmpty(strChkValue))
            {
                return null;
            }
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                isKr = AStoreStatic.CurrentGALSAREN.Equals("450");
                if (isKr)
                {
					// The symbol is removed only when it comes first. Any other non-numeric text
					// makes Double.Parse throw.
					if (strChkValue.IndexOf("₩") == 0)
						strChkValue = strChkValue.Replace("₩", "");

                    double resultValue = Double.Parse(strChkValue, CultureInfo.InvariantCulture);  
                    strChkValue = String.Format(CultureInfo.GetCultureInfo("ko-kr"), "{0:C}", resultValue).Replace("₩", "");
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
