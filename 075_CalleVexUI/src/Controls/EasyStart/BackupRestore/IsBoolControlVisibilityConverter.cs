/*
 * Maps a BackupState to a Visibility so that the transfer control is shown only while a backup or
 * restore is in the Transfer state. Every other state collapses it, including values outside the
 * named cases. It is the counterpart of IsBoolTextBoxVisibilityConverter, which shows the result
 * text in the opposite states.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    /// <summary>
    /// 백업, 리스토어 Ready, Transfer, 실패 Control 보여줌
    /// </summary>
    public class IsBoolControlVisibilityConverter : IValueConverter
    {
        #region Method

        
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility resultControl = Visibility.Collapsed;
            // The value must be a boxed BackupState: unboxing any other type throws, and a null
            // value throws before the switch is reached.
            switch ((BackupState)value)
            {
                case BackupState.Ready:
                    resultControl = Visibility.Collapsed;
                    break;
                case BackupState.Transfer:
                    resultControl = Visibility.Visible;
                    break;
                case BackupState.Failed:
                    resultControl = Visibility.Collapsed;
                    break;
                case BackupState.ItemOverFlow:
                    resultControl = Visibility.Collapsed;
                    break;
                case BackupState.DiscFull:
                    resultControl = Visibility.Collapsed;
                    break;
                case BackupState.Success:
                    resultControl = Visibility.Collapsed;
                    break;
                case BackupState.Cancel:
                    resultControl = Visibility.Collapsed;
                    break;
                default :
                    resultControl = Visibility.Collapsed;
                    break;
            }

            return resultControl;
        }

        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
        {
            // Returns an empty string for any input, because there is no mapping from Visibility
            // back to BackupState.
            return "";
        }

        #endregion
    }
}
