/*
 * Three converters, one for each list view style (Normal, Group and Card). Each returns true only
 * when the bound WidgetListViewStyle equals its own style, so each can drive the checked state of
 * one view-style button. A null or non-enum value makes the cast throw, and the catch returns
 * false. Because exactly one style matches at a time, at most one of the three converters returns
 * true for a given value.
 */
using System;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
namespace CalleVex.Widget.PhoneBook.View
{
    #region Normal
    /// <summary>
    /// True only for WidgetListViewStyle.Normal.
    /// </summary>
    public class ViewChangeBtnNormalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((WidgetListViewStyle)value == WidgetListViewStyle.Normal) return true;
                else return false;
            }
            catch
            {
                // A failed cast, for example from a null binding value, leaves the Normal button
                // unchecked.
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
    #endregion

    #region Group
    /// <summary>
    /// True only for WidgetListViewStyle.Group; any other style or an invalid value gives false.
    /// </summary>
    public class ViewChangeBtnGroupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((WidgetListViewStyle)value == WidgetListViewStyle.Group) return true;
                else return false;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
    #endregion

    #region Card
    /// <summary>
    /// True only for WidgetListViewStyle.Card; any other style or an invalid value gives false.
    /// </summary>
    public class ViewChangeBtnCardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((WidgetListViewStyle)value == WidgetListViewStyle.Card) return true;
                else return false;
                
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
    #endregion
}
