using System;
using System.Windows.Data;
using System.Windows;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary> 
    //< FENLEVEL_2012_KR_Model_Additionals : Mobile Store 에이전트에서 운영국가가 한국인 경우의 생년월일 항목의 순서를 연,월,일로 보여지도록 처리  하는
    //컨버터 클래스 입니다. ConvertBack 메소드는 일단 Implements 해놨지만 실제 사용은 하지 않는다고 합니다.
    //< : AnyCall 중국에서도 마찬가지로 순서를 연,월,일로 보여지도록 파라미터 세팅 처리
    //< 하기 로직 수정 : Calendar 의 Item 들의 Index 와 SelectedIndex 번호의 매칭을 체크
    public class CalendarConverterForKorean : IValueConverter
    {
        /// <summary>
        /// Returns the position index for a birth-date field. For GALSAREN 450 or 460 the order is
        /// YYYY=0, MM=1, DD=2, and otherwise it is DD=0, MM=1, YYYY=2. A null GALSAREN or an unknown
        /// parameter gives the empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChinaAndKorea = false;   //< 중국&&한국인 경우에도 동일하게 연월일 순서로 표시
            bool isKorea = false;
            bool isChina = false;
            String strChkValue = String.Empty;

            if (AStoreStatic.CurrentGALSAREN != null)
            {
                isKorea = AStoreStatic.CurrentGALSAREN.Equals("450");
                isChina = AStoreStatic.CurrentGALSAREN.Equals("460");

                // This is an assignment, not a comparison, so the flag is set to whether the GALSAREN
                // is Korea or China.
                if (isChinaAndKorea = isKorea || isChina)
                {
                    if (parameter is String)
                    {
                        if  (System.Convert.ToString(parameter) == "DD") strChkValue = "2";
                        else if (System.Convert.ToString(parameter) == "MM") strChkValue = "1";
                        else if (System.Convert.ToString(parameter) == "YYYY") strChkValue = "0";
                    }
                }
                //< 기존이랑 순서가 다른 원본 데이타를 파라미터를 이용해서 기존 순서 표시에 맞게 변환해줌
                else
                {
                    if (parameter is String)
                    {
                        if (System.Convert.ToString(parameter) == "DD") strChkValue = "0";
                        else if (System.Convert.ToString(parameter) == "MM") strChkValue = "1";
                        else if (System.Convert.ToString(parameter) == "YYYY") strChkValue = "2";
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
