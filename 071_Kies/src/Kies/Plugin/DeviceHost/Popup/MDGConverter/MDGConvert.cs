/*
 * Provides WPF value converters for a data-conversion popup. Most of them take an
 * ObservableCollection of ConversionItem as the bound value and a content-type key string as
 * ConverterParameter. They map the key to a CONTENTTYPE, find the first item of that type, and
 * turn it into a visibility, a size or a count text. A wrong value type, a non-string parameter or
 * an unknown key falls back to Collapsed or an empty string. The other converters choose a Style
 * from a list-view kind, or a visibility from a long or a string. Every ConvertBack throws, except
 * the style converter's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Plugin.MDGLib;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{
    /// <summary>
    /// Shows an element for a content type only when the first collection item of that type is not
    /// in async status. It is the visibility counterpart of MDGAsyncToolTipTypeToStringConverter.
    /// </summary>
    public class MDGAsyncToolTipTypeToVisibleConverter : IValueConverter
    {
        #region IValueConverter Memebers
        /// <summary>
        /// The parameter is compared with string.Equals, which is ordinal and case-sensitive, so
        /// "phonebook" matches no branch and yields Collapsed. The "Applications" key returns a
        /// boxed bool rather than a Visibility.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The is-check already rejects null, so the null test only spares the type check. Any
            // other collection type, including a List of the same items, gives Collapsed.
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return Visibility.Collapsed;

            if (!(parameter is string))
                return Visibility.Collapsed;

            if (((string)parameter).Equals("Phonebook"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.PHONEBOOK);
            if (((string)parameter).Equals("Calendar"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.CALENDAR);
            if (((string)parameter).Equals("Message"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.MESSAGE);
            if (((string)parameter).Equals("Memo"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.MEMO);
            if (((string)parameter).Equals("CallLog"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.CALLLOG);
            if (((string)parameter).Equals("Applications"))
                return false;
            if (((string)parameter).Equals("Music"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.MUSIC);
            if (((string)parameter).Equals("Image"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.PICTURE);
            if (((string)parameter).Equals("Video"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.VIDEO);
            if (((string)parameter).Equals("OtherContent"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.OTHERS);
            if (((string)parameter).Equals("iTunesMusic"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_MUSIC);
            if (((string)parameter).Equals("iTunesImage"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_PICTURE);
            if (((string)parameter).Equals("iTunesVideo"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_VIDEO);
            if (((string)parameter).Equals("Podcast"))
                return HasItem(value, CommonForMDG.CONTENTTYPE.PODCAST);
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only the first item whose ContentType matches decides the result, and later items of
        /// that type are ignored. An empty collection, or one with no matching item, gives
        /// Collapsed.
        /// </summary>
        private Visibility HasItem(object value, CommonForMDG.CONTENTTYPE type)
        {
            foreach (ConversionItem item in (ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>)value)
            {
                if (item.ContentType == type)
                {
                    // The logic is inverted here: an item in async status hides the element, and
                    // an idle item shows it.
                    if (item.IsAsyncStatus)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// The converter is meant for one-way bindings, so a two-way binding would throw here on
        /// write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Builds tooltip text for the four keys Phonebook, Calendar, Message and Memo. The collection
    /// is only type-checked, and its items are never read.
    /// </summary>
    public class MDGAsyncToolTipTypeToStringConverter : IValueConverter
    {
        #region IValueConverter Memebers
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return "";

            if (!(parameter is string))
                return "";

            // Res.MSG_DataUpdateInDevice is used as a composite format whose {0} receives the
            // localized content-type name. Any other key, including the media keys, yields "".
            if (((string)parameter).Equals("Phonebook"))
                return string.Format(Res.MSG_DataUpdateInDevice, Res.MSG_Phonebook);
            if (((string)parameter).Equals("Calendar"))
                return string.Format(Res.MSG_DataUpdateInDevice, Res.MNU_Calendar);
            if (((string)parameter).Equals("Message"))
                return string.Format(Res.MSG_DataUpdateInDevice, Res.MSG_Message);
            if (((string)parameter).Equals("Memo"))
                return string.Format(Res.MSG_DataUpdateInDevice, Res.MNU_Memo);

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Shows an element when the first item of the given type has IsEnabled set.
    /// MDGTypeToReserverEnabledVisibilityConverter applies the same key mapping with the opposite
    /// result.
    /// </summary>
    public class MDGTypeToEnabledVisibilityConverter : IValueConverter
    {
        #region IValueConverter Memebers
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return Visibility.Collapsed;

            if (!(parameter is string))
                return Visibility.Collapsed;

            if (((string)parameter).Equals("Phonebook"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.PHONEBOOK);
            if (((string)parameter).Equals("Calendar"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.CALENDAR);
            if (((string)parameter).Equals("Message"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MESSAGE);
            if (((string)parameter).Equals("Memo"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MEMO);
            if (((string)parameter).Equals("CallLog"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.CALLLOG);
            if (((string)parameter).Equals("Applications"))
                return Visibility.Collapsed;
            if (((string)parameter).Equals("Music"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MUSIC);
            if (((string)parameter).Equals("Image"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.PICTURE);
            if (((string)parameter).Equals("Video"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.VIDEO);
            if (((string)parameter).Equals("OtherContent"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.OTHERS);
            if (((string)parameter).Equals("iTunesMusic"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_MUSIC);
            if (((string)parameter).Equals("iTunesImage"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_PICTURE);
            if (((string)parameter).Equals("iTunesVideo"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_VIDEO);
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only the first matching item is checked. An enabled item gives Visible, and a disabled,
        /// missing or absent-type item gives Collapsed.
        /// </summary>
        private Visibility HasItem(object value, CommonForMDG.CONTENTTYPE type)
        {
            foreach (ConversionItem item in (ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>)value)
            {
                if (item.ContentType == type)
                {
                    if (item.IsEnabled)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Mirrors MDGTypeToEnabledVisibilityConverter, so the two can show alternative elements for
    /// the same content type. A missing type collapses both.
    /// </summary>
    public class MDGTypeToReserverEnabledVisibilityConverter : IValueConverter
    {
        #region IValueConverter Memebers
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return Visibility.Collapsed;

            if (!(parameter is string))
                return Visibility.Collapsed;

            if (((string)parameter).Equals("Phonebook"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.PHONEBOOK);
            if (((string)parameter).Equals("Calendar"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.CALENDAR);
            if (((string)parameter).Equals("Message"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MESSAGE);
            if (((string)parameter).Equals("Memo"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MEMO);
            if (((string)parameter).Equals("CallLog"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.CALLLOG);
            if (((string)parameter).Equals("Applications"))
                return Visibility.Collapsed;
            if (((string)parameter).Equals("Music"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.MUSIC);
            if (((string)parameter).Equals("Image"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.PICTURE);
            if (((string)parameter).Equals("Video"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.VIDEO);
            if (((string)parameter).Equals("OtherContent"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.OTHERS);
            if (((string)parameter).Equals("iTunesMusic"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_MUSIC);
            if (((string)parameter).Equals("iTunesImage"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_PICTURE);
            if (((string)parameter).Equals("iTunesVideo"))
                return this.HasItem(value, CommonForMDG.CONTENTTYPE.ITUNES_VIDEO);
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Visible only when a matching item exists and is disabled. When no item of the type
        /// exists, the result is still Collapsed, not Visible.
        /// </summary>
        private Visibility HasItem(object value, CommonForMDG.CONTENTTYPE type)
        {
            foreach (ConversionItem item in (ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>)value)
            {
                if (item.ContentType == type)
                {
                    if (item.IsEnabled == false)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Produces the size text shown for a content type. Media types get a byte size scaled to a
    /// unit, message types get an SMS/MMS split, and the remaining types get a unit-formatted item
    /// number.
    /// </summary>
    public class MDGTypeToSizeConverter : IValueConverter
    {
        #region IValueConverter Memebers
        /// <summary>
        /// The key-to-type table matches the other converters, with the Podcast and AccountInfo
        /// keys added. AccountInfo and Applications are explicitly empty.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return string.Empty;

            if (!(parameter is string))
                return string.Empty;

            if (((string)parameter).Equals("Phonebook"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PHONEBOOK);
            if (((string)parameter).Equals("Calendar"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.CALENDAR);
            if (((string)parameter).Equals("Message"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MESSAGE);
            if (((string)parameter).Equals("Memo"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MEMO);
            if (((string)parameter).Equals("CallLog"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.CALLLOG);
            if (((string)parameter).Equals("Applications"))
                return string.Empty;
            if (((string)parameter).Equals("Music"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MUSIC);
            if (((string)parameter).Equals("Image"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PICTURE);
            if (((string)parameter).Equals("Video"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.VIDEO);
            if (((string)parameter).Equals("OtherContent"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.OTHERS);
            if (((string)parameter).Equals("iTunesMusic"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_MUSIC);
            if (((string)parameter).Equals("iTunesVideo"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_VIDEO);
            if (((string)parameter).Equals("iTunesImage"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_PICTURE);
            if (((string)parameter).Equals("Podcast"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PODCAST);

            if (((string)parameter).Equals("AccountInfo"))
                return string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// Unit suffixes in order of powers of 1024. The last entry also catches any size beyond
        /// the GB range, because the loop stops there whatever the value.
        /// </summary>
        private static readonly String[] EXT =
        {
             "Byte", "KB", "MB", "GB", "T"
        };

        /// <summary>
        /// Returns at the first item whose ContentType matches. With no match the method returns
        /// string.Empty.
        /// </summary>
        private string ItemsSize(object value, CommonForMDG.CONTENTTYPE type)
        {
            foreach (ConversionItem it in (ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>)value)
            {
                if (it.ContentType == type)
                {
                    string size = "";
                    // These seven media types treat ItemSize as a byte count to scale. Every other
                    // type takes the count-based branches below.
                    if (type == CommonForMDG.CONTENTTYPE.ITUNES_VIDEO || type == CommonForMDG.CONTENTTYPE.ITUNES_MUSIC ||
                        type == CommonForMDG.CONTENTTYPE.ITUNES_PICTURE || type == CommonForMDG.CONTENTTYPE.PODCAST ||
                        type == CommonForMDG.CONTENTTYPE.MUSIC || type == CommonForMDG.CONTENTTYPE.VIDEO ||
                        type == CommonForMDG.CONTENTTYPE.PICTURE)
                    {
                        try
                        {
                            double bytes = System.Convert.ToDouble(it.ItemSize);
                            foreach (String s in EXT)
                            {
                                // The value is divided by 1024 until it drops below 1024 or the
                                // last unit is reached. For example 1536 becomes 1.5 and then
                                // "1.5KB", and 1,500,000 becomes 1464.84, then 1.43, and then
                                // "1.43MB".
                                if (bytes < 1024 || EXT[EXT.Length - 1].Equals(s))
                                {
                                    // Math.Round keeps two decimals, and the double is
                                    // concatenated with the current culture's formatting, with no
                                    // space before the unit.
                                    size = System.Math.Round(bytes, 2) + s;
                                    return size;
                                }
                                bytes /= 1024;
                            }

                        }
                        catch
                        {
                            // break leaves the foreach, so execution reaches the final return
                            // string.Empty instead of trying later items.
                            size = string.Empty;
                            break;
                        }
                        string zero = String.Format("0{0}", EXT[0]);
                        if (zero.Equals("0Byte"))
                        {
                            size = string.Empty;
                            break;
                        }
                        else
                        {
                            size = zero;
                            return size;
                        }
                    }
                    else if (type == CommonForMDG.CONTENTTYPE.MESSAGE || type == CommonForMDG.CONTENTTYPE.BROADCASTING)
                    {
                        // ItemSize is treated as the total message count here, so the SMS count is
                        // derived as ItemSize minus MMSCount. For example 120 total with 20 MMS
                        // shows SMS 100 / MMS 20.
                        if (it.IsSupportMMS)
                        {
                            // The localized SMS and MMS labels are concatenated into the format
                            // string itself, and each count is first wrapped with the
                            // MSG_Unit_Multi unit format.
                            size = string.Format(Res.MNU_ItemSMS + ":{0} / " + Res.MNU_ItemMMS + ":{1}", string.Format(Res.MSG_Unit_Multi, it.ItemSize - it.MMSCount), string.Format(Res.MSG_Unit_Multi, it.MMSCount));
                        }
                        else
                        {
                            // Without MMS support the whole ItemSize is shown as the SMS count,
                            // and MMSCount is ignored.
                            size = string.Format(Res.MNU_ItemSMS + " : {0}", string.Format(Res.MSG_Unit_Multi, it.ItemSize));
                        }
                    }
                    else
                    {
                        // Non-media, non-message types show ItemSize with the unit format, with no
                        // byte scaling.
                        size = string.Format(Res.MSG_Unit_Multi, it.ItemSize);
                    }
                    return size;

                }
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Uses the same key table as MDGTypeToSizeConverter but shows ItemCount instead of ItemSize,
    /// for every content type alike.
    /// </summary>
    public class MDGTypeToCountConverter : IValueConverter
    {
        #region IValueConverter Memebers
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>))
                return string.Empty;

            if (!(parameter is string))
                return string.Empty;

            if (((string)parameter).Equals("Phonebook"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PHONEBOOK);
            if (((string)parameter).Equals("Calendar"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.CALENDAR);
            if (((string)parameter).Equals("Message"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MESSAGE);
            if (((string)parameter).Equals("Memo"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MEMO);
            if (((string)parameter).Equals("CallLog"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.CALLLOG);
            if (((string)parameter).Equals("Applications"))
                return string.Empty;
            if (((string)parameter).Equals("Music"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.MUSIC);
            if (((string)parameter).Equals("Image"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PICTURE);
            if (((string)parameter).Equals("Video"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.VIDEO);
            if (((string)parameter).Equals("OtherContent"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.OTHERS);
            if (((string)parameter).Equals("iTunesMusic"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_MUSIC);
            if (((string)parameter).Equals("iTunesVideo"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_VIDEO);
            if (((string)parameter).Equals("iTunesImage"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.ITUNES_PICTURE);
            if (((string)parameter).Equals("Podcast"))
                return this.ItemsSize(value, CommonForMDG.CONTENTTYPE.PODCAST);

            if (((string)parameter).Equals("AccountInfo"))
                return string.Empty;
            return string.Empty;
        }

        private static readonly String[] EXT =
        {
             "Byte", "KB", "MB", "GB", "T"
        };

        /// <summary>
        /// Despite its name, this method formats the first matching item's ItemCount with
        /// MSG_Unit_Multi. If no item matches, it returns string.Empty.
        /// </summary>
        private string ItemsSize(object value, CommonForMDG.CONTENTTYPE type)
        {
            foreach (ConversionItem it in (ObservableCollection<Kies.Plugin.DeviceHost.Popup.AppleMDG.ConversionItem>)value)
            {
                if (it.ContentType == type)
                {
                    return string.Format(Res.MSG_Unit_Multi, it.ItemCount);
                }
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Picks between two styles that are set as properties, typically in XAML, from a list-view
    /// kind value.
    /// </summary>
    public class ProgressBarStyleConverter : IValueConverter
    {
        /// <summary>
        /// The byte-backed values 0 and 1 are compared as int in Convert, so the bound value must
        /// be a boxed int, not this enum.
        /// </summary>
        public enum ListViewKind : byte
        {
            List = 0,
            Thumbnail = 1,
        }

        /// <summary>
        /// Returned for List, for a null value and from ConvertBack.
        /// </summary>
        public Style DefaultStyle { get; set; }
        public Style AlternateStyle { get; set; }

        #region IValueConverter Members

        /// <summary>
        /// A non-null value is unboxed as int. 0 (List) selects DefaultStyle, and any other number,
        /// such as 1 for Thumbnail, selects AlternateStyle.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                return ((int)value == (int)ListViewKind.List) ? DefaultStyle : AlternateStyle;
            }
            // With no value yet, for example before the binding resolves, the default style is
            // used.
            return DefaultStyle;
        }

        /// <summary>
        /// Unlike the other converters this one does not throw on write-back, and it always returns
        /// DefaultStyle.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DefaultStyle;
        }

        #endregion
    }

    /// <summary>
    /// Turns a long size into visibility, with a parameter that reverses the sense for one case.
    /// </summary>
    public class SizeToVisbilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed long exactly, so an int or double fails the is-check. A
            // missing or non-string parameter also gives Collapsed.
            if (value != null && value is long && parameter != null && parameter is string)
            {
                // With the "PIMS" parameter the logic is inverted, so zero or a negative size
                // shows the element and a positive size hides it.
                if (((string)parameter).Equals("PIMS"))
                {
                    if ((long)value <= 0)
                        return Visibility.Visible;
                    return Visibility.Collapsed;
                }

                // Any other string parameter shows the element only for a positive size. For
                // example 0 gives Collapsed and 1 gives Visible.
                if ((long)value > 0)
                    return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Shows an element only when the bound value is a non-empty string.
    /// </summary>
    public class StringToVisbilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Length is checked, so a string of spaces still counts as non-empty and gives
            // Visible. Null and non-string values give Collapsed.
            if (value != null && value is string && ((string)value).Length > 0)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
