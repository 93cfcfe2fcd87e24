/*
 * Builds a size label for the first batch item whose type matches the service named by the
 * parameter. Music, Video, Photo, SNote, SMemo2 and TMemo2 items show their file size scaled by
 * 1024 with a unit suffix; other types show ItemsCount. An empty string is returned for a
 * non-collection value, a non-string parameter, no matching item, a non-positive size, or an
 * exception.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Collections.ObjectModel;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchTypeToSizeConverter : IValueConverter
    {
        /// <summary>
        /// Units in ascending order, each 1024 times the previous. The last entry accepts any
        /// remaining magnitude.
        /// </summary>
        private static readonly String[] EXT = 
        {
			"Byte",
			"KB",
			"MB",
			"GB", 
			"T"
		};

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<BatchItem>))
            {
                return string.Empty;
            }

            if (parameter is string)
            {
                return ItemsSize(value, BatchConverterUtil.GetType(parameter));
            }

            return string.Empty;
        }

        private string ItemsSize(object value, BatchServiceType type)
        {
            double len;
            string str;

            // Only the first item of the requested type decides the result.
            foreach (BatchItem item in (ObservableCollection<BatchItem>)value)
            {
                if (item.ItemType == type)
                {
                    if (type == BatchServiceType.Music ||
                        type == BatchServiceType.Video ||
                        type == BatchServiceType.Photo ||
                        type == BatchServiceType.SNote ||
                        type == BatchServiceType.SMemo2 ||
                        type == BatchServiceType.TMemo2)
                    {
                        try
                        {
                            // Zero or negative sizes give an empty label rather than "0Byte".
                            if (item.FileSize <= 0)
                            {
                                return string.Empty;
                            }

                            len = System.Convert.ToDouble(item.FileSize);

                            // Divides by 1024 until the value drops below 1024 or the last unit is
                            // reached. For example, 1536 becomes 1.5 and gives "1.5KB". 5000000
                            // becomes 4882.8125, then about 4.768, giving "4.77MB".
                            // Math.Round(len, 2).ToString() uses the current culture, so the
                            // decimal separator can differ.
                            foreach (string ext in EXT)
                            {
                                if (len < 1024 || EXT[EXT.Length - 1].Equals(ext))
                                {
                                    return string.Format("{0}{1}", Math.Round(len, 2).ToString() , ext);
                                }
                                else
                                {
                                    len = len / 1024;
                                }
                            }
                        }
                        catch
                        {
                            // Any exception while converting or formatting the size yields an
                            // empty label.
                            return string.Empty;
                        }

                        str = string.Format("0{0}", EXT[0]);

                        if (str.Equals("0Byte"))
                        { 
                            return string.Empty; 
                        }
                        else
                        {
                            return str;
                        }
                    }
                    else
                    {
                        // Non-file types show their item count as a plain number with no unit.
                        return item.ItemsCount.ToString();
                    }
                }
            }

            // Reached when no item has the requested type.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
