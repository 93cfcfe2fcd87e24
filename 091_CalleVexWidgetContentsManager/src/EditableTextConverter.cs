/*
 * Computes display text for an EditableTextBlock from a multi-binding: the block in values[0], the
 * raw text in values[1] and an optional field name in values[2]. Empty text becomes
 * Res.CTM_NoName. For "Year", a number outside 1–9999 also becomes CTM_NoName, and so does a
 * negative number for "TrackNo" or "TotalTrack". The result is written to the block's Text and
 * also returned.
 */
using System.Windows.Data;
using System;
using CalleVex.UI.Controls;
using System.Windows;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    public class EditableTextConverter : IMultiValueConverter
    {
        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be the block itself; an empty or missing value, or one that is not an
            // EditableTextBlock, returns null and leaves the block untouched.
            if ((values[0] == DependencyProperty.UnsetValue) ||
                (values[0] == null) ||
                (values[0].Equals(string.Empty)))
            {
                return null;
            }

            EditableTextBlock textBlock = values[0] as EditableTextBlock;
            if (null == textBlock)
            {
                return null;
            }

            string text;
            if ((values[1] == DependencyProperty.UnsetValue) ||
                (values[1] == null) ||
                (values[1].Equals(string.Empty)))
            {
                text = Res.CTM_NoName;
            }
            else
            {
                text = values[1].ToString();
            }

            // The field name is optional, so a two-value binding uses the text as given.
            if (values.Length > 2 &&
                values[2] != DependencyProperty.UnsetValue &&
                values[2] != null)
            {
                if (values[2].ToString() == "Year")
                {
                    int temp = -1;
                    // Text that is not numeric passes unchanged. For example, "1999" stays, "0"
                    // and "10000" become CTM_NoName, and "unknown" stays.
                    if (int.TryParse(text, out temp) &&
                        (temp <= 0 || temp > 9999))
                    {
                        text = Res.CTM_NoName;
                    }
                }
                else if (values[2].ToString() == "TrackNo" ||
                    values[2].ToString() == "TotalTrack")
                {
                    int temp = 0;
                    // Zero is kept for track fields; only negative numbers such as "-1" are
                    // replaced.
                    if (int.TryParse(text, out temp) &&
                        temp < 0)
                    {
                        text = Res.CTM_NoName;
                    }
                }
            }

            // Writes to the block directly as a side effect, in addition to returning the same
            // text to the binding.
            textBlock.Text = text;

            return text;
        }

        public object[] ConvertBack(object value, System.Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion //Methods
    }
}
