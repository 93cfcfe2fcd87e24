/*
 * Holds one instant-messenger entry and a delete-button visibility that raises PropertyChanged.
 * pbIMItems listens to its own CollectionChanged and sets that visibility on its entries after
 * every change. A lone entry gets a collapsed button, and every entry gets a visible one when
 * there are two or more. Title, content, length and plus flag are plain properties that raise no
 * notifications.
 */
using System;

using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Common.Data
{
    public class pbIMItem : INotifyPropertyChanged
    {
        public string IMTitle { get; set; }
        public string IMContent { get; set; }
        public int IMLength { get; set; }                    // IM length

        public int IMPlusFlag { get; set; }                  // IM plus flag [+]

        private Visibility _DeleteButtonVisibility;
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }

            set
            {
                // Visibility defaults to Visible, so a new entry shows its button until the
                // collection handler sets it; the check avoids redundant notifications when the
                // handler reassigns an unchanged value.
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
            // No subscribers means a null event and no call.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

    // IM control Items
    public class pbIMItems : ObservableCollection<pbIMItem>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public pbIMItems()
        {
            // Because the handler is attached in the constructor, items added later through any
            // path trigger the rule, but an item's own property changes do not.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbIMItems_CollectionChanged);
        }

        private void pbIMItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                // Example: a collection going from two entries to one collapses the remaining
                // entry's button, so the last entry cannot be removed from its row.
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Adding a second entry re-shows the first entry's previously collapsed button
                // along with the new one.
                foreach (pbIMItem im in this)
                {
                    im.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        
    }   // class pbIMItems

}
