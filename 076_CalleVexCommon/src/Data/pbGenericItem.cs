/*
 * Holds one free-text entry and a delete-button visibility that raises PropertyChanged, together
 * with a collection that decides that visibility from its own size. pbGenericItems listens to its
 * own CollectionChanged event. It collapses the button when a single entry remains and shows it on
 * every entry otherwise. Content does not raise change notifications, so the collection only
 * drives the button.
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
    public class pbGenericItem : INotifyPropertyChanged
    {
        public string Content { get; set; }                 // generic content text       

        private Visibility _DeleteButtonVisibility;
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }

            set
            {
                // A WPF Visibility field defaults to Visible, so a new item shows its button until
                // the collection handler says otherwise; the equality check keeps repeated
                // assignments silent.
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
            // When no listener is attached the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

    public class pbGenericItems : ObservableCollection<pbGenericItem>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public pbGenericItems()
        {
            // Wired in the constructor so every kind of collection change reruns the rule.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbGenericItems_CollectionChanged);
        }

        private void pbGenericItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                // With one entry left its button is hidden. Example: removing one of two entries
                // collapses the survivor, while the removed entry keeps its last value.
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // For two or more entries, or none, every entry gets Visible. The empty case loops
                // over nothing.
                foreach (pbGenericItem generic in this)
                {
                    generic.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        
    }   // class pbGenericItems
}
