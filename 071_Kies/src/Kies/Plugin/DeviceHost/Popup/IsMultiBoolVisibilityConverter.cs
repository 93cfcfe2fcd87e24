/*
 * Turns one field of one restore entry into a Visibility for XAML bindings. The parameter is a
 * ';'-separated string of the form index;viskind;stateKind. Convert picks the entry by index. If
 * viskind names the IsDataExist property, visibility follows that bool. Otherwise stateKind is
 * compared with the fields of bnrStateStruct to choose a helper. Each helper returns Visible for
 * one or two specific states and Collapsed for every other state.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class IsMultiBoolVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Visible only for RestoreState.Ready. The value must be a boxed RestoreState, or the cast
        /// throws.
        /// </summary>
        public Visibility IsBoolVisibilityReady(Object value)
        {
            Visibility visibility = Visibility.Collapsed;

            RestoreState restoreState = (RestoreState)value;

            if (restoreState == RestoreState.Ready)
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        public Visibility IsBoolVisibilitySucess(Object value)
        {
            Visibility visibility = Visibility.Collapsed;

            RestoreState restoreState = (RestoreState)value;
            if (restoreState == RestoreState.Success)
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        /// <summary>
        /// Failed and DiscFull both count as a failure here. ItemOverFlow is handled by
        /// IsBoolVisibilityOverFlow instead.
        /// </summary>
        public Visibility IsBoolVisibilityFailed(Object value)
        {
            Visibility visibility = Visibility.Collapsed;

            RestoreState restoreState = (RestoreState)value;
            switch (restoreState)
            {
                case RestoreState.Failed:
                    visibility = Visibility.Visible;
                    break;
                case RestoreState.DiscFull:
                    visibility = Visibility.Visible;
                    break;
            }
            return visibility;
        }

        /// <summary>
        /// Groups ItemOverFlow with Cancel. Any other state, including Failed, stays Collapsed.
        /// </summary>
        public Visibility IsBoolVisibilityOverFlow(Object value)
        {
            Visibility visibility = Visibility.Collapsed;

            RestoreState restoreState = (RestoreState)value;
            switch (restoreState)
            {
                case RestoreState.ItemOverFlow:
                    visibility = Visibility.Visible;
                    break;
                case RestoreState.Cancel:
                    visibility = Visibility.Visible;
                    break;
            }
            return visibility;
        }

        /// <summary>
        /// Reads the same BnrState value as a BackupState and shows the icon only while it is
        /// Transfer.
        /// </summary>
        public Visibility BoolVisbilityIcon(Object value)
        {
            Visibility visibility = Visibility.Collapsed;

            BackupState backupState = (BackupState)value;
            if (backupState == BackupState.Transfer)
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        /// <summary>
        /// Unboxes the value straight to bool, so a non-bool value throws instead of returning
        /// Collapsed.
        /// </summary>
        public Visibility BoolVisbility(Object value)
        {
            if ((bool)value == true)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = (string)parameter;

            string index = string.Empty;
            string viskind = string.Empty;
            string stateKind = string.Empty;

            // Example: "0;a" splits into two parts. Reading parameters[2] then throws, and the
            // catch returns Collapsed. Extra parts past the third are ignored.
            string[] parameters = parameterString.Split(new char[] { ';' });

            try
            {
                index = parameters[0];
                viskind = parameters[1];
                stateKind = parameters[2];
            }
            catch
            {
                return Visibility.Collapsed;
            }

            ObservableCollection<RestoreContent> content = value as ObservableCollection<RestoreContent>;

            if (null != content)
            {
                int index2 = 0;
                // An unparsable index falls back to 0, the first entry.
                Int32.TryParse(index, out index2);
                if (content.Count <= index2)
                {
                    return Visibility.Collapsed;
                }

                PropertyKindStruct PropertyKindStruct = new PropertyKindStruct();
                // The IsDataExist match is checked before any state kind, so a matching viskind
                // makes the third part irrelevant.
                if (PropertyKindStruct.IsDataExist.Equals(viskind))
                {
                    return BoolVisbility(content[index2].IsDataExist);
                }

                bnrStateStruct stateKindStruct = new bnrStateStruct();

                // Only the first stateKind match is used. A string matching none of the fields
                // returns Collapsed.
                if (stateKindStruct.Ready.Equals(stateKind))
                {
                    return IsBoolVisibilityReady(content[index2].BnrState);
                }
                else if (stateKindStruct.Sucess.Equals(stateKind))
                {
                    return IsBoolVisibilitySucess(content[index2].BnrState);
                }
                else if (stateKindStruct.Failed.Equals(stateKind))
                {
                    return IsBoolVisibilityFailed(content[index2].BnrState);
                }
                else if (stateKindStruct.OverFlow.Equals(stateKind))
                {
                    return IsBoolVisibilityOverFlow(content[index2].BnrState);
                }
                else if (stateKindStruct.Icon.Equals(stateKind))
                {
                    return BoolVisbilityIcon(content[index2].BnrState);
                }
                else
                    return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
