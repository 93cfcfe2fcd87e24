/*
 * WPF value converters that turn message data into what the message viewer's bindings show: icon
 * pack URIs and tooltip text chosen by message type and FolderType, lock state, whether there are
 * attachments, contact text or lists, visibility from counts, flags or type, the first page's
 * text, and date labels. Each class is stateless and independent of the others. The multi-value
 * converters read fixed positions in the values array, so the binding must supply its inputs in
 * that order. Only MessageLockConverter, VisibleConverter and SMSMMSConverter map values back;
 * every other ConvertBack returns null or a fixed value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.UI.Events;
using System.Windows;
using System.Windows.Threading;

namespace CalleVex.Widget.MessageViewer
{
    /// <summary>
    /// Expects value[0] to be the message type string and value[1] a FolderType. "SMS" in INBOX,
    /// SENTITEMS or DRAFTS gives the same image pack URI, and "MMS" in those folders gives an empty
    /// string. Anything else falls through to the default URI. For example, ("MMS", INBOX) gives
    /// "", but ("MMS", any other folder) gives the image URI.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class MessageIconTypeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            // Only a null array is caught here; an array with fewer than two entries throws at the
            // indexing below.
            if (value == null)
            {
                return "";
            }

            if (value[0] is string && value[1] is FolderType)
            {
                string strMessageType = (string)value[0];
                FolderType e = (FolderType)value[1];
                // This is an exact, case-sensitive match, so "sms" is not treated as SMS and falls
                // through to the default icon.
                if (strMessageType == "SMS")
                {
                    if (e == FolderType.INBOX)
                    {
                        return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_icon_MessageViewer.png";
                    }
                    else if (e == FolderType.SENTITEMS)
                    {
                        return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_icon_MessageViewer.png";
                    }
                    else if (e == FolderType.DRAFTS)
                    {
                        return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_icon_MessageViewer.png";
                    }
                }
                else if (strMessageType == "MMS")
                {
                    if (e == FolderType.INBOX)
                    {
                        return "";
                    }
                    else if (e == FolderType.SENTITEMS)
                    {
                        return "";
                    }
                    else if (e == FolderType.DRAFTS)
                    {
                        return "";
                    }
                }
            }
            // This is reached for unknown message types, folders other than the three above, and
            // inputs of the wrong type.
            return "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_icon_MessageViewer.png";

        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Takes the same two inputs as MessageIconTypeConverter, in the same order. It returns the Res
    /// tooltip string for each of the six SMS/MMS and INBOX/SENTITEMS/DRAFTS pairs. Any other
    /// combination, and a null array, gives an empty string.
    /// </summary>
    public class MessageIconTypeToolTipConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }

            if (value[0] is string && value[1] is FolderType)
            {
                string strMessageType = (string)value[0];
                FolderType e = (FolderType)value[1];
                if (strMessageType == "SMS")
                {
                    if (e == FolderType.INBOX)
                    {
                        return Res.MMW_TIP_Receive_SMS;
                    }
                    else if (e == FolderType.SENTITEMS)
                    {
                        return Res.MMW_TIP_Send_SMS;
                    }
                    else if (e == FolderType.DRAFTS)
                    {
                        return Res.MMW_TIP_Draft_SMS;
                    }
                }
                else if (strMessageType == "MMS")
                {
                    if (e == FolderType.INBOX)
                    {
                        return Res.MMW_TIP_Receive_MMS;
                    }
                    else if (e == FolderType.SENTITEMS)
                    {
                        return Res.MMW_TIP_Send_MMS;
                    }
                    else if (e == FolderType.DRAFTS)
                    {
                        return Res.MMW_TIP_Draft_MMS;
                    }
                }
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Convert treats -1 as unlocked (false) and every other int, including 0, as locked (true),
    /// writing "Unlock" or "Lock" to the trace each time. ConvertBack maps true to AttributeType.RO
    /// and false to AttributeType.NONE.
    /// </summary>
    [ValueConversion(typeof(int), typeof(bool))]
    public class MessageLockConverter : IValueConverter
    {
        #region IValueConverter Members

        // int -> bool
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a boxed int: a value of another type throws InvalidCastException, and
            // null throws NullReferenceException.
            int isLocked = (int)value;
            if (isLocked == -1)
            {
                System.Diagnostics.Trace.WriteLine("Unlock");
                return false;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Lock");
                return true;
            }
        }

        // bool -> int
        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            bool isLocked = (bool)value;
            if (isLocked)
            {
                return AttributeType.RO;
            }
            else
            {
                return AttributeType.NONE;
            }
        }

        #endregion

    }

    /// <summary>
    /// Gives true only for a MessageItem whose AttachedFileList has at least one entry. Null and
    /// any other type give false.
    /// </summary>
    [ValueConversion(typeof(MessageItem), typeof(bool))]
    public class AttachedFileIconConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            MessageItem item = value as MessageItem;
            if (item != null)
            {
                // AttachedFileList itself must not be null, or this line throws.
                if (item.AttachedFileList.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Inputs are value[0] FolderType, value[1] the sender string and value[2] a List&lt;string&gt;
    /// of receivers. Inbox messages show the sender, or Res.MMW_NoNumber when the sender is empty
    /// or whitespace. Every other folder shows the receivers joined by "; ". Wrong-typed inputs
    /// give "".
    /// </summary>
    public class ContactToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            // A null sender fails the is-string test, so the whole conversion returns "" instead
            // of the no-number text.
            if (value[0] is FolderType && value[1] is string && value[2] is List<string>)
            {
                FolderType Folder = (FolderType)value[0];
                string Sender = (string)value[1];
                List<string> Receivers = (List<string>)value[2];

                if (Folder == FolderType.INBOX)
                {
                    if (Sender.Trim().Length == 0)
                    {
                        return Res.MMW_NoNumber;
                    }
                    else
                    {
                        return Sender;
                    }
                }
                else
                {
                    // isFirst puts the separator before every receiver except the first. For
                    // example, ["111","222","333"] becomes "111; 222; 333", and an empty list
                    // becomes "".
                    bool isFirst = true;
                    string strReceivers = "";
                    foreach (string str in Receivers)
                    {
                        if (isFirst == false)
                        {
                            strReceivers += "; ";
                        }
                        else
                        {
                            isFirst = false;
                        }
                        strReceivers += str;
                    }
                    return strReceivers;
                }
            }
            else
            {
                return "";
            }
        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Takes the same three inputs as ContactToStringConverter but returns a new
    /// List&lt;string&gt;. For INBOX the list holds one entry, the sender or Res.MMW_NoNumber. For
    /// other folders it holds a copy of the receivers. With a null array or wrong-typed inputs it
    /// returns an empty string, not a list.
    /// </summary>
    public class ContactToListConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            if (value[0] is FolderType && value[1] is string && value[2] is List<string>)
            {
                FolderType Folder = (FolderType)value[0];
                string Sender = (string)value[1];
                List<string> Receivers = (List<string>)value[2];
                List<string> returnObj = new List<string>();

                if (Folder == FolderType.INBOX)
                {
                    if (Sender.Trim().Length == 0)
                    {
                        returnObj.Add(Res.MMW_NoNumber);
                    }
                    else
                    {
                        returnObj.Add(Sender);
                    }
                }
                else
                {
                    foreach (string str in Receivers)
                    {
                        returnObj.Add(str);
                    }
                }
                return returnObj;
            }
            else
            {
                return "";
            }
        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Visible only for a count of 2 or more. Null, 0 and 1 give Collapsed, and a non-int value
    /// throws on the unboxing.
    /// </summary>
    public class CountToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            int count = (int)value;
            if (count > 1)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Shows the count minus one with a leading "+". For example, 3 gives "+2" and 1 gives "+0". A
    /// count of 0 gives "+-1". Null gives "".
    /// </summary>
    public class ExtraPersonConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            int count = (int)value;
            count--;
            string describe = "+" + count.ToString();
            return describe;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// The input is read as IMessageInfo whatever the attribute declares. The result is the text of
    /// the first page in Content.PageList whose HasText is true. Null input, null Content and no
    /// text page all give "".
    /// </summary>
    [ValueConversion(typeof(MessageItem), typeof(string))]
    public class TextContentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            IMessageInfo item = value as IMessageInfo;
            if (item != null && item.Content != null)
            {
                foreach (MessagePage page in item.Content.PageList)
                {
                    if (page.HasText)
                    {
                        // Each vertical tab character becomes a space, and only this first text
                        // page is returned.
                        return page.TextContent.Replace("\v", " ");
                    }
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Maps bool to Visible or Collapsed. ConvertBack gives true only for Visible, so both Hidden
    /// and Collapsed map back to false.
    /// </summary>
    public class VisibleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            bool flag = (bool)value;
            if (flag)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            Visibility vis = (Visibility)value;
            if (vis == Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Visible only for the exact string "MMS". Null or any other string gives Collapsed, and a
    /// non-string value throws InvalidCastException. ConvertBack turns Visible into true, not into
    /// a type string.
    /// </summary>
    public class SMSMMSConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            string messageType = (string)value;
            if (messageType == "MMS")
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            Visibility vis = (Visibility)value;
            if (vis == Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Passes the bool through unchanged. ConvertBack always returns false, whatever the input.
    /// </summary>
    public class EnabledConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            bool FileFull = (bool)value;
            if (FileFull)
                return true;
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return false;
        }

        #endregion
    }

    /// <summary>
    /// DateTime.MinValue is treated as "no date" and shown as empty. Any other date is shown as the
    /// short date, a space, then the short time, both in the current thread culture. Non-DateTime
    /// input gives "".
    /// </summary>
    public class DateFormatConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                if (date == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return date.ToShortDateString() + " " + date.ToShortTimeString();
                }
            }
            else
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Always returns "0" whatever the input. Binding.DoNothing in ConvertBack tells the binding
    /// engine to leave the source unchanged.
    /// </summary>
    public class SelectViewConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return "0";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }

    /// <summary>
    /// Labels a DateTime by how many calendar days it lies before today. 0 days gives the today
    /// text and 1 gives the yesterday text, each followed by the short date. 2 or 3 days gives the
    /// formatted N-days text plus the date. Older dates, and dates after today, show only the date.
    /// Non-DateTime values are returned unchanged.
    /// </summary>
    public class DayGroupConvertor : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if (!(value is DateTime))
            {
                return value;
            }


            DateTime dt = (DateTime)value;
            DateTime dtNow = DateTime.Today;

            TimeSpan span;
            string dtRet = "";

            // Both sides are at midnight, so only calendar days count. For example, late yesterday
            // evening and early this morning are 1 day apart, and a date after today gives a
            // negative count that reaches the plain-date branch.
            span = dtNow - dt.Date;
            if (span.Days == 0)
            {
                // The ShortDatePattern has no time part, so the time of day is dropped from every
                // label.
                dtRet = Res.MMW_Today + " " + dt.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
            }
            else if (span.Days == 1)
            {
                dtRet = Res.MMW_Yesterday + " " + dt.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
            }
            else if ((span.Days == 2) || (span.Days == 3))
            {
                string before_n_days = Res.MMW_Before_N_Days;
                // Res.MMW_Before_N_Days is used as a format string that gets span.Days, 2 or 3, as
                // argument {0}.
                dtRet = String.Format(before_n_days, span.Days) + " " + dt.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
            }
            else
            {
                dtRet = dt.ToString(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);                
            }

            return dtRet;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
