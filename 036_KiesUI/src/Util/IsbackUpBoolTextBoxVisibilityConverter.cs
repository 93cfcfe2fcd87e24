/*
 * Hides a text box while a bound BackupState is Transfer and shows it for Ready, Success, Failed,
 * ItemOverFlow, DiscFull and Cancel. Except for None, which both collapse, this is the complement
 * of the control converter, so the two elements swap during a transfer. ConvertBack returns an
 * empty string.
 */
namespace Kies.UI.Util
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class IsbackUpBoolTextBoxVisibilityConverter : IValueConverter
    {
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
            // None has no case and keeps the initial Collapsed, as does any number outside the
            // enum. Example: value 0 (None) collapses, while value 1 (Ready) shows.
            switch ((BackupState)value)
            {
                case BackupState.Ready:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.Transfer:
                    visibility = Visibility.Collapsed;
                    break;
                case BackupState.Failed:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.ItemOverFlow:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.DiscFull:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.Success:
                    visibility = Visibility.Visible;
                    break;
                case BackupState.Cancel:
                    visibility = Visibility.Visible;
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
