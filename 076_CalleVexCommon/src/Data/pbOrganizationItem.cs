/*
 * Holds one organization entry (company, job title and a type list) and a delete-button visibility
 * that raises PropertyChanged. pbOrganizationItems listens to its own CollectionChanged and
 * recomputes that visibility for its entries after every change. A single entry has its button
 * collapsed, and two or more entries all have it shown. Only the button visibility notifies
 * bindings; the other properties are plain.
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
    // organization control item
    public class pbOrganizationItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the other entry types, this one keeps only the type list and no selected type
        /// item.
        /// </summary>
        public pbComboItems OrganizationList { get; set; }       // organization type list
        public string Company { get; set; }                  // company
        public string Position { get; set; }                 // job title

        private Visibility _DeleteButtonVisibility;
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _DeleteButtonVisibility;
            }

            set
            {
                // The default Visibility is Visible, so a fresh entry shows its button until the
                // handler runs; unchanged assignments raise nothing.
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
            // Without listeners the event is null and the call is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }

    // organization control Items
    public class pbOrganizationItems : ObservableCollection<pbOrganizationItem>
    {
        public pbOrganizationItems()
        {
            // Hooked in the constructor so the rule reruns after each add, remove, replace, move
            // or reset.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbOrganizationItems_CollectionChanged);
        }

        private void pbOrganizationItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                // With exactly one entry its button is collapsed. Example: deleting one of two
                // entries leaves Count 1 and hides the survivor's button.
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Covers two or more entries, and an empty collection, where the loop does
                // nothing. Example: going from one entry to two makes both buttons Visible.
                foreach (pbOrganizationItem organization in this)
                {
                    organization.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        
    }   // class pbOrganizationItems

}
