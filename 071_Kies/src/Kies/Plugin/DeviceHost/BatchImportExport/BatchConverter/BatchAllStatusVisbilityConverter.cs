/*
 * Converts a batch item's task status into a Visibility, so that an element is shown only when the
 * status read from the bound value matches the status named in the binding parameter. The
 * parameter must have the form "key;status". The key goes to BatchConverterUtil.GetValue with
 * StateValue.Status, and the status word is mapped by GetStatusType. A HalfSuccess status counts
 * as a match for "Fail". Conversion is one-way only.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Kies.Interface.MainUI;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchAllStatusVisbilityConverter : IValueConverter
    {
        /// <summary>
        /// Maps a status word to a TaskStatus by comparing it against four fixed words. Any other
        /// text, including an empty string, falls through to None. For example "Progress" gives
        /// InProgress, while "Done" gives None, so a "key;Done" parameter shows the element for
        /// items whose status is None.
        /// </summary>
        public TaskStatus GetStatusType(string parameter)
        {
            TaskStatus statusType = TaskStatus.None;

            if (parameter.CompareTo("Progress") == 0)
            {
                statusType = TaskStatus.InProgress;
            }
            else if (parameter.CompareTo("Success") == 0)
            {
                statusType = TaskStatus.Success;
            }
            else if (parameter.CompareTo("Fail") == 0)
            {
                statusType = TaskStatus.Fail;
            }
            else if (parameter.CompareTo("Exclude") == 0)
            {
                statusType = TaskStatus.Excluded;
            }

            return statusType;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing or non-string parameter cannot name a status, so the element is hidden.
            if (!(parameter is string))
            {
                return Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty((string)parameter))
            {
                return Visibility.Collapsed;
            }

            string[] parameters = ((string)parameter).Split(new char[] { ';' });
            // Exactly one separator is required. "Music;Fail" passes; "Music" and "a;b;c"
            // collapse. "Music;" passes with an empty status word, which maps to None.
            if (parameters.Length <= 1 || parameters.Length > 2)
            {
                return Visibility.Collapsed;
            }

            switch ((TaskStatus)BatchConverterUtil.GetValue(value, parameters[0], StateValue.Status))
            {
                case TaskStatus.None:
                    if (GetStatusType(parameters[1]) == TaskStatus.None)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                case TaskStatus.InProgress:
                    if (GetStatusType(parameters[1]) == TaskStatus.InProgress)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                case TaskStatus.Success:
                    if (GetStatusType(parameters[1]) == TaskStatus.Success)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                case TaskStatus.Fail:
                    if (GetStatusType(parameters[1]) == TaskStatus.Fail)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                // A partly successful task is displayed on the failure indicator, not on the
                // success one.
                case TaskStatus.HalfSuccess:
                    if (GetStatusType(parameters[1]) == TaskStatus.Fail)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case TaskStatus.Excluded:
                    if (GetStatusType(parameters[1]) == TaskStatus.Excluded)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // Any status without its own case is hidden whatever the parameter asks for.
                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only source-to-target bindings are supported; a two-way binding reaching this throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
