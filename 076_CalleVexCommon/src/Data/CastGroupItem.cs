/*
 * Plain data types for a cast list. CastGroupItem holds a record id, a group name and a Category
 * flag, and CastGroupItems is an observable collection of them. CastListItem carries a CastItem, a
 * CastGroupItem and a bool itemType.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Common.Data
{
    public class CastGroupItem
    {
        public CastGroupItem()
        {

        }

        public Int32 RecordID { get; set; }
        public String GroupName { get; set; }
        public bool Category { get; set; }
    }

    public class CastGroupItems : ObservableCollection<CastGroupItem>
    {
        public CastGroupItems() : base() 
        { 
        }
   }

    public class CastListItem
    {
        public bool itemType { get; set; }
        public CastItem castItem { get; set; }
        public CastGroupItem castGroupItem { get; set; }
        public CastListItem()
        {
        }
    }
}
