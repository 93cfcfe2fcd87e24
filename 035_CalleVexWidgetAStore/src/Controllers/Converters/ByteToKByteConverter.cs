using System;
using System.Windows.Data;


namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary> 
    //< FENLEVEL_2012_ChinaModel_Additionals : Mobile Store 에이전트에서 운영국가가 중국인 경우 GC 폰심인 기프트 카드 관련 텍스트 Label 의 Visibility 를 Visible 로 또는 Collapsed 로 처리하는
    //convert 클래스 입니다. (Store B2C 에는 별도로 처리 하지 않음 )
    public class ElementVisibleConverterForChina : IMultiValueConverter
    {
        /// <summary>
        /// The first bound value is the element whose Visibility is set, and the second only has to
        /// be present. The parameter must be "True" or "False": "True" shows the element only when
        /// the network's GALSAREN is 460, and "False" shows it everywhere else.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isC = true;
            bool isChina = false;
            String strGALSAREN = String.Empty;
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // A null GALSAREN leaves isChina false, so the element is treated as outside China.
                isChina = AStoreStatic.CurrentGALSAREN.Equals("460");
            }
            // If either bound value is unset or null, nothing changes and the element keeps
            // whatever Visibility it had before.
            if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if 
            (values[1] == System.Windows.DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            System.Windows.UIElement sender = (System.Windows.UIElement)values[0];
            // bool.Parse throws when the parameter is missing or is not "True" or "False" (case is
            // ignored).
            bool checkelement = bool.Parse((string)parameter);
            //일치 하지 않는 경우
            if (checkelement == false)
            {
                //중국일 경우.
                if (isChina == true)
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }
                // 중국이 아닐 경우
                else
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // 일치 할 경우. 
            else if (checkelement == isC)
            {
                // 일치 하는 경우 중국일 경우 
                if (isChina == true)
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
                // 중국어 아닐 경우
                else
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            // The result is always null, because the work is done through the side effect on the
            // sender's Visibility, not through the binding target.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

    public class ElementVisibleConverterForWebCredits : IMultiValueConverter
    {
        /// <summary>
        /// This works the same way as ElementVisibleConverterForChina, but the test is membership
        /// in the GALSAREN list below instead of a single code. A "True" parameter shows the element
        /// only for a listed GALSAREN, and "False" shows it only for an unlisted one.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isC = true;

            bool isWebCreditsUse = false;
            String strGALSAREN = String.Empty;

            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // The match is an exact string comparison, so an GALSAREN carrying extra characters or
                // padding counts as unlisted.
                if (  (AStoreStatic.CurrentGALSAREN.Equals("234"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("208"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("222"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("262"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("214"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("204"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("240"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("260"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("268"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("232"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("206"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("244"))
                    ||(AStoreStatic.CurrentGALSAREN.Equals("238")))
                {
                    isWebCreditsUse = true;

                }
            }
            if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == System.Windows.DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            System.Windows.UIElement sender = (System.Windows.UIElement)values[0];
            // This throws on a null or non-boolean parameter, in the same way as the China
            // converter.
            bool checkelement = bool.Parse((string)parameter);

            if (checkelement == false)
            {
                if (isWebCreditsUse == true)
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // 일치 할 경우. 
            else if (checkelement == isC)
            {
                if (isWebCreditsUse == true)
                {
                    sender.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
