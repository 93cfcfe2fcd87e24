/*
 * Produces a one-line preview of a message: the text of the first page that has text, with
 * vertical tab characters replaced by spaces.
 */
using System;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    [ValueConversion( typeof( MessageItem ), typeof( String ) )]
    public class TextContentConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            // The as-cast yields null for objects that do not implement IMessageInfo, so those and
            // null inputs fall through to an empty string instead of throwing.
            var messageInfo = value as IMessageInfo;

            if (messageInfo != null && messageInfo.Content != null)
            {
                // Pages are scanned in list order, and only the first page with HasText set is
                // used. Example: pages of a picture, then "a\vb", then "c" give "a b".
                foreach (var page in messageInfo.Content.PageList)
                {
                    if (page.HasText)
                    {
                        return page.TextContent.Replace("\v", " ");
                    }
                }
            }

            return (String.Empty);
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
