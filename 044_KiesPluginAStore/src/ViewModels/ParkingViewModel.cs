/*
 * Shows a service-suspension notice: a title, a message, start and end times converted to local
 * time, and an optional button for choosing another country's store. If the constructor argument
 * is not AStorePeriodArgs, every text stays empty and the button stays collapsed. The button opens
 * the country-selection frame. While an item is still in progress it shows an info popup instead.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.AStore.Properties;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ParkingViewModel : ManagedViewModelBase
    {
        private string _parkingTitle = string.Empty;
        public string ParkingTitle
        {
            get
            { return _parkingTitle; }
            set
            {
                _parkingTitle = value;
                OnPropertyChanged("ParkingTitle");
            }
        }

        private string _parkingStartPeriod = string.Empty;
        public string ParkingStartPeriod
        {
            get
            { return _parkingStartPeriod; }
            set
            {
                _parkingStartPeriod = value;
                OnPropertyChanged("ParkingStartPeriod");
            }
        }

        private string _parkingEndPeriod = string.Empty;
        public string ParkingEndPeriod
        {
            get
            { return _parkingEndPeriod; }
            set
            {
                _parkingEndPeriod = value;
                OnPropertyChanged("ParkingEndPeriod");
            }
        }

        private string _parkingDescription = string.Empty;
        public string ParkingDescription
        {
            get
            { return _parkingDescription; }
            set
            {
                _parkingDescription = value;
                OnPropertyChanged("ParkingDescription");
            }
        }

        /// <summary>
        /// Collapsed until InitSettingMessage finds a specific country code. Nothing here collapses
        /// it again.
        /// </summary>
        private Visibility _selectCountryButtonVisibility = Visibility.Collapsed;
        public Visibility SelectCountryButtonVisibility
        {
            get { return _selectCountryButtonVisibility; }
            set
            {
                _selectCountryButtonVisibility = value;
                OnPropertyChanged("SelectCountryButtonVisibility");
            }
        }

        #region Command

        /// <summary>
        /// Built lazily and only once Manager is non-null, so the getter returns null until then;
        /// after that the instance is cached.
        /// </summary>
        private RelayCommand _popUpCurrentStoreCommand;
        public ICommand PopUpCurrentStoreCommand
        {
            get
            {
                if (_popUpCurrentStoreCommand == null && Manager != null)
                {
                    if (Manager != null)
                    {
                        _popUpCurrentStoreCommand = new RelayCommand((param) => OnPopUpCurrentStore(param));
                    }
                }

                return _popUpCurrentStoreCommand;
            }
        }

        #endregion

        public ParkingViewModel(AStoreManagedArgs periodArgs)
        {
            AStorePeriodArgs arg = periodArgs as AStorePeriodArgs;
            if (arg != null)
            {
                InitSettingMessage(arg);
            }
        }

        private void InitSettingMessage(AStorePeriodArgs arg)
        {
            ParkingTitle = arg.Title;
            ParkingDescription = arg.Message;
            // Both times are converted to local time and formatted with the "f" pattern, which
            // gives a long date plus a short time in the current culture.
            ParkingStartPeriod = arg.StartTime.ToLocalTime().ToString("f", System.Globalization.CultureInfo.CurrentCulture);
            ParkingEndPeriod = arg.EndTime.ToLocalTime().ToString("f", System.Globalization.CultureInfo.CurrentCulture);
            // An empty code or "000" keeps the button hidden; any other code shows it.
            if (!string.IsNullOrEmpty(arg.EmCountry) && arg.EmCountry != "000") //All Countries
            {
                SelectCountryButtonVisibility = Visibility.Visible;
            }
        }

        private void OnPopUpCurrentStore(object param)
        {
            if (Manager != null)
            {
                // Switching stores is refused while items are still in progress; the user gets an
                // info message instead of the country-selection frame.
                if (Manager.IsExistProgressingItem())
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(CommonResource.StringResource.AQuavilorApps288), null);
                }
                else
                {
                    Manager.OpenFlashFrame(FlashFrameName.SelectCountryStore);
                }
            }
        }
    }
}
