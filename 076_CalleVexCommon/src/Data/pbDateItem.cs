using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
   // date control item
    public class pbDateItem
    {
        /// <summary>
        /// Selected entry from DateTypeList.
        /// </summary>
        public pbComboItem DateType { get; set; }               // date type
        public pbComboItems DateTypeList { get; set; }            // date type list

        public string DateValue { get; set; }               // date value

        /// <summary>
        /// Date rows raise no change notices, so bindings do not see later changes to these
        /// properties.
        /// </summary>
        public bool IsToday { get; set; }

        public int DatePlusFlag { get; set; }                  // Date plus flag [+]
        
    }

    // date control Items
    public class pbDateItems : ObservableCollection<pbDateItem>
    {
        /// <summary>
        /// No CollectionChanged handler here, so date rows have no delete button handling, unlike
        /// phone or e-mail rows.
        /// </summary>
        public pbDateItems()
        {           
        }

            
    }   // class pbDateItems
}
