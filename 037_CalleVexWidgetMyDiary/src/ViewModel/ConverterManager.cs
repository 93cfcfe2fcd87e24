/*
 * One-way WPF value converters that turn diary view-model state into Visibility values, strings or
 * enum values for XAML bindings. Most pair the bound value with the ConverterParameter string, so
 * one converter can drive several elements, and each element shows only when its parameter matches
 * the value's case. Most wrap their work in try/catch and return a fixed fallback when a cast,
 * parse or null dereference fails; some also write the exception message to Trace. The ConvertBack
 * methods return placeholders, null or throw, instead of rebuilding the source value.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// 내장 메모리 경로인지 외장 메모리 경로인지 판단해서 Visibility를 리턴
    /// </summary>
    public class MemoryTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                MemoryType type = (MemoryType)value;
                // The parameter must be the exact lowercase string "internal" or "external". For
                // example, External with "external" gives Visible, and External with "internal"
                // gives Collapsed. A null parameter throws only when the type matches, because &&
                // short-circuits, and the catch then collapses the element.
                if (type == MemoryType.Internal && param.Equals("internal"))
                    return Visibility.Visible;
                if (type == MemoryType.External && param.Equals("external"))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 다이어리 항목에서 이름이 thumnail이면 Visible을 리턴
    /// </summary>
    public class DiaryThumnailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                // The text forms are compared, so an enum value matches the XAML parameter string
                // when the enum's name equals it. A null on either side throws on ToString and
                // collapses the element.
                if (value.ToString() == param.ToString())
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 일기항목은 타입에 의해 ToggleButton이의 색이 달라진다.
    /// </summary>
    public class MyDiaryListItemStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                // Returns the enum's name as a string. A null value, or a value of another type,
                // fails the unboxing and falls back to the ListItem name.
                MyDiaryListItemStyle type = (MyDiaryListItemStyle)value;
                return type.ToString();
            }
            catch
            {
                return MyDiaryListItemStyle.ListItem.ToString();
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 일기항목의 보기 타입에 해당하는 스트링을 리턴
    /// </summary>
    public class DiaryViewTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                // This follows the same pattern as the style converter: the DiaryType name comes
                // back as text, and a failed cast yields the TODAY name.
                DiaryType type = (DiaryType)value;
                return type.ToString();
            }
            catch
            {
                return DiaryType.TODAY.ToString();
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    public class MyDiaryListViewStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                // Unlike the converters above, this passes the enum through unchanged instead of
                // its name. The catch substitutes TodayView.
                MyDiaryListViewStyle type = (MyDiaryListViewStyle)value;
                return type;
            }
            catch
            {
                return MyDiaryListViewStyle.TodayView;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 일기만 보기에서 오늘(누적) Visibility를 리턴
    /// </summary>
    public class MyBoolVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            // The is-check turns null and non-bool values into Collapsed without raising any
            // exception, so this converter needs no try/catch.
            if (value is bool && (bool)value)
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Reverse conversion is unsupported: any write-back through this converter raises
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// today, 일기, 애니로그, 일기미션 뷰에 따른 리스트를 보여준다.
    /// </summary>
    public class MyDiaryListVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object param, CultureInfo culture)
        {
            try
            {
                // Each DiaryType has one matching parameter name: TODAY with "Today", DIARY with
                // "Diary", ANYLOG with "Anylog" and MISSION with "Mission". For example, DIARY is
                // Visible with "Diary" but Collapsed with "Today". The comparison is
                // case-sensitive, and any other DiaryType falls to the final Collapsed.
                if ((DiaryType)value == DiaryType.TODAY)
                {
                    if (param.ToString().Equals("Today"))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }

                if ((DiaryType)value == DiaryType.DIARY)
                {
                    if (param.ToString().Equals("Diary"))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }

                if ((DiaryType)value == DiaryType.ANYLOG)
                {
                    if (param.ToString().Equals("Anylog"))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }

                if ((DiaryType)value == DiaryType.MISSION)
                {
                    if (param.ToString().Equals("Mission"))
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }

                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type targetType, Object param, CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// 애니로그 컨트롤 뷰에서 선택된 애니로그에 따른 Visible을 리턴
    /// </summary>
    public class MyDiaryAnylogItemConverter : IValueConverter
    {
        public object Convert(object data, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Accepts either a bare AnyLogItem or a MyDiaryAnylogItemViewModel that wraps one.
                // If data is neither, item stays null, reading Type throws, and the catch supplies
                // the result.
                AnyLogItem item = data as AnyLogItem;
                if (item == null)
                {
                    MyDiaryAnylogItemViewModel viewModel = (data as MyDiaryAnylogItemViewModel);
                    if (viewModel != null)
                        item = viewModel.Item;
                }

                // Only these parameters show for each category: MOVIE shows Date; BOOK shows
                // Price, plus Store when Version is 2; WORKOUT shows Date, Time, Location and
                // Price; COMIC shows BookType, Author and Publish; RESTAURANT shows
                // RestaurantType, Location and Phone. Any other pairing ends Collapsed, including
                // categories not listed here. For example, a version-1 BOOK with "Store"
                // collapses.
                Category cate = item.Type;
                if (cate == Category.MOVIE)
                {
                    if (param.ToString().Equals("Date"))
                        return Visibility.Visible;
                }
                else if (cate == Category.BOOK)
                {
                    if (param.ToString().Equals("Price"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Store") && item.Version == 2)
                        return Visibility.Visible;
                }
                else if (cate == Category.WORKOUT)
                {
                    if (param.ToString().Equals("Date"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Time"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Location"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Price"))
                        return Visibility.Visible;
                }
                else if (cate == Category.COMIC)
                {
                    if (param.ToString().Equals("BookType"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Author"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Publish"))
                        return Visibility.Visible;
                }
                else if (cate == Category.RESTAURANT)
                {
                    if (param.ToString().Equals("RestaurantType"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Location"))
                        return Visibility.Visible;
                    if (param.ToString().Equals("Phone"))
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    public class MyDiaryAnylogItemMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Expects value[0] to be the Category and value[1] to be anything whose text
                // parses as an int. Fewer than two values, a wrong type or non-numeric text lands
                // in the catch. Only BOOK with version 2 is Visible.
                Category cate = (Category)value[0];
                int version = int.Parse(value[1].ToString());
                if (cate == Category.BOOK && version == 2)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,Object parameter, CultureInfo culture)
        {
            return new object[] { (bool)value, true };
        }
    }

    public class MyDiaryAnylogItemStarConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Both the value and the parameter are parsed from their text, and the element
                // shows when the value is at least the parameter. For example, value 3 shows the
                // elements with parameters 1, 2 and 3 but not 4.
                int target = int.Parse(value.ToString());
                if (target > int.Parse(param.ToString()) || target == int.Parse(param.ToString()))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        } 
    }

    /// <summary>
    /// 일기 미션 데코 Visibility를 리턴
    /// </summary>
    public class DecoVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                DecoType decoType = (DecoType)value;
                // Text decorations answer to "TEXT". Both image kinds, clipped and plain, answer
                // to "IMAGE", so one image element covers either.
                if (decoType == DecoType.TextDeco && param.ToString().Equals("TEXT"))
                    return Visibility.Visible;
                if (decoType == DecoType.ImageCliped && param.ToString().Equals("IMAGE"))
                    return Visibility.Visible;
                if (decoType == DecoType.ImageDeco && param.ToString().Equals("IMAGE"))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.Message);
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 그리드 셀 툴팁의 Visibility를 리턴
    /// </summary>
    public class ToolTipVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // A null value throws on ToString and is collapsed by the catch. An empty string
                // collapses directly, so only non-empty text shows the tooltip; whitespace counts
                // as content.
                if (string.IsNullOrEmpty(value.ToString()))
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 메모보기버튼 Content 글씨를 변경
    /// </summary>
    public class ButtonIsEndConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // Passes the bool through. Null gives false, and a non-bool value throws on the
                // cast and also gives false.
                if (value != null)
                {
                    bool isEnd = (bool)value;
                    return isEnd;
                }
                return false;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }
        }

        public object ConvertBack(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 스크롤뷰의 높이를 리턴
    /// </summary>
    public class ScrollViewerHeightConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                // The parameter is the base height, and each unit of a positive int value adds
                // 150. For example, parameter "200" with value 3 gives 200 + 3*150 = 650, while
                // zero, a negative value or null gives 200. The value must be a boxed int, because
                // the unboxing cast rejects other numeric types and sends them to the catch.
                int defaultHeight = int.Parse(param.ToString());
                if (value != null && (int)value > 0)
                {
                    return defaultHeight + ((int)value * 150);
                }
                return defaultHeight;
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
    /// 메모 아이콘 Visibility를 리턴
    /// </summary>
    public class MemoIconVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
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
    /// 컨텍스트메뉴 Visibility를 리턴
    /// </summary>
    public class ContextMenuVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                MyDiaryListItemStyle itemType = (MyDiaryListItemStyle)value;
                // Only the ListItem style shows the context menu; every other style collapses it.
                if (itemType == MyDiaryListItemStyle.ListItem)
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
    /// 값이 true면 Visible을 리턴
    /// </summary>
    public class MemoryVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                bool isVisible = (bool) value;
                if (isVisible)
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
    /// 체크한 항목의 Visibility를 리턴
    /// </summary>
    public class CheckedVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type typeTarget, Object param, CultureInfo culture)
        {
            try
            {
                bool isChecked = (bool) value;
                if (isChecked)
                    return Visibility.Visible;
                // Uses Hidden rather than Collapsed, so an unchecked mark still takes its layout
                // space and neighbouring elements do not shift when it toggles.
                return Visibility.Hidden;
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
