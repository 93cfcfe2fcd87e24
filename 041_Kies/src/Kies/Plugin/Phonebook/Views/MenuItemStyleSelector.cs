/*
 * Chooses a menu item's style from its view model. Separator items get the "stl_SeparatorStyle"
 * resource and all other items get "stl_MenuItemStyle". Each style is looked up from the container
 * MenuItem the first time it is needed and then cached in a field for later calls. Items that are
 * not MenuItemViewModel, containers that are not MenuItem, and lookups that throw all yield null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.Phonebook.Views
{
    public class MenuItemStyleSelector : StyleSelector
    {
        private Style separateStyle;
        private Style menuitemStyle;

        public override Style SelectStyle(object item, DependencyObject container)
        {
            MenuItemViewModel itemViewModel = item as MenuItemViewModel;

            if (itemViewModel == null)
            {
                return null;
            }

            MenuItem currentItem = container as MenuItem;

            if (currentItem == null)
            {
                return null;
            }

            try
            {
                if (itemViewModel.IsSeparator)
                {
                    // The cache is filled only when the lookup finds a Style, so a missing
                    // resource is searched for again on the next call and null is returned until
                    // then.
                    if (this.separateStyle == null)
                    {
                        // TryFindResource searches upward from the container and returns null
                        // instead of throwing when the key is absent.
                        Style style = currentItem.TryFindResource("stl_SeparatorStyle") as Style;
                        if (style != null)
                        {
                            this.separateStyle = style;
                        }
                    }
                    return this.separateStyle;
                }
                else
                {
                    if (this.menuitemStyle == null)
                    {
                        Style style = currentItem.TryFindResource("stl_MenuItemStyle") as Style;
                        if (style != null)
                        {
                            this.menuitemStyle = style;
                        }
                    }
                    return this.menuitemStyle;
                }
            }
            catch (ArgumentNullException ae)
            {
                // Each failure is logged with its message and then falls through to the null
                // return below.
                PhonebookPlugin.Logger.Log("MenuItemStyleSelector > SelectStyle() > ArgumentNullException " + ae.Message);
            }
            catch (ResourceReferenceKeyNotFoundException ke)
            {
                PhonebookPlugin.Logger.Log("MenuItemStyleSelector > SelectStyle() > ResourceReferenceKeyNotFoundException " + ke.Message);
            }
            catch (System.Exception e)
            {
                PhonebookPlugin.Logger.Log("MenuItemStyleSelector > SelectStyle() > Exception " + e.Message);
            }
            return null;
        }
    }
}
