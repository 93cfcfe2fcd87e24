/*
 * Formats numeric media properties for display, chosen by the converter parameter. It handles play
 * time, bitrate in kbps, file size in KB or MB, item counts, and track, disc or year numbers,
 * which are read from the value or from a DataRowView column. A null or unset value counts as 0.
 * Time and size text comes from the shared MediaFileManager, which is fetched from
 * ContentsManagerData on every call. An unmatched parameter returns null. ConvertBack parses text
 * back into a long.
 */
using System;
using System.Windows.Data;
using System.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
    [ValueConversion(typeof(long), typeof(string))]
    public class IntegralConverter : IValueConverter
    {
        /// <summary>
        /// Reassigned from ContentsManagerData.FileInfoManager at the start of every Convert, not
        /// cached once.
        /// </summary>
        private CalleVex.Media.MediaFileManager fileManager;
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = null;

            fileManager = ContentsManagerData.FileInfoManager;

            if (value == System.Windows.DependencyProperty.UnsetValue ||
                value == null)
            {
                // A boxed 0 lets the parse calls below succeed, so a missing value formats as zero
                // time, zero size or a count of zero.
                value = 0;
            }

            if ((string)parameter == "PlayTime")
            {
                result = fileManager.GetPlayTimeToString((System.UInt64)long.Parse(value.ToString()));
            }
            else if ((string)parameter == "Bitrate")
            {
                // Integer division truncates; for example, 128999 is shown as "128kbps".
                result = string.Format("{0}kbps", (int.Parse(value.ToString())) / 1000);
            }
            else if ((string)parameter == "FileSize")
            {
                // The manager formats the number in KB and the unit is appended here with no
                // space, whereas the MB branch appends " MB".
                result = fileManager.GetFileSizeToString((System.UInt64)ulong.Parse(value.ToString()), "KB");
                result = result + "KB";
            }
            else if ((string)parameter == "FileSize_MB")
            {
                result = fileManager.GetFileSizeToString((System.UInt64)ulong.Parse(value.ToString()), "MB");
                result = result + " MB";
            }
            else if ((string)parameter == "TotalCount")
            {
                // For example, a value of 12 gives "12" followed by the localized Res.CTM_Items
                // text.
                result = value + Res.CTM_Items;
            }
            else if (parameter.ToString().Equals("TrackNo") ||
                     parameter.ToString().Equals("DiscNo") ||
                     parameter.ToString().Equals("Year"))
            {
                // When the value is a whole DataRowView row, the parameter also serves as the
                // column name to read.
                string friendsParam = parameter.ToString();

                if (value is DataRowView)
                {
                    DataRowView drvTemp = value as DataRowView;
                    result = drvTemp[friendsParam].ToString();


                    // TryParse leaves temp at 0 on failure, so empty or non-numeric column text is
                    // kept; only negative numbers are blanked. For example, "-1" becomes empty.
                    int temp = -1;
                    int.TryParse(result, out temp);

                    if (temp < 0)
                    {
                        result = string.Empty;
                    }
                }
                else
                {
                    result = value.ToString();

                    // Outside a row, only the exact string "-1" is blanked; other negatives such
                    // as "-2" are shown as they are.
                    if (result.CompareTo("-1") == 0)
                    {
                        result = string.Empty;
                    }
                }
            }
            else if ((string)parameter == "PlayLength")
            {
                // Reads the "PlayLength" column when bound to a row, and the value's own text
                // otherwise.
                DataRowView tempValue = null;
                string resultParam = "";
                if (value is DataRowView)
                {
                    tempValue = value as DataRowView;
                    resultParam = tempValue["PlayLength"].ToString();
                }
                else
                {
                    resultParam = value.ToString();
                }

                // An empty, DBNull or unparsable column is shown as 0; a negative value wraps to a huge
                // UInt64.
                long playLength = 0;
                long.TryParse(resultParam, out playLength);
                result = fileManager.GetPlayTimeToString((System.UInt64)playLength);
            }

            return result;
        }

        /// <summary>
        /// Parses the edited text with integer number style and the current culture; the value must
        /// be a numeric string.
        /// </summary>
        public object ConvertBack(object value, 
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return long.Parse(value as string,
                              System.Globalization.NumberStyles.Integer,
                              System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
