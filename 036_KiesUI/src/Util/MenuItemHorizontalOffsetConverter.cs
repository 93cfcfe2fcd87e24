/*
 * Holds one value converter that turns a width into a negative horizontal popup offset, and two
 * multi-binding converters that decide one Visibility from the same four inputs. The visibility
 * converters read an int count, two Visibility values and a bool. They return Visible only when
 * the count is zero, both visibilities are Collapsed and the bool is true. None of the three
 * supports converting back.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class MenuHorizontalOffsetConverter : IValueConverter
    {

        #region IValueConverter 멤버

        public object Convert(object values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double; any other boxed type throws on unboxing.
            double menuBorderOffsetWidth = (double)values;
            // Adds a 5-unit margin and negates, so a width of 100 gives -105, shifting the popup
            // left by the width plus the margin.
            double popupOffset = (menuBorderOffsetWidth + 5) * -1;

            return popupOffset;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    public class NoMusicViewVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 멤버

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each default applies when its slot is null or of another type: the count is 0, both
            // visibilities are Collapsed and the flag is false. A null in slot 1 or 2 therefore
            // counts as Collapsed.
            int count = default(int);
            Visibility videoSliderVisibility = Visibility.Collapsed;
            Visibility fullScreenContentVisibility = Visibility.Collapsed;
            bool isUseForcedSearchMode = false;

            try
            {
                if (values[0] != null && values[0] is int)
                {
                    count = (int)values[0];
                }

                if (values[1] != null && values[1] is Visibility)
                {
                    videoSliderVisibility = (Visibility)values[1];
                }

                if (values[2] != null && values[2] is Visibility)
                {
                    fullScreenContentVisibility = (Visibility)values[2];
                }

                // The flag defaults to false, so only an actual true in values[3] can make the
                // result Visible.
                if (values[3] is bool)
                {
                    isUseForcedSearchMode = (bool)values[3];
                }

                // All four conditions must hold. For example, a count of 3 or a Visible slider
                // gives Collapsed.
                if (count == 0 && videoSliderVisibility == Visibility.Collapsed && fullScreenContentVisibility == Visibility.Collapsed && isUseForcedSearchMode)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }


            }
            catch (Exception)
            {
                // Fewer than four values throws IndexOutOfRangeException here, which hides the
                // view.
                return Visibility.Collapsed;
            }


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Same rule as NoMusicViewVisibilityConverter.
    /// </summary>
    public class NoSearchViewDeviceThumbnailVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 멤버

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int count = default(int);
            Visibility videoSliderVisibility = Visibility.Collapsed;
            Visibility fullScreenContentVisibility = Visibility.Collapsed;
            bool isUseForcedSearchMode = false;

            try
            {
                if (values[0] != null && values[0] is int)
                {
                    count = (int)values[0];
                }

                if (values[1] != null && values[1] is Visibility)
                {
                    videoSliderVisibility = (Visibility)values[1];
                }

                if (values[2] != null && values[2] is Visibility)
                {
                    fullScreenContentVisibility = (Visibility)values[2];
                }

                if (values[3] is bool)
                {
                    isUseForcedSearchMode = (bool)values[3];
                }

                // Kept identical to the condition in NoMusicViewVisibilityConverter; changing one
                // without the other makes the two views disagree.
                if (count == 0 && videoSliderVisibility == Visibility.Collapsed && fullScreenContentVisibility == Visibility.Collapsed && isUseForcedSearchMode)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }


            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
