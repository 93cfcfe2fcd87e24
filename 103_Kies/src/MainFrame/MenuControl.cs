/*
 * Keeps the menu bar as a list of category items, each holding sub menus and separators, and finds
 * both levels by comparing the Header with a name. Methods that add a sub menu, a command or a
 * separator create a missing category or sub menu on the way. Methods that look up, rename, show,
 * hide or remove do nothing, or return null or false, when a name is not found. Device sub menus
 * are found by their Tag instead of their header. A command enables its item, and
 * InitializeMenuCommand takes every command away again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.MainUI;

namespace Kies.MainFrame
{
    /// <summary>
    /// The main window's menu bar (IMenuControl): top-level category menus holding sub menus,
    /// both found by their header text. A menu that a plug-in gives a command to is made when it
    /// is not there yet; without a command it is disabled.
    /// </summary>
    public class MenuControl : IMenuControl
    {
        /// <summary>
        /// The bar starts empty; categories appear as they are first named by an add or set call.
        /// </summary>
        public MenuControl()
        {
            CategoryMenuItemList = new ObservableCollection<MenuItem>();
        }

        /// <summary>
        /// New categories are appended, so the order here is the order in which categories were
        /// first added.
        /// </summary>
        public ObservableCollection<MenuItem> CategoryMenuItemList { get; private set; }

        private MenuItem FindCategory(string categoryName)
        {
            // Header is compared as an object, so a category whose Header is not a string never
            // matches a name; with equal headers the first one wins.
            return CategoryMenuItemList.FirstOrDefault(item => object.Equals(item.Header, categoryName));
        }

        private MenuItem GetOrAddCategory(string categoryName)
        {
            MenuItem category = FindCategory(categoryName);
            if (category == null)
            {
                // A category made here has only its header; it gets items through the add and set
                // methods.
                category = new MenuItem { Header = categoryName };
                CategoryMenuItemList.Add(category);
            }
            return category;
        }

        /// <summary>
        /// A null parent gives null, so a lookup chained on a missing category falls through
        /// without a separate check.
        /// </summary>
        public MenuItem GetSubMenu(string menuheaderToGet, MenuItem parentMenu)
        {
            if (parentMenu == null)
                return null;
            foreach (object item in parentMenu.Items)
            {
                // Separators and other non-MenuItem entries are skipped.
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null && object.Equals(menuItem.Header, menuheaderToGet))
                    return menuItem;
            }
            return null;
        }

        public MenuItem GetCategorySubMenu(string categoryName, string menuheaderToGet)
        {
            // A missing category makes FindCategory return null, and GetSubMenu then returns null
            // as well.
            return GetSubMenu(menuheaderToGet, FindCategory(categoryName));
        }

        private MenuItem GetOrAddCategorySubMenu(string categoryName, string subMenuName)
        {
            MenuItem category = GetOrAddCategory(categoryName);
            MenuItem subMenu = GetSubMenu(subMenuName, category);
            if (subMenu == null)
            {
                // A sub menu made here stays disabled until SetMenuCommand gives it a command or
                // AddSubMenu hangs a child under it.
                subMenu = new MenuItem { Header = subMenuName, IsEnabled = false };
                category.Items.Add(subMenu);
            }
            return subMenu;
        }

        public bool AddCategoryMenu(MenuItem categoryMenuToAdd)
        {
            // A header that is not a string turns into null here, so the check only finds a
            // category whose Header is null; categoryMenuToAdd must not be null.
            if (FindCategory(categoryMenuToAdd.Header as string) != null)
                return false;
            CategoryMenuItemList.Add(categoryMenuToAdd);
            return true;
        }

        public bool AddMenu(MenuItem menuToAdd, string categoryName)
        {
            // The category is created even when the menu is then refused as a duplicate.
            MenuItem category = GetOrAddCategory(categoryName);
            if (GetSubMenu(menuToAdd.Header as string, category) != null)
                return false;
            category.Items.Add(menuToAdd);
            return true;
        }

        public bool AddSubMenu(string categoryName, string menuheaderToGet, string subMenuName)
        {
            return AddSubMenu(categoryName, menuheaderToGet, new MenuItem { Header = subMenuName });
        }

        public bool AddSubMenu(string categoryName, string menuheaderToGet, MenuItem subMenu)
        {
            // The parent sub menu is created, disabled, when it is missing.
            MenuItem parent = GetOrAddCategorySubMenu(categoryName, menuheaderToGet);
            if (GetSubMenu(subMenu.Header as string, parent) != null)
                return false;
            parent.Items.Add(subMenu);
            // A parent with a child is enabled so it can open, even if it has no command.
            parent.IsEnabled = true;
            return true;
        }

        public void RemoveSubMenu(string categoryName, string menuheaderToGet, string menuheaderToRemove)
        {
            // Nothing is removed if the category, the parent or the child is missing; the parent
            // stays enabled when its last child goes.
            MenuItem parent = GetCategorySubMenu(categoryName, menuheaderToGet);
            MenuItem subMenu = GetSubMenu(menuheaderToRemove, parent);
            if (subMenu != null)
                parent.Items.Remove(subMenu);
        }

        /// <summary>
        /// The sub menu of a device is the one that carries the device in its Tag.
        /// </summary>
        private static MenuItem FindDeviceMenu(MenuItem parent, IDeviceInfo device)
        {
            if (parent == null || device == null)
                return null;
            // Tag and device are compared as object references, so only the same device instance
            // matches.
            return parent.Items.OfType<MenuItem>().FirstOrDefault(item => item.Tag == device);
        }

        public void RemoveSubMenu(string categoryName, string menuheaderToGet, IDeviceInfo device)
        {
            MenuItem parent = GetCategorySubMenu(categoryName, menuheaderToGet);
            MenuItem subMenu = FindDeviceMenu(parent, device);
            if (subMenu != null)
                parent.Items.Remove(subMenu);
        }

        public void RenameMenu(string categoryName, string menuheaderToGet, IDeviceInfo device, string changeDeviceName)
        {
            // The Tag is left as it is, so later lookups by device still find the renamed menu.
            MenuItem subMenu = FindDeviceMenu(GetCategorySubMenu(categoryName, menuheaderToGet), device);
            if (subMenu != null)
                subMenu.Header = changeDeviceName;
        }

        public void RenameMenu(string categoryName, string oldName, string newName)
        {
            // After the rename the menu can only be found by newName.
            MenuItem subMenu = GetCategorySubMenu(categoryName, oldName);
            if (subMenu != null)
                subMenu.Header = newName;
        }

        public void AddSeperator(string categoryName)
        {
            // Separators are not MenuItems, so header lookups pass over them; this one stays
            // visible.
            GetOrAddCategory(categoryName).Items.Add(new Separator());
        }

        public void AddVisibilityBindedSeparator(string categoryName, Separator separator)
        {
            GetOrAddCategory(categoryName).Items.Add(separator);
        }

        /// <summary>
        /// A separator shown only while menuItem is.
        /// </summary>
        public void AddVisibilityBindedSeparator(string categoryName, MenuItem menuItem)
        {
            Separator separator = new Separator();
            // Binding to the item's Visibility hides the separator whenever HideMenuCommand
            // collapses that item.
            separator.SetBinding(UIElement.VisibilityProperty, new Binding("Visibility") { Source = menuItem });
            GetOrAddCategory(categoryName).Items.Add(separator);
        }

        public void SetMenuCommand(string categoryName, string subMenuName, ICommand command)
        {
            // A category or sub menu that is missing is created, so a command can be set before
            // anything else registers the menu.
            SetMenuCommand(GetOrAddCategorySubMenu(categoryName, subMenuName), command);
        }

        public void SetMenuCommand(MenuItem menuItem, ICommand command)
        {
            if (menuItem == null)
                return;
            menuItem.Command = command;
            // A null command disables the item.
            menuItem.IsEnabled = command != null;
        }

        public void UnSetMenuCommand(string categoryName, string subMenuName)
        {
            // Unlike SetMenuCommand, this does not create a missing menu.
            UnSetMenuCommand(GetCategorySubMenu(categoryName, subMenuName));
        }

        public void UnSetMenuCommand(MenuItem menuItem)
        {
            SetMenuCommand(menuItem, null);
        }

        /// <summary>
        /// Every sub menu loses its command until a plug-in sets it again.
        /// </summary>
        public void InitializeMenuCommand()
        {
            // Only the second level is cleared; items nested under a sub menu keep their commands.
            foreach (MenuItem category in CategoryMenuItemList)
            {
                foreach (MenuItem subMenu in category.Items.OfType<MenuItem>())
                    UnSetMenuCommand(subMenu);
            }
        }

        public void ChangeDisplayMenuName(string categoryName, string subMenuName, string displayMenuName)
        {
            MenuItem subMenu = GetCategorySubMenu(categoryName, subMenuName);
            if (subMenu != null)
                subMenu.Header = displayMenuName;
        }

        public void ShowMenuCommand(string categoryName, string subMenuName)
        {
            MenuItem subMenu = GetCategorySubMenu(categoryName, subMenuName);
            // Shows an item hidden by HideMenuCommand again.
            if (subMenu != null)
                subMenu.Visibility = Visibility.Visible;
        }

        public void HideMenuCommand(string categoryName, string subMenuName)
        {
            MenuItem subMenu = GetCategorySubMenu(categoryName, subMenuName);
            // Collapsed leaves no gap in the menu.
            if (subMenu != null)
                subMenu.Visibility = Visibility.Collapsed;
        }

        public bool IsMenuOpened(string categoryName)
        {
            MenuItem category = FindCategory(categoryName);
            // A missing category counts as not open.
            return category != null && category.IsSubmenuOpen;
        }

        public bool IsMenuOpened(string categoryName, string subMenuName)
        {
            MenuItem subMenu = GetCategorySubMenu(categoryName, subMenuName);
            return subMenu != null && subMenu.IsSubmenuOpen;
        }

        public void Clear()
        {
            // Removes every category and the menus in it; a later SetMenuCommand creates them
            // again, disabled except for the one that gets a command.
            CategoryMenuItemList.Clear();
        }
    }
}
