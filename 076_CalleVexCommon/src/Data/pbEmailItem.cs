using System;

using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Common.Data
{
    // email control item
    public class pbEmailItem : INotifyPropertyChanged
    {
        public string EmailTitle { get; set; }                      // email title
        public pbComboItem EmailType { get; set; }                  // email type
        public pbComboItems EmailTypeList { get; set; }             // email type list
        public string EmailContent { get; set; }                // email content text
        public int EmailLength { get; set; }                    // email length

        public int EmailPlusFlag { get; set; }                  // Email plus flag [+]

        /// <summary>
        /// Starts as Visible, the enum default, until pbEmailItems sets it after a change.
        /// </summary>
        private Visibility _DeleteButtonVisibility;
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }

            set
            {
                // Notifies only on a real change, so re-setting the same value for every row on
                // each collection event costs nothing.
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
            // Copied check-then-call; raised on the calling thread.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

    // email control Items
    public class pbEmailItems : ObservableCollection<pbEmailItem>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public pbEmailItems()
        {
            // The handler runs after each change, so Count is already the new size.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbEmailItems_CollectionChanged);
        }

        /// <summary>
        /// One row hides its delete button so the last e-mail stays; two or more show it on all
        /// rows; empty does nothing.
        /// </summary>
        private void pbEmailItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                foreach (pbEmailItem email in this)
                {
                    // All rows are reset so a row hidden when it was alone reappears once a second
                    // row is added.
                    email.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        
    }   // class pbEmailItems

}
