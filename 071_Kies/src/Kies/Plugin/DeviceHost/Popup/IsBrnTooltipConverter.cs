/*
 * Picks a localized tooltip string for one restore entry, chosen by its BnrState. The binding
 * value is a collection of RestoreContent, and the converter parameter is the entry's index, given
 * as a string.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class IsBrnTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            String tooltip = string.Empty;
            ObservableCollection<RestoreContent> content = value as ObservableCollection<RestoreContent>;

            int index = 0;
            if (null != content)
            {
                // If the parameter does not parse, TryParse leaves index at 0, so the first entry
                // is used.
                Int32.TryParse((string)parameter, out index);

                // An index past the end returns Visibility.Collapsed rather than a string, so the
                // binding gets no tooltip text.
                if (content.Count <= index)
                {
                    return Visibility.Collapsed;
                }
            }

            // When value is not the expected collection, content is null and the indexing below
            // throws; the catch then returns the empty tooltip.
            try
            {
                switch (content[index].BnrState)
                {
                    // None and Ready share the standby text, and DiscFull and ItemOverFlow share
                    // the disk-full text. A state not listed here leaves the tooltip empty.
                    case RestoreState.None:
                        tooltip = Res.MSG_PodcastStandby; break;
                    case RestoreState.Ready:
                        tooltip = Res.MSG_PodcastStandby; break;
                    case RestoreState.Failed:
                        tooltip = Res.MNU_ResultNotTransfer; break;
                    case RestoreState.Success:
                        tooltip = Res.MNU_Success; break;
                    case RestoreState.DiscFull:
                        tooltip = Res.MNU_ResultFailDiskFull; break;
                    case RestoreState.ItemOverFlow:
                        tooltip = Res.MNU_ResultFailDiskFull; break;
                    case RestoreState.Cancel:
                        tooltip = Res.MNU_Cancel; break;
                }
            }
            catch
            {
                return tooltip;
            }
    
           return tooltip;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
