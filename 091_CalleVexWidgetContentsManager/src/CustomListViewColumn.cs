/*
 * Defines WPF attached properties for grid view columns, with static setters and getters: minimum,
 * maximum, fixed and default widths, a column index and two flags. Setters store plain local
 * values on any DependencyObject. Most getters go through the protected helpers, which only accept
 * a local value of exactly the registered type, so an unset property reads as null, 0 or false
 * depending on the helper. The album popup's width handler first calls IsFixedColumn and
 * IsCustomListViewColumn, then clamps the column using GetMinWidth and GetMaxWidth.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Provides additional properties of GridView for computing column sizes.
    ///</summary>
    public class CustomListViewColumn
    {
        #region Width Bounds
        /// <summary>
        /// Registered without metadata, so GetValue would give 0.0 for the double properties and
        /// null for ColumnIndex. The getters below mostly skip GetValue and look only at the local
        /// value.
        /// </summary>
        private static readonly DependencyProperty MinWidthProperty = DependencyProperty.RegisterAttached("MinWidth", typeof(double), typeof(CustomListViewColumn));
        private static readonly DependencyProperty MaxWidthProperty = DependencyProperty.RegisterAttached("MaxWidth", typeof(double), typeof(CustomListViewColumn));
        private static readonly DependencyProperty FixedWidthProperty = DependencyProperty.RegisterAttached("FiexedWidth", typeof(double), typeof(CustomListViewColumn));
        private static readonly DependencyProperty ColumnIndexProperty = DependencyProperty.RegisterAttached("ColumnIndex", typeof(string), typeof(CustomListViewColumn));
        private static readonly DependencyProperty DefaultWidthProperty = DependencyProperty.RegisterAttached("DefaultWidth", typeof(double), typeof(CustomListViewColumn));
        private static readonly DependencyProperty IsLycricsProperty = DependencyProperty.RegisterAttached("IsLyrics", typeof(double), typeof(CustomListViewColumn));
        /// <summary>
        /// Only this property gets a default (true), and only it is read back with GetValue, so a
        /// column that never set it reports true.
        /// </summary>
        private static readonly DependencyProperty CanbeReorderedProperty = DependencyProperty.RegisterAttached("CanbeReordered", typeof(bool), typeof(CustomListViewColumn), new PropertyMetadata(true));
        #endregion

        public CustomListViewColumn()
        {
        }

        #region Properties
        public static void SetCanbeReordered(DependencyObject obj, bool val)
        {
            obj.SetValue(CanbeReorderedProperty, val);
        }

        /// <summary>
        /// Uses GetValue rather than the local-value helpers, so a value from a style and the
        /// registered default true both count.
        /// </summary>
        public static bool GetCanbeReordered(GridViewColumn obj)
        {
            return (bool)obj.GetValue(CanbeReorderedProperty);
        }

        public static void SetIsLyrics(DependencyObject obj, double val)
        {
            obj.SetValue(IsLycricsProperty, val);
        }
        /// <summary>
        /// Goes through GetColumnProperty2, so an unset value reads as 0 rather than null.
        /// </summary>
        public static double GetIsLyrics(GridViewColumn obj)
        {           
            return GetColumnProperty2(obj, IsLycricsProperty);
        }

        public static void SetDefaultWidth(DependencyObject obj, double val)
        {
            obj.SetValue(DefaultWidthProperty, val);
        }
        public static double GetDefaultWidth(GridViewColumn obj)
        {
            return GetColumnProperty2(obj, DefaultWidthProperty);
        }
        public static void SetMinWidth(DependencyObject obj, double val)
        {
            obj.SetValue(MinWidthProperty, val);
        }

        public static void SetMaxWidth(DependencyObject obj, double val)
        {
            obj.SetValue(MaxWidthProperty, val);
        }

        public static void SetFixedWidth(DependencyObject obj, double val)
        {
            obj.SetValue(FixedWidthProperty, val);
        }

        public static void SetColumnIndex(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnIndexProperty, value);
        }

        /// <summary>
        /// Returns null unless a double was set locally; after SetMinWidth(column, 80) this returns
        /// 80.
        /// </summary>
        public static double? GetMinWidth(GridViewColumn column)
        {
            return GetColumnProperty(column, MinWidthProperty);
        }

        public static double? GetMaxWidth(GridViewColumn column)
        {
            return GetColumnProperty(column, MaxWidthProperty);
        }

        public static double? GetFixedWidth(GridViewColumn column)
        {
            return GetColumnProperty(column, FixedWidthProperty);
        }

        public static string GetColumnIndex(GridViewColumn column)
        {
            return GetColumnIndexProperty(column, ColumnIndexProperty);
        }

        /// <summary>
        /// True only when a fixed width is stored as a local double. Unlike IsCustomListViewColumn,
        /// it throws ArgumentNullException for a null column.
        /// </summary>
        public static bool IsFixedColumn(GridViewColumn column)
        {
            return HasPropertyValue(column, FixedWidthProperty);
        }

        /// <summary>
        /// A null column yields false. A locally set fixed, minimum or maximum width marks the
        /// column as custom; default width, index and flags do not.
        /// </summary>
        public static bool IsCustomListViewColumn(GridViewColumn column)
        {
            if (column == null) return false;

            return HasPropertyValue(column, FixedWidthProperty) ||
                   HasPropertyValue(column, MinWidthProperty) ||
                   HasPropertyValue(column, MaxWidthProperty);
        }
        #endregion

     

        #region Utility Methods
        /// <summary>
        /// ReadLocalValue returns DependencyProperty.UnsetValue when there is no local value and a
        /// binding expression for a bound property. Neither has the registered type, so the exact
        /// GetType check treats both as absent.
        /// </summary>
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null) throw new ArgumentNullException("column");

            var localValue = column.ReadLocalValue(dp);
            if (localValue != null && localValue.GetType() == dp.PropertyType)
            {
                return true;
            }

            return false;
        }


        protected static double? GetColumnProperty(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null) throw new ArgumentNullException("column");

            var localValue = column.ReadLocalValue(dp);
            if (localValue != null && localValue.GetType() == dp.PropertyType)
            {
                return (double)localValue;
            }

            return null;
        }

        protected static bool GetColumnPropertyAsBool(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null) throw new ArgumentNullException("column");

            var localValue = column.ReadLocalValue(dp);
            if (localValue != null && localValue.GetType() == dp.PropertyType)
            {
                return (bool)localValue;
            }

            return false;
        }

        /// <summary>
        /// Same lookup as GetColumnProperty but returns 0 when unset, so callers cannot tell an
        /// explicit 0 from a missing value.
        /// </summary>
        protected static double GetColumnProperty2(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null) throw new ArgumentNullException("column");

            var localValue = column.ReadLocalValue(dp);
            if (localValue != null && localValue.GetType() == dp.PropertyType)
            {
                return (double)localValue;
            }

            return 0;
        }

        /// <summary>
        /// An index never assigned and one assigned null both come back as null.
        /// </summary>
        protected static string GetColumnIndexProperty(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null) throw new ArgumentNullException("column");

            var localValue = column.ReadLocalValue(dp);
            if (localValue != null && localValue.GetType() == dp.PropertyType)
            {
                return (string)localValue;
            }

            return null;
        }
        #endregion
    }
}
