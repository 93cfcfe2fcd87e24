/*
 * Code-behind for the purchase goods panel, with two value converters for its bindings. The button
 * handler sends the user to the service guide page. One converter turns a product type into a
 * thumbnail image URI. The other turns a pack's XML element into a count of songs already used.
 */
using StoreUI_ko_KR.Properties;
using StoreUI_ko_KR.WindowControl;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// PurchaseGoodsControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseGoodsControl : UserControl
    {
        public PurchaseGoodsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the service guide page. The sender is passed so that Utils.GoToPageItem can work
        /// out where to navigate from.
        /// </summary>
        private void btnBuyPageLink_Click(object sender, RoutedEventArgs e)
        {
            Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_SERVICE_SERVICE); //서비스 안내
        }        
    }

    /// <summary>
    /// 상품 유형별 Image Convertor 구성 class
    /// </summary>
    public class ServiceTypeImageConvertor : IValueConverter
    {
        /// <summary>
        /// Matches the bound value's string form exactly. "stream" gives thumbnail 1 and
        /// "unlimited" gives thumbnail 2. Any other value falls through to thumbnail 4.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strProductType = value.ToString();
            if (strProductType == "stream")
            {
                return @"pack://application:,,,/StoreUI_ko_KR;component/Images/ImgCouponThumb1.png"; //'정량권
            }
            else if (strProductType == "unlimited")
            {
                return @"pack://application:,,,/StoreUI_ko_KR;component/Images/ImgCouponThumb2.png"; //'정액권
            }
            else
            {
                return @"pack://application:,,,/StoreUI_ko_KR;component/Images/ImgCouponThumb4.png"; //'Pay-At-Use
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 사용 곡수 Convertor 구성 class
    /// </summary>
    public class UsedSongCountConvertor : IValueConverter
    {
        /// <summary>
        /// Expects an XmlElement that has OwnPackTotalCnt and OwnPackRemainCnt children. The result
        /// is total minus remaining. For example, total "10" and remaining "3" give 7.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            XmlElement xmlElement = value as XmlElement;
            string strTotalCount = xmlElement.SelectSingleNode("OwnPackTotalCnt").InnerText;
            string strRemainCount = xmlElement.SelectSingleNode("OwnPackRemainCnt").InnerText;

            // Blank text counts as zero so Convert.ToInt32 gets a number. A pack with a total of
            // "5" and a blank remaining count shows 5 used.
            strTotalCount = strTotalCount.Equals("") ? "0" : strTotalCount;
            strRemainCount = strRemainCount.Equals("") ? "0" : strRemainCount;
            return System.Convert.ToInt32(strTotalCount) - System.Convert.ToInt32(strRemainCount);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
