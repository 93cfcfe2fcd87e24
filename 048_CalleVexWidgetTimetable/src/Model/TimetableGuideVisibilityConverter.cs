/*
 * Multi-binding converter that shows either the guide panel or the timetable, depending on the
 * workspace's view type. As a side effect, it enables or disables the workspace's device buttons
 * to match whichever element is shown.
 */
using CalleVex.UI.Common;
using CalleVex.Widget.Timetable.ViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.Timetable.Model
{
    public class TimetableGuideVisibilityConverter : IMultiValueConverter
    {
       
        #region IMultiValueConverter 멤버

        /// <summary>
        /// values[0] must be the view type and values[1] the workspace view model. The string
        /// parameter names the element being asked about.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string paramString = (string)parameter;
                Visibility result = Visibility.Collapsed;
                PimsWorkspaceViewModel.PimsViewType viewType = (PimsWorkspaceViewModel.PimsViewType)values[0];
                TimetableWorkSpaceViewModel thisVM = values[1] as TimetableWorkSpaceViewModel;
                // GuideView is visible for every view type except ListView, and disables the
                // device buttons when shown. Timetable is the reverse and enables them. Any other
                // parameter stays Collapsed.
                if (paramString == "GuideView")
                {
                    result = viewType == PimsWorkspaceViewModel.PimsViewType.ListView ? Visibility.Collapsed : Visibility.Visible;
                    if (result == Visibility.Visible)
                        thisVM.SetDeviceButtonsEnabled(false);
                }
                else if (paramString == "Timetable")
                {
                    result = viewType == PimsWorkspaceViewModel.PimsViewType.ListView ? Visibility.Visible : Visibility.Collapsed;
                    if (result == Visibility.Visible)
                        thisVM.SetDeviceButtonsEnabled(true);
                }

                return result;
            }
            catch
            {
                // Any exception hides the element. Examples are a bad cast, too few values, or a
                // null view model when the buttons are toggled.
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The binding is one-way only, so nothing is converted back.
            return null;
        }

        #endregion
    }
}
