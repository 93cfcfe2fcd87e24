/*
 * Provides the search box command. It tracks the selected device id, taken from Manager at
 * construction and then from SelectedPhoneChanged while active. A search trims the keyword,
 * encodes prohibited content, and navigates to the search result list with that device id.
 * Searches are ignored until the store reports StoreInitialized.
 */
using System;
using System.Xml;
using System.Windows.Input;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SearchBoxControlViewModel : ManagedViewModelBase
    {
        #region Members
        private RelayCommand _searchBoxCommand = null;
        private string _currentDeviceId = string.Empty; 
        #endregion

        #region Commands
        public ICommand SearchBoxCommand
        {
            get
            {
                if (_searchBoxCommand == null)
                {
                    // The command is created on first read and reused afterwards.
                    _searchBoxCommand = new RelayCommand(param => OnSearchBoxSearched(param));
                }

                return _searchBoxCommand;
            }
        }
        #endregion

        #region Properties
        public string CurrentDeviceId
        {
            get
            {
                return _currentDeviceId;
            }
            set
            {
                _currentDeviceId = value;
                OnPropertyChanged("CurrentDeviceId");
            }
        }
        #endregion

        #region Constructors
        public SearchBoxControlViewModel()
            : base()
        {
            // Without a Manager the device id stays empty until a phone-change event arrives.
            if (Manager != null)
            {
                CurrentDeviceId = Manager.CurrentSelectedDeviceID;
            }
        } 
        #endregion

        #region Overrides
        public override void Activate()
        {
            // The handler is added only when _canActivate is set. DeActivate removes it
            // unconditionally, and removing a handler that was never added changes nothing.
            if (Manager != null && _canActivate)
            {
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (Manager != null)
            {
                // A fresh delegate still removes the earlier one, because delegates compare equal
                // by target and method.
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }

            base.DeActivate();
        } 
        #endregion

        #region EventHandlers
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            if (e != null)
            {
                // The id comes from the event args and not from Manager, so null args leave the
                // previous id.
                CurrentDeviceId = e.deviceId;
            }
        }
        #endregion

        #region Commands
        private void OnSearchBoxSearched(object param)
        {
            // No search runs without a Manager or before the store reaches StoreInitialized.
            if (Manager == null || Manager.CurrentStoreState != StoreState.StoreInitialized)
            {
                return;
            }
            
            string keyword = string.Empty;

            // An XmlElement supplies its inner text and a string is used as is. Any other type
            // leaves the keyword empty, so nothing happens.
            if (param is System.Xml.XmlElement)
            {
                keyword = (param as XmlElement).InnerText.Trim();
            }
            else if (param is string)
            {
                keyword = (param as string).Trim();
            }

            if (!string.IsNullOrEmpty(keyword))
            {
                // Prohibited content is encoded only after the emptiness check, so whitespace-only
                // input never reaches it.
                keyword = AStoreFieldValidUtil.EncodeContainProhibitString(keyword);

                AStoreSearchResultListRequestArgs args = null;
                if (this.IsGlobalFreeStore)
                {
                    // The global free store passes three fixed extra values to the args; other
                    // stores use the keyword-only constructor.
                    args = new AStoreSearchResultListRequestArgs(keyword, "1", "02", "08");
                }
                else
                {
                    args = new AStoreSearchResultListRequestArgs(keyword);
                }
                // The device id is set after construction on both paths.
                args.DeviceId = CurrentDeviceId;

                Navigate(PageName.SearchResultList, args);
            }
        }
        #endregion
    }
}
