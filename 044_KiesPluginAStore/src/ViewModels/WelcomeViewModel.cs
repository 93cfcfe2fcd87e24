/*
 * A welcome layer popup that decides once, at construction, whether the China-specific or the
 * general item group is shown, based on AStoreStatic.CurrentGALSAREN. It offers two commands for
 * setting up a payment card. Each command queues the opening of the sign-in popup on the
 * application dispatcher with a follow-up job, then closes this popup at once, so the close runs
 * before the queued open.
 */
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
    public class WelcomeViewModel : LayerPopupViewModelBase
    {
        /// <summary>
        /// Both item groups start collapsed, and OnOptionSetting makes at most one of them visible.
        /// </summary>
        private Visibility _chinaItemVisibility = Visibility.Collapsed;
        private Visibility _itemVisibility = Visibility.Collapsed;
        private RelayCommand _creditCardSettingCommand;
        private RelayCommand _prePaidCardSettingCommand;
        private string _email;
        private string _pgUrl;

        public Visibility ChinaItemVisibility
        {
            get { return this._chinaItemVisibility; }
            set { this._chinaItemVisibility = value; OnPropertyChanged("ChinaItemVisibility"); }
        }
        public Visibility ItemVisibility
        {
            get { return this._itemVisibility; }
            set { this._itemVisibility = value; OnPropertyChanged("ItemVisibility"); }
        }
        public ICommand CreditCardSettingCommand
        {
            get { return _creditCardSettingCommand ?? (_creditCardSettingCommand = new RelayCommand(param => OnCreditCardSettingProcess(param))); }
        }

        public ICommand PrePaidCardSettingCommand
        {
            get { return _prePaidCardSettingCommand ?? (_prePaidCardSettingCommand = new RelayCommand(param => OnPrePaidCardSettingProcess(param))); }
        }

        #region Constructor, Destructor
        /// <summary>
        /// args is read without a null check. Its Url is kept for the credit card job only.
        /// </summary>
        public WelcomeViewModel(AStoreSignUpPopupArgs args)
        {
            _email = args.Email;
            _pgUrl = args.Url;
            // Visibility is decided once here, so later changes to CurrentGALSAREN do not update
            // it.
            OnOptionSetting();
        }
        #endregion
        #region Private method
        private void OnOptionSetting()
        {
            // With no GALSAREN known, both item groups stay collapsed.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                // GALSAREN "460" shows the China-only items in place of the general ones.
                if (AStoreStatic.CurrentGALSAREN == "460")
                {
                    ChinaItemVisibility = Visibility.Visible;
                    ItemVisibility = Visibility.Collapsed;
                }
                else
                {
                    ChinaItemVisibility = Visibility.Collapsed;
                    ItemVisibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region Event Handler
        private void OnCreditCardSettingProcess(object param)
        {
            // BeginInvoke only queues the open, so Close(null) below runs first and this popup is
            // closed before the sign-in popup appears.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Manager.OpenLayerPopup(LayerPopupName.SignIn,
                    new AStoreSignInNextJobArgs(AStoreSignInNextJobType.CardSetting, _pgUrl));
            }));
            Close(null);
        }

        private void OnPrePaidCardSettingProcess(object param)
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Unlike the credit card path, this job is created without a URL.
                Manager.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PrePaidCardSetting));
            }));
            Close(null);
        }
        #endregion
    }
}
