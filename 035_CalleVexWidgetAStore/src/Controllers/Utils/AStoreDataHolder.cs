/*
 * Registers an attached WPF dependency property named DataHolder, typed as object with a null
 * default, so any element can carry an arbitrary object through the static getter and setter.
 */
using System.Windows;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public class AStoreDataHolder
    {
        public static readonly DependencyProperty DataHolderProperty =
            DependencyProperty.RegisterAttached("DataHolder", typeof(object), typeof(AStoreDataHolder), new PropertyMetadata(null));

        public static object GetDataHolder(DependencyObject obj)
        {
            return obj.GetValue(DataHolderProperty);
        }

        public static void SetDataHolder(DependencyObject obj, object value)
        {
            obj.SetValue(DataHolderProperty, value);
        }
    }
}
