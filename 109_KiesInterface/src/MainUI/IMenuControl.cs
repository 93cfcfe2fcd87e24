/*
 * Manages the main menu as an observable collection of WPF MenuItems. Most members address a menu
 * by a category name plus a header string. Overloads accept either strings or the actual MenuItem,
 * or an IDeviceInfo for device-specific entries, so callers can work with whichever handle they
 * hold.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Kies.Interface.Device;


namespace Kies.Interface.MainUI
{
    public interface IMenuControl
    {
        ObservableCollection<MenuItem> CategoryMenuItemList { get; }

        /// <summary>
        /// The two AddSubMenu overloads differ only in whether the host builds the submenu from a
        /// name or the caller passes a ready MenuItem. Both report the result as a bool, unlike
        /// RemoveSubMenu, which returns nothing.
        /// </summary>
        bool AddSubMenu(string categoryName, string menuheaderToGet, string subMenuName);
        bool AddSubMenu(string categoryName, string menuheaderToGet, MenuItem subMenu);
        void RemoveSubMenu(string categoryName, string menuheaderToGet, string menuheaderToRemove);
        /// <summary>
        /// Identifies the entry to remove by device rather than by header text. RenameMenu has a
        /// matching device overload.
        /// </summary>
        void RemoveSubMenu(string categoryName, string menuheaderToGet, IDeviceInfo device);
        void RenameMenu(string categoryName, string menuheaderToGet, IDeviceInfo device, string changeDeviceName);
        void RenameMenu(string categoryName, string oldName, string newName);
        bool AddMenu(MenuItem menuToAdd, string categoryName);
        bool AddCategoryMenu(MenuItem categoryMenuToAdd);
        void AddSeperator(string categoryName);
        /// <summary>
        /// Both overloads attach a separator whose visibility is bound, one to a Separator the
        /// caller supplies and one to a MenuItem.
        /// </summary>
        void AddVisibilityBindedSeparator(string categoryName, Separator separator);
        void AddVisibilityBindedSeparator(string categoryName, MenuItem menuItem);
        /// <summary>
        /// Commands can be set by category and submenu name or directly on a MenuItem.
        /// UnSetMenuCommand mirrors both forms, so it should be called the same way the command was
        /// set.
        /// </summary>
        void SetMenuCommand(string categoryName, string subMenuName, ICommand command);
        void SetMenuCommand(MenuItem menuItem, ICommand command);
        void UnSetMenuCommand(string categoryName, string subMenuName);
        void UnSetMenuCommand(MenuItem menuItem);
        void InitializeMenuCommand();
        void ChangeDisplayMenuName(string categoryName, string subMenuName, string displayMenuName);
        MenuItem GetCategorySubMenu(string categoryName, string menuheaderToGet);
        MenuItem GetSubMenu(string menuheaderToGet, MenuItem parentMenu);
        void ShowMenuCommand(string categoryName, string subMenuName);
        void HideMenuCommand(string categoryName, string subMenuName);
        /// <summary>
        /// Without a submenu name this asks about the whole category's menu; the second overload
        /// narrows the question to one submenu.
        /// </summary>
        bool IsMenuOpened(string categoryName);
        bool IsMenuOpened(string categoryName, string subMenuName);
        void Clear();
    }
}
