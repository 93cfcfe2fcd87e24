/*
 * Maps a BackupState to the Visibility of the result text. The text is shown for Ready and for
 * every finished state (Success, Failed, ItemOverFlow, DiscFull, Cancel) and hidden during
 * Transfer. For the named states this is the reverse of IsBoolControlVisibilityConverter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// 백업, 리스토어시 결과 텍스트 보여주기 콘버터
    /// </summary>
    public class IsBoolTextBoxVisibilityConverter : IValueConverter
    {
        #region Method

        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            // Starts as Collapsed because the switch has no default, so a value outside the named
            // states leaves the text hidden.
            Visibility resultText = Visibility.Collapsed;

            switch ((BackupState)value)
            {
                case BackupState.Ready:
                    resultText = Visibility.Visible;
                    break;
                case BackupState.Transfer:
                    resultText = Visibility.Collapsed;
                    break;
                case BackupState.Failed:    // Backup 실패 
                    resultText = Visibility.Visible;
                    break;
                case BackupState.ItemOverFlow:  // Backup 실패 
                    resultText = Visibility.Visible;
                    break;
                case BackupState.DiscFull:  // Backup 실패 
                    resultText = Visibility.Visible;
                    break;
                case BackupState.Success:   // Backup 성공
                    resultText = Visibility.Visible;
                    break;
                case BackupState.Cancel:
                    resultText = Visibility.Visible;
                    break;
                     
            }

            return resultText;
        }

        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
        {
            // Returns an empty string for any input; no reverse conversion is done.
            return "";
        }

        #endregion
    }
}
