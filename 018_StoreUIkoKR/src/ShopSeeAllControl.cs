/*
 * An items control whose static constructor overrides DefaultStyleKey, so it is styled by a style
 * keyed to its own type rather than to ItemsControl.
 */
namespace StoreUI_ko_KR
{
    using System.Windows;
    using System.Windows.Controls;

    public class ShopSeeAllControl : ItemsControl
    {

        static ShopSeeAllControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ShopSeeAllControl), new FrameworkPropertyMetadata(typeof(ShopSeeAllControl)));
        }


        public ShopSeeAllControl()
        {
        }
    }
}
