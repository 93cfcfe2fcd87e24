/*
 * More one-way WPF converters for the diary widget. They produce placeholder text for empty
 * content, Visibility switches keyed on mission versions, mission types, anylog categories and
 * priorities, icon and stamp images loaded from pack URIs, priority text brushes, and a D-day
 * label computed from a count of seconds. Most compare the text of the bound value with the
 * ConverterParameter, so several elements can bind the same property and each shows only for its
 * own parameter. On an exception, each Convert traces the message and returns 0.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// 내용 항목이 비어있으면 '(empty)'를 리턴
    /// </summary>
    public class DiaryContentConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Whitespace-only content counts as empty. For example, "  " becomes the
                // MYD_EmptyContent resource text wrapped in parentheses, while non-empty text is
                // returned untrimmed.
                string strReturn = string.Format("({0})", Res.MYD_EmptyContent);
                if (value == null || string.IsNullOrEmpty(value.ToString().Trim()))
                    return strReturn;
                return value.ToString();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 미션 버전이 2(달력식)일때, 필요 항목과 아닐때 필요 없는 항목 Visibility를 리턴한다.
    /// </summary>
    public class MissionVersionConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Only version "2" shows anything, and then only for the Level, CompleteDate and
                // Image parameters. The value is compared as text, so an int 2 and a string "2"
                // both match.
                if (value.ToString().Equals("2") && param.ToString().Equals("Level"))
                    return Visibility.Visible;
                if (value.ToString().Equals("2") && param.ToString().Equals("CompleteDate"))
                    return Visibility.Visible;
                if (value.ToString().Equals("2") && param.ToString().Equals("Image"))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 애니로그의 카테고리가 영화, 책, 레스트랑, 코믹이 없을 때 그에 관한 정보가 필요없는 항목 Visibility를 리턴한다.
    /// </summary>
    public class AnylogCategoryVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // The parameter is ignored; only a value whose text is "2" shows the element.
                if (value.ToString().Equals("2"))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 애니로그의 아이템 타입(영화, 책, 코믹, 레스토랑, 워크아웃)에 따른 아이콘 이미지를 로딩한다.
    /// </summary>
    public class AnylogCategoryIconConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                BitmapImage iconImage = null;
                // Every case and the default build the same image URI, so every category gets the
                // same icon, and a new BitmapImage is created on each call. A value that is not a
                // Category fails the cast and goes to the catch.
                switch ((CalleVex.Common.Data.Category)value)
                {
                    case CalleVex.Common.Data.Category.COMIC:
                        // A pack URI resolves a resource compiled into the named assembly, so the
                        // image file must be built into that assembly as a resource.
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;

                    case CalleVex.Common.Data.Category.MOVIE:
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;

                    case CalleVex.Common.Data.Category.RESTAURANT:
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;

                    case CalleVex.Common.Data.Category.WORKOUT:
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;

                    case CalleVex.Common.Data.Category.BOOK:
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;

                    default:
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgBlankIcon.png"));
                    break;
                }

                return iconImage;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 메모리타입이 true면 외장, false면 내장일 때 Visibility를 리턴한다.
    /// </summary>
    public class MemoryTypeVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // True shows the element and false collapses it. A null or non-bool value throws
                // on the cast and takes the catch path.
                if ((bool)value)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 미션 타입에 따른 Visibility를 리턴한다.
    /// </summary>
    public class MissionTypeIconVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                Visibility result = Visibility.Collapsed;
                // Mission type "0" shows the Text element and hides the Icon, while types "1" and
                // "2" show the Icon only. For example, value 1 with "Text" is Collapsed, and any
                // other type hides both elements.
                if (value.ToString().Equals("0"))
                {
                    if (param.ToString().Equals("Icon"))
                        result = Visibility.Collapsed;
                    else if (param.ToString().Equals("Text"))
                        result = Visibility.Visible;
                }
                else if(value.ToString().Equals("1") && param.ToString().Equals("Icon"))
                {
                    result = Visibility.Visible;
                }
                else if (value.ToString().Equals("2") && param.ToString().Equals("Icon"))
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
                
                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 미션 타입에 따른 아이콘 이미지를 로딩한다.
    /// </summary>
    public class MissionTypeIconConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                BitmapImage iconImage = null;
                // Type "1" loads the archive icon and "2" the fail icon. Any other type leaves
                // iconImage null, so the bound image shows nothing.
                switch (value.ToString())
                {
                    case "1":
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/Images/Icons/iconMissionArchive.png"));
                    break;

                    case "2":
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/Icons/iconMissionFail.png"));
                    break;
                }

                return iconImage;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 미션 타입에 따른 스탬프(성공 or 실패) 이미지를 로딩한다.
    /// </summary>
    public class MissionTypeStampConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                BitmapImage iconImage = null;
                // "1" maps to the success stamp and "2" to the failed stamp. Other values return
                // null, so no stamp is drawn.
                switch (value.ToString())
                {
                    case "1":
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgStampSuccess.png"));
                        break;

                    case "2":
                        iconImage = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.Widget.MyDiary;component/images/imgStampFailed.png"));
                        break;
                }

                return iconImage;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// D_Day와 D-1, D+1을 계산해서 리턴한다.
    /// </summary>
    public class MissionTypeDdayConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                double tempDoubleValue = System.Convert.ToDouble(value);
                // A value of exactly 0 yields an empty label before any date arithmetic is done.
                if (tempDoubleValue == 0d)
                    return "";

                string strResult = string.Empty;
                // The value counts seconds after the fixed base date built here and is compared
                // against local DateTime.Now. For example, 86400 lands one day after that base.
                DateTime sourceDateTime = (new DateTime(1980, 1, 6)).AddSeconds(tempDoubleValue);
                DateTime targetDateTime = DateTime.Now;
                TimeSpan ts3 = new TimeSpan(targetDateTime.Ticks);
                TimeSpan ts2 = new TimeSpan(sourceDateTime.Ticks);
                TimeSpan ts4 = ts2 - ts3;
                // Convert.ToInt32 rounds the day difference to the nearest whole day, with halves
                // going to even, and the sign is flipped so that past dates come out positive. For
                // example, a date 3.4 days ago gives TotalDays -3.4, which rounds to -3 and flips
                // to 3, giving "D+3". A date 2 days ahead gives -2 and "D-2".
                int iDay = System.Convert.ToInt32(ts4.TotalDays) * -1;

                // today
                if (iDay == 0)
                {
                    // Because of the rounding, any date within half a day of now reads as DDay.
                    strResult = "DDay";
                }
                else
                {
                    // The {0} slot adds "+" only for positive days. Negative days already carry
                    // their own minus through {1}, so the sign is never doubled.
                    strResult = string.Format("D{0}{1:d}", iDay > 0 ? "+" : "", iDay);
                }
                
                return strResult;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 우선 순위에 따른 텍스트 색을 리턴
    /// </summary>
    public class PriorityColorConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                Brush resultColor = Brushes.Black;
                CalleVex.Common.Data.PriorityEnumType priorityValue = (CalleVex.Common.Data.PriorityEnumType)value;
                // HI is drawn blue, LOW red, and NORMAL or any other value black. The shared
                // predefined Brushes instances are returned rather than new brushes.
                if (priorityValue == CalleVex.Common.Data.PriorityEnumType.HI)
                {
                    resultColor = Brushes.Blue;
                }
                else if (priorityValue == CalleVex.Common.Data.PriorityEnumType.NORMAL)
                {
                    resultColor = Brushes.Black;
                }
                else if (priorityValue == CalleVex.Common.Data.PriorityEnumType.LOW)
                {
                    resultColor = Brushes.Red;
                }
                else
                {
                    resultColor = Brushes.Black;
                }

                return resultColor;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 우선 순위에 따른 아이콘 Visibility를 리턴한다.
    /// </summary>
    public class PriorityIconConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                Visibility result = Visibility.Collapsed;
                CalleVex.Common.Data.PriorityEnumType priorityValue = (CalleVex.Common.Data.PriorityEnumType)value;
                // Parameters "0", "1" and "2" name the HI, NORMAL and LOW icon slots, and an
                // element shows only when its slot matches the priority. For example, LOW is
                // Visible with "2" and Collapsed with "0".
                if (priorityValue == CalleVex.Common.Data.PriorityEnumType.HI && param.ToString().Equals("0"))
                {
                    result = Visibility.Visible;
                }
                else if (priorityValue == CalleVex.Common.Data.PriorityEnumType.NORMAL && param.ToString().Equals("1"))
                {
                    result = Visibility.Visible;
                }
                else if (priorityValue == CalleVex.Common.Data.PriorityEnumType.LOW && param.ToString().Equals("2"))
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }

                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return 0;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }
}
