/*
 * Declares shared contracts for the phonebook plugin and holds no logic. It defines interfaces for
 * dummy-data flags, two-way list item conversion and context menu view models, enums for view and
 * column header kinds, two callback delegates, and a popup direction enum in a separate namespace.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.MVVM;
using Kies.Locale.Resources;
using System.Resources;
using Microsoft.Win32;
using Kies.Interface.Multimedia;
using Kies.Interface.Framework;
using GongSolutions.Wpf.DragDrop;
using Phonebook.Popup;

namespace Kies.Plugin.Phonebook
{
    public interface ICanMakeDummyData
    {
        bool IsDummyData { get; set; }
    }
    public interface IListItemConverter
    {
        Object Convert(Object masterListItem);
        Object ConvertBack(Object targetListItem);
    }
    public enum PhonebookViewType
    {
        NORMAL_VIEW,
        MERGE_VIEW
    }
    public enum ColumnHeaderType
    {
        CheckboxHeader,
        Normal,
        CheckBoxOnly,
        PhoneNumberHeader,
        ShortCutHeader,
        MergeListCheckBoxHeader
    }

    /// <summary>
    /// Callback that receives the newly selected item, typed by T.
    /// </summary>
    public delegate void SelectedItemChanged<T>(T newItem);
    public delegate void ItemDataChangedHandler();

    public interface IHasContextMenu
    {
        MenuItemViewModelList ContextMenuVMs { get; }
    }
}

namespace Phonebook.Popup
{
    public enum Direction
    {
        NONE,
        CENTER,
        NORTH_WEST,
        NORTH_EAST,
        SOUTH_WEST,
        SOUTH_EAST
    }
}
