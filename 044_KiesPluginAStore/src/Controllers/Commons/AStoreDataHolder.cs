/*
 * Registers a WPF attached property, DataHolder, so any DependencyObject can carry one arbitrary
 * object, defaulting to null. The static Get/Set pair is the accessor form XAML uses for attached
 * properties.
 */
using System.Windows;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public class AStoreDataHolder
    {
        public static readonly DependencyProperty DataHolderProperty
            = DependencyProperty.RegisterAttached(
                "DataHolder", typeof(object), typeof(AStoreDataHolder), new PropertyMetadata(null));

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
