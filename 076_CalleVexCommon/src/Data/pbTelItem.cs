using System;

using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Common.Data
{
    // telephone control item
    public class pbTelItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Selected entry from TelTypeList; the same instance can be disabled by
        /// pbComboItem.FindTelTypeIndex.
        /// </summary>
        public pbComboItem TelType { get; set; }                // telphone type
        public pbComboItems TelTypeList { get; set; }           // telphone type list
        public int TelLength { get; set; }                  // telephone length

        public string TelContent { get; set; }          // telephone content text
        /// <summary>
        /// -1 means no shortcut is assigned; any other value, including 0, counts as assigned.
        /// </summary>
        private int _telShortcut = -1;
        public int TelShortcut
        {
            get { return _telShortcut; }
            set { _telShortcut = value; }
        }

        /// <summary>
        /// Shortcut visual status
        /// </summary>
        public bool ShortcutVisual
        {
            // Derived from TelShortcut with no change notice, so a binding refreshes only when the
            // whole item is re-read.
            get
            {
                if (_telShortcut != -1)
                    return true;
                else
                {
                    return false;
                }
            }
            
        }

        /// <summary>
        /// To determine whther the this field suppor shortcut
        /// </summary>
        public bool SupportShortcut { get; set; }           // To determine whther the this field suppor shortcut
        
        public int TelPlusFlag { get; set; }                // Tel plus flag [+]

        /// <summary>
        /// delete button visibility
        /// </summary>
        private Visibility _DeleteButtonVisibility;
        /// <summary>
        /// Starts as Visible, the enum default, until the owning pbTelItems sets it after an add or
        /// remove.
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }

            set
            {
                // Raises PropertyChanged only on a real change, so the collection handler can set
                // every row on each event without flooding bindings.
                if (_DeleteButtonVisibility != value)
                {
                    _DeleteButtonVisibility = value;
                    NotifyPropertyChanged("DeleteButtonVisibility");
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// INotifyPropertyChanged Event interface
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify Property Changed Function
        /// </summary>
        /// <param name="name"></param>
        private void NotifyPropertyChanged(String name)
        {
            // Copied check-then-call; the event is raised on the calling thread.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }   // class pbTelItem


    public class pbTelItems : ObservableCollection<pbTelItem>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public pbTelItems()
        {
            // Each add, remove, replace, move or reset runs the handler after the list has
            // changed, so Count is the new size.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbTelItems_CollectionChanged);
        }

        /// <summary>
        /// One row gets no delete button so the last entry cannot be removed; with two or more rows
        /// every row shows it. An empty list has no rows, so nothing is set.
        /// </summary>
        private void pbTelItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                foreach (pbTelItem tel in this)
                {
                    // Every row is set, not just the new one, because going from one row to two
                    // must bring back the first row's hidden button.
                    tel.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

    }   // class pbTelItems
}
