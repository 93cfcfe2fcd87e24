/*
 * Holds the editing state of one address entry and keeps the delete buttons of a list of such
 * entries in step with the list size. pbAddressItem carries the type and area combo selections, an
 * Addresses data object, a country selection with an optional typed country text, and a
 * delete-button visibility. Of these, only DeleteButtonVisibility raises PropertyChanged.
 * pbAddressItems hooks its own CollectionChanged event. After every change it collapses the delete
 * button when exactly one entry remains and shows it on every entry otherwise.
 */
using System;
using System.Collections.Generic;

using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Common.Data
{
    // Address control item
    public class pbAddressItem : INotifyPropertyChanged
    {
        public pbComboItem AddressType { get; set; }               // address type
        public pbComboItems AddressTypeList { get; set; }   // address type list
        public pbComboItem AddressArea { get; set; }               // Address area type
        public pbComboItems AddressAreaList { get; set; }   // Address area type list

        public int AddrPlusFlag { get; set; }               // Address plus flag [+]
        public Addresses Address { get; set; }              // address data


        private string _countryText = "";

        public pbAddressItem()
        {
            // Address is created here so a new item never starts with a null Address; the combo
            // lists, selections and Country start null until a caller fills them.
            this.Address = new Addresses();
        }

        // -------------------------------------------------------------------------
        // Country combo-box
        public pbCountryItems CountryList { get; set; }     // Country List in combo-box

        /// <summary>
        /// set-get country item in countryList
        /// </summary>
        public pbCountryItem Country
        {
            get;
            set;
        }

        public string CountryText
        {
            set
            {
                this._countryText = value;
            }
            get
            {
                // Any non-empty typed text wins over the selection; an empty one falls back to the
                // selected Country's name, or "" when no country is chosen. Example: text "" with
                // Country named "France" gives "France".
                if (_countryText.Length == 0)
                {
                    if (Country != null)
                        return Country.countryName;
                    else
                        return "";
                }
                return _countryText;
            }
        }
        /// <summary>
        /// delete button visibility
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
                // Raising only on a real change keeps bindings from refreshing when the collection
                // handler reassigns the same value to every item.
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
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }   // class pbAddressItem

    // Address item Items
    public class pbAddressItems : ObservableCollection<pbAddressItem>
    {
        public pbAddressItems()
        {
            // Subscribing in the constructor makes every add, remove, replace, move or reset rerun
            // the visibility rule below.
            this.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(pbAddressItems_CollectionChanged);
        }

        private void pbAddressItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // when last one record, conceal close button
            // when has multiple records, show close button
            if (this.Count == 1)
            {
                this[0].DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                foreach (pbAddressItem address in this)
                {
                    address.DeleteButtonVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

    }   // class pbAddressItems
}
