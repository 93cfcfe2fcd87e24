/*
 * Shows a control only while a bound BackupState is Transfer. Every other state, including None
 * and numbers outside the enum, collapses it. The nested enum fixes the value order the binding
 * source must match, because the value is unboxed into it. ConvertBack returns an empty string.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class IsbackUpBoolControlVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Transfer is ordinal 2. Values are matched by number, so a source enum with a different
        /// order would show the control at the wrong time.
        /// </summary>
        public enum BackupState
        {
            None,
            Ready,
            Transfer,
            Success,
            Failed,
            ItemOverFlow,
            DiscFull,
            Cancel
        }

        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            // Only the Transfer case differs from the initial Collapsed; all the other cases and
            // the default keep it.
            switch ((BackupState)value)
            {
                case BackupState.Ready:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.Transfer:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.Failed:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.ItemOverFlow:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.DiscFull:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.Success:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.Cancel:
                    visibility = Visibility.Collapsed;
                    break;
                default:
                    visibility = Visibility.Collapsed;
                    break;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
