/*
 * Defines bindable data models for the connector: a connection profile, a modem entry, observable
 * collections of each, and plain country and provider records. The profile and the modem raise
 * PropertyChanged from their notifying setters, so bound UI updates when a field is assigned. The
 * collections report item additions and removals through ObservableCollection. The profile, its
 * collection and the two records are marked serializable, with the event's backing field excluded
 * so subscribers are not serialized with the data.
 */
#region Usings

using CalleVex.UI;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using System;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;

#endregion Usings

namespace CalleVex.Widget.InternetConnector
{
    /// <summary>
    /// Holds one connection profile: device, modem, country, provider, APN, number, credentials,
    /// two DNS strings and QoS values. Every string field except the device name starts empty, so
    /// bound fields show blanks. The device name starts null.
    /// </summary>
    [Serializable]
    public class ConnectionSettingItem: INotifyPropertyChanged, IDisposable
    {

        #region >>>>>>>>>>>>>> PROPERTIES <<<<<<<<<<<<<

        private string _mobileDeviceName;
        private bool _selected;
        private string _connectName= "";
        private string _modemName= "";
        private string _country= "";
        private string _provider= "";
        private string _APN= "";
        private string _number= "";
        private string _userID= ""; 
        private string _passwd= "";
        private string _firstDNS="";
        private string _secondDNS = "";
        private string _qosMin= "";
        private string _qosRequest= "";

        public ConnectionSettingItem()
        {
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The event is raised on every assignment, even when the value does not change.
                _selected = value;
                OnPropertyChanged("Selected");
            }
        }

        public string DeviceName
        {
            get { return _mobileDeviceName; }
            set
            {
                _mobileDeviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        public string ConnectName
        {
            get { return _connectName; }
            set
            {
                _connectName = value;
                OnPropertyChanged("ConnectName");
            }
        }

        public string ModemName
        {
            get { return _modemName; }
            set
            {
                _modemName = value;
                OnPropertyChanged("ModemName");
            }
        }

        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                OnPropertyChanged("Country");
            }
        }

        public string Provider
        {
            get { return _provider; }
            set
            {
                _provider = value;
                OnPropertyChanged("Provider");
            }
        }

        public string APN
        {
            get { return _APN; }
            set
            {
                _APN = value;
                OnPropertyChanged("APN");
            }
        }
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }
        public string UserID
        {
            get { return _userID; }
            set
            {
                _userID = value;
                OnPropertyChanged("UserID");
            }
        }
        public string Password
        {
            get { return _passwd; }
            set
            {
                _passwd = value;
                OnPropertyChanged("Password");
            }
        }

        public string FirstDNS
        {
            get { return _firstDNS; }
            set
            {
                // The advanced DNS dialog sets FirstDNS and SecondDNS, and empty strings there
                // mean automatic DNS.
                _firstDNS = value;
                 OnPropertyChanged("FirstDNS");
               
            }
        }
        public string SecondDNS
        {
            get { return _secondDNS; }
            set
            {
                _secondDNS = value;
                OnPropertyChanged("SecondDNS");
               
            }
        }
        public string QosMin
        {
            get { return _qosMin; }
            set
            {
                _qosMin = value;
                OnPropertyChanged("QosMin");
            }
        }

        public string QosRequest
        {
            get { return _qosRequest; }
            set
            {
                _qosRequest = value;
                OnPropertyChanged("QosRequest");
            }
        }

        #endregion
        /// <summary>
        /// The field: target applies the attribute to the event's backing delegate field, so
        /// handlers attached by the UI are skipped during binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public void Dispose()
        {
           
        }
    }

    /// <summary>
    /// ObservableCollection raises CollectionChanged on add, remove and replace, which lets a bound
    /// list control track the profiles.
    /// </summary>
    [Serializable]
    public class ConnectionSettingItems : ObservableCollection<ConnectionSettingItem>
    {
        public ConnectionSettingItems()
        {
        }   
    }

    /// <summary>
    /// Plain record with no change notification, so a bound view will not see later edits to its
    /// properties.
    /// </summary>
    [Serializable]
    public class CountryName 
    {
        public string EnglishName { get; set; }
        public string CurrentName { get; set; }
        public string LCID { get; set; }


    }

    [Serializable]
    public class ProviderName
    {
        public int ID { get; set; }
        public string Name { get; set; }
        
    }
       
    

    /// <summary>
    /// Modem entry for a selectable list. Only Selected raises PropertyChanged. ModemName is an
    /// auto-property with no notification, so renaming a modem after binding does not refresh the
    /// view.
    /// </summary>
    public class Modem : INotifyPropertyChanged, IDisposable
    {


        #region Property Section
        private bool _selected;

        /// <summary>
        /// Assigns through the properties, so Selected raises PropertyChanged here, though no
        /// handler can be attached yet.
        /// </summary>
        public Modem(bool sel,string name)
        {
            Selected = sel;
            ModemName = name;
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                OnPropertyChanged("Selected");
            }
        }
        public string ModemName { get; set; }

        #endregion
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public void Dispose()
        {

        }
    }

    /// <summary>
    /// Observable list of Modem entries for binding.
    /// </summary>
    public class Modems : ObservableCollection<Modem>
    {
        public Modems()
        {
        }
    }
}
