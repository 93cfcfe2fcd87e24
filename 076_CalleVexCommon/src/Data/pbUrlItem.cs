using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    // Url control item
    public class pbUrlItem
    {
        /// <summary>
        /// Selected entry from UrlTypeList.
        /// </summary>
        public pbComboItem UrlType { get; set; }                      // web type
        public pbComboItems UrlTypeList { get; set; }                 // web type list
        public string UrlContent { get; set; }                  // web content text
        /// <summary>
        /// URL rows raise no change notices.
        /// </summary>
        public int UrlLength { get; set; }                  // url length

        public int UrlPlusFlag { get; set; }                  // Url plus flag [+]
    }

    // Url control Items
    public class pbUrlItems : ObservableCollection<pbUrlItem>
    {
        /// <summary>
        /// No CollectionChanged handler, so URL rows get no one-row or many-row delete button rule.
        /// </summary>
        public pbUrlItems()
        {          
        }  
    }

}
