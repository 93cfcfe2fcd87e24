/*
 * WPF value converters for bindings: one maps a network flag to a Visibility, and two take a
 * folder tree item's selected and expanded flags and pick its icon URI and its text brush. All
 * three work one way only; converting back returns null or throws NotSupportedException.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// 네트워크에 연결이 된 상태일때 표시가 되는 Visibility를 지정.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class NetworkStatusToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Returns Collapsed when the network is available and Visible when it isn't, so the bound
        /// element shows only while offline. A null value also gives Collapsed, and a non-bool
        /// value throws on the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Visibility.Collapsed;

            bool networkAvailable = (bool)value;
            if (networkAvailable)
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// DMS폴더트리에서 사용할 이미지를 선택.
    /// </summary>
    public class DMSListFolderConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// values[0] is the selected flag and values[1] the expanded flag; both must be bool or the
        /// cast throws. The four combinations map to four pack URIs in this assembly's Images
        /// folder, e.g. selected and collapsed gives icon_folder_2.png.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string IconImage = "";
            bool IsSelected = (bool)values[0];
            bool IsExpanded = (bool)values[1];

            if (IsSelected == true && IsExpanded == true)
                IconImage = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_folder_3.png";
            else if (IsSelected == false && IsExpanded == true)
                IconImage = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/iconFolderOpen.png";
            else if (IsSelected == false && IsExpanded == false)
                IconImage = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/iconFolderClose.png";
            else if (IsSelected == true && IsExpanded == false)
                IconImage = "pack://application:,,,/CalleVex.Widget.DLNA;component/Images/icon_folder_2.png";

            return IconImage;
        }
    
        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// DMS 폴더트리에서 사용할 폴더명 색 지정 컨버터
    /// </summary>
    public class TreeViewForegroundConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Selected and expanded gives white, selected and collapsed gives RGB 93,93,93, and every
        /// unselected item gets RGB 51,51,51 whether it is expanded or not. A new brush is created
        /// on each call.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SolidColorBrush RetColor = null;
            bool IsSelected = (bool)values[0];
            bool IsExpanded = (bool)values[1];

            if (IsSelected == true && IsExpanded == true)
                RetColor = new SolidColorBrush(Colors.White);
            else if (IsSelected == true && IsExpanded == false)
                RetColor = new SolidColorBrush(Color.FromRgb(93, 93, 93));
            else
                RetColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));

            return RetColor;
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
