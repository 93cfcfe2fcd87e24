using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// 리스트 뷰의 백그라운드 색을 변경해주는 클래스 입니다
    /// Index 값을 통하여 변경되도록 하였습니다
    /// 각항목의 Index의 값이 짝수일경우 White
    /// 각항목의 Index의 값이 홀수일 경우 WhiteSmoke
    /// </summary>
    public class BackgroundConvertor : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);
            // Stripes follow the container's position in its ListView, so even indices (0, 2, ...)
            // get White and odd ones WhiteSmoke.
            if (index % 2 == 0)
            {
                return Brushes.White;
            }
            else
            {
                return Brushes.WhiteSmoke;
            }

        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    
}
