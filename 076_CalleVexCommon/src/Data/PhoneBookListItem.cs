using System;


namespace CalleVex.Common.Data
{
    /// <summary>
    /// Type of phonebook items or table used in DataBrowse Phonebook display.
    /// </summary>
    public class PhoneBookListItem : ICloneable
    {
        /// <summary>
        ///  Type of phonebook item used in databrowse to display Group or Phone #. 
        /// </summary>
        public enum type
        {
            /// <summary>
            /// Item is Phonebook Group.
            /// </summary>
            Group,
            /// <summary>
            /// Item is Phonebook Name/Phone # -- Imagefield not displayed
            /// </summary>
            Item,
            /// <summary>
            /// Item is Phonebook Name/Phone # with Image (miss call, in-call, out-call)
            /// </summary>
            ItemWithImage
        }

        /// <summary>
        /// Type of Phonebook Item selected.
        /// This is used for the Databrowse - PhoneBook display.
        /// </summary>
        public type itemType
        {
            get;
            set;
        }

        /// <summary>
        /// This is the file name of the image displayed. ItemType == Group
        /// </summary>
        public string FilterName
        {
            get;
            set;
        }

        /// <summary>
        /// Group this list item belong to. ItemType == Group
        /// </summary>
        public PhoneBookGroupItem groupItem
        {
            get;
            set;
        }

        /// <summary>
        /// Phonebook item this list item represents. ItemType == Item or ItemWithImage
        /// </summary>
        public PhonebookItem phonebookItem
        {
            get;
            set;
        }

        /// <summary>
        /// Clones current list item to create a new one
        /// </summary>
        public object Clone()
        {
            PhoneBookListItem newListItem = (PhoneBookListItem)this.MemberwiseClone();
            return newListItem;
        }

        /// <summary>
        /// Return whether this list item is Group item or not.
        /// </summary>
        public bool IsGroup()
        {
            // Only Group counts; Item and ItemWithImage both return false.
            switch (this.itemType)
            {
                case type.Group:
                    return true;
            }

            return false;
        }

    }
}
