/*
 * Converts a ListViewItem to its row number as a string. Utils.nCurrentPage and Utils.nDataPerPage
 * offset the number so it continues across pages.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// ListViewItem을 변환하는 클래스 입니다.
    /// </summary>
    public class ListViewItemToRowIndexConverter : IValueConverter
    {
        /// <summary>
        /// ListViewItem을 변환합니다.
        /// </summary>
        /// <param name="value">ListViewItem</param>
        /// <param name="targetType">최종데이터타입</param>
        /// <param name="parameter">ConverterParameter</param>
        /// <param name="culture">현재문화권정보</param>
        /// <returns>행 번호</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a string target is accepted; any other bound target type throws
            // ArgumentException.
            if (targetType != typeof(string))
            {
                throw new ArgumentException("Target must be a ListViewItem");
            }
            string No = string.Empty;
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            // IndexFromContainer is zero-based, hence the +1 below. Example: on page 3 with 20
            // rows per page, index 4 gives (3 - 1) * 20 + 5 = 45, and on page 1 the same item
            // shows 5.
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);

            // 첫번째 페이지일때
            if(Utils.nCurrentPage == 1)
                No = (index + 1).ToString();
            else 
                No = ((Utils.nCurrentPage - 1) * Utils.nDataPerPage + (index + 1)).ToString();

            return No;
        }

        public object ConvertBack(object value, Type targetType, object paramerter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
