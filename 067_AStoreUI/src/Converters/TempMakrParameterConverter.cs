/*
 * Builds one key=value string from up to ten bound product values, with each pair ending in the ㆆ
 * separator and the string always ending in ui_tbkDownloadComplete=false. A string parameter, when
 * given, becomes a leading pageFlag pair. Each value's position in the array decides its key, so
 * bindings must be declared in the order of the switch.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;

namespace AStoreUI.Converters
{
    /// <summary>
    /// 상품 정보를 구분자(ㆆ)로 연결한 파라미터 문자열을 만듭니다.
    /// </summary>
    public class TempMakrParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            System.Text.StringBuilder parameterLst = new System.Text.StringBuilder();

            string param = parameter as string;
            // A null or non-string parameter leaves out pageFlag entirely.
            if (param != null)
            {
                parameterLst.AppendFormat("pageFlag={0}ㆆ", param);
            }

            // Values past index 9 match no case and are dropped; with fewer values, the later keys
            // are simply left out.
            for (int i=0; i<values.Length; i++ )
            {
                switch (i)
                {
                    case 0:
                        // AppendFormat writes null as an empty string and other objects through
                        // ToString, so an unset value appears as that object's text instead of
                        // being skipped.
                        parameterLst.AppendFormat("ui_tbkDownloadLink={0}ㆆ", values[i]);
                        break;
                    case 1:
                        parameterLst.AppendFormat("ui_tbkProductName={0}ㆆ", values[i]);
                        break;
                    case 2:
                        parameterLst.AppendFormat("ui_tbkCategory={0}ㆆ", values[i]);
                        break;
                    case 3:
                        parameterLst.AppendFormat("ui_tbkSellerID={0}ㆆ", values[i]);
                        break;
                    case 4:
                        parameterLst.AppendFormat("ui_tbkFileSize={0}ㆆ", values[i]);
                        break;
                    case 5:
                        parameterLst.AppendFormat("ui_tbkSellingPrice={0}ㆆ", values[i]);
                        break;                        
                    case 6:
                        parameterLst.AppendFormat("ui_tbkNormalPrice={0}ㆆ", values[i]);
                        break;
                    case 7:
                        parameterLst.AppendFormat("ui_tbkProductID={0}ㆆ", values[i]);
                        break;
                    case 8:
                        parameterLst.AppendFormat("ui_tbkImgUrl={0}ㆆ", values[i]);
                        break;
                    case 9:
                        parameterLst.AppendFormat("ui_tbkInstallLink={0}ㆆ", values[i]);
                        break;
            
                }
            }

            // Example: parameter "detail" with values "L" and "N" gives
            // pageFlag=detailㆆui_tbkDownloadLink=Lㆆui_tbkProductName=Nㆆui_tbkDownloadComplete=false.
            parameterLst.AppendFormat("ui_tbkDownloadComplete=false", new object[0]);

            return parameterLst.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,CultureInfo culture)
        {
            // Reverse conversion is not supported; a binding that calls back would throw here.
            throw new NotImplementedException();
        }
    }
}
