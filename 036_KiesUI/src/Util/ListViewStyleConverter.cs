/*
 * Picks between two styles set on the converter, based on the view type. THUMBNAIL_VIEW selects
 * AlternateStyle. LIST_VIEW, other ViewType values, null, and values of other types all select
 * DefaultStyle.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class ListViewStyleConverter : IValueConverter
    {
        #region Property..(Style)
        /// <summary>
        /// This style is returned for everything except THUMBNAIL_VIEW. Until it is assigned it is
        /// null, and Convert then returns null for those inputs.
        /// </summary>
        private Style defaultStyle;
        public Style DefaultStyle
        {
            get { return this.defaultStyle; }
            set { this.defaultStyle = value; }
        }

        /// <summary>
        /// This style is used only for THUMBNAIL_VIEW; while it is unassigned, thumbnail views
        /// receive null.
        /// </summary>
        private Style alternateStyle;
        public Style AlternateStyle
        {
            get { return this.alternateStyle; }
            set { this.alternateStyle = value; }
        }
        #endregion



        public System.Object Convert(System.Object value, System.Type targetType, System.Object parameter, System.Globalization.CultureInfo culture)
        {
            // The type check before the casts means a value of another type falls back to
            // DefaultStyle instead of throwing.
            if (value != null && value is ViewType)
            {
                if ((ViewType)value == ViewType.LIST_VIEW)
                {
                    return this.DefaultStyle;
                }
                else if ((ViewType)value == ViewType.THUMBNAIL_VIEW)
                {
                    return this.AlternateStyle;
                }
                else
                {
                    return this.DefaultStyle;
                }
            }
            else
            {
                return this.DefaultStyle;
            }
        }


        /// <summary>
        /// Converting back throws, so a binding using this converter must not write back to its
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Exception occured in ListViewStyleConverter's ConvertBack method: UI.Util.ListViewStyleConverter");
        }
    }
}
