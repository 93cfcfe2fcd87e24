using CalleVex.Common.Data;
using CalleVex.Widget.PhoneBook.Data;
using CalleVex.Widget.PhoneBook.Popups;

namespace CalleVex.Widget.PhonebookEditPopup
{
    /// <summary>
    /// Group add/rename for phones whose groups carry a picture: the group name popup, then the
    /// phone's icon picker; a chosen icon is kept as the group's photo (icon index in Photo, its
    /// image in PhotoLocalPath, as the list view model reads them).
    /// </summary>
    public static class PhonebookAddGroupPopupWithImage
    {
        /// <summary>
        /// Returns the new or renamed group, or null when the name popup is cancelled; cancelling
        /// the icon picker keeps the group's present picture.
        /// </summary>
        public static PhoneBookGroupItem Show(object owner, PhoneBookGroupItems groupList, PhoneBookGroupItem groupitem, int length, bool isSupportPhotoGroup, string iconFilePath)
        {
            PhoneBookGroupItem group = PhonebookEditGroupPopup.Show(owner, groupList, groupitem, length, "0");
            if (group == null || !isSupportPhotoGroup)
            {
                return group;
            }

            IconItem icon = PhoneIconEditPopup.Popup(owner, iconFilePath);
            if (icon != null)
            {
                group.PhotoType = PhonebookItem.Photo_Icon;
                group.Photo = icon.Index.ToString();
                group.PhotoLocalPath = icon.FilePath;
            }
            return group;
        }
    }
}
