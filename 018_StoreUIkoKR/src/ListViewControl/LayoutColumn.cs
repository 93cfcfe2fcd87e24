using System;
using System.Windows.Controls;
using System.Windows;

namespace StoreUI_ko_KR.ListViewControl
{
    public class LayoutColumn
    {
        /// <summary>
        /// 각 GridViewColumn에 해당 종속성 프로퍼티가 있는지의 여부를 확인합니다.
        /// </summary>
        /// <param name="column">GridViewColumn</param>
        /// <param name="dp">DependencyProperty</param>
        /// <returns>값 존재 여부</returns>
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // ReadLocalValue ignores styles and bindings; an unset value is
            // DependencyProperty.UnsetValue, whose type never matches, so only a locally set value
            // counts.
            object value = column.ReadLocalValue(dp);
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 각 GridViewColumn에 해당 width를 가져옵니다.
        /// </summary>
        /// <param name="column">GridViewColumn</param>
        /// <param name="dp">DependencyProperty</param>
        /// <returns>컬럼 너비</returns>
        protected static Nullable<double> GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            object value = column.ReadLocalValue(dp);
            // The exact type check means the unboxing cast only runs when the property type is
            // double; for other property types the cast throws.
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return (double)value;
            }
            return null;
        }
    }
}
