using System.Collections.Generic;
using System.ComponentModel;

namespace CalleVex.Widget.AStore.Models
{
    /// <summary>
    /// Store-wide settings such as currency, seller medal and coupon icons, and the license
    /// address. Every property with a backing field raises PropertyChanged.
    /// </summary>
    public class StoreCommon : AStoreModelBase, INotifyPropertyChanged
    {
        #region Properties

        // 통화 기호 코드
        public string Currency
        {
            get { return currency; }
            set
            {
                currency = value;
                OnPropertyChanged("Currency");
            }
        }

        // 통화 기호 표시 순서
        public string CurrencyUnitPrecedes
        {
            get { return currencyUnitPrecedes; }
            set
            {
                currencyUnitPrecedes = value;
                OnPropertyChanged("CurrencyUnitPrecedes");
            }
        }

        // Application Distribution Authority Code
        public string ShopID
        {
            get { return shopID; }
            set
            {
                shopID = value;
                OnPropertyChanged("ShopID");
            }
        }

        // Global Free Store 여부
        public bool IsGlobalFree
        {
            get { return isGlobalFree; }
            set
            {
                isGlobalFree = value;
                OnPropertyChanged("IsGlobalFree");
            }
        }

        // Gold Medal Image URL
        public string SellerMedalIconGold
        {
            get { return sellerMedalIconGold; }
            set
            {
                sellerMedalIconGold = value;
                OnPropertyChanged("SellerMedalIconGold");
            }
        }

        // Silver Medal Image URL
        public string SellerMedalIconSilver
        {
            get { return sellerMedalIconSilver; }
            set
            {
                sellerMedalIconSilver = value;
                OnPropertyChanged("SellerMedalIconSilver");
            }
        }

        // Bronze Medal Image URL
        public string SellerMedalIconBronze
        {
            get { return sellerMedalIconBronze; }
            set
            {
                sellerMedalIconBronze = value;
                OnPropertyChanged("SellerMedalIconBronze");
            }
        }

        // Partner Medal Image URL
        public string SellerMedalIconPartner
        {
            get { return sellerMedalIconPartner; }
            set
            {
                sellerMedalIconPartner = value;
                OnPropertyChanged("SellerMedalIconPartner");
            }
        }

        // New Coupon Icon URL
        public string CouponIconNew
        {
            get { return couponIconNew; }
            set
            {
                couponIconNew = value;
                OnPropertyChanged("CouponIconNew");
            }
        }

        // QA mark new
        public string QnaIconNew
        {
            get { return qnaIconNew; }
            set
            {
                qnaIconNew = value;
                OnPropertyChanged("QnaIconNew");
            }
        }

        // OS Mark
        public string OsIcon
        {
            get { return osIcon; }
            set
            {
                osIcon = value;
                OnPropertyChanged("OsIcon");
            }
        }

        /// <summary>
        /// Auto property that raises no change notification, so bindings do not see later updates.
        /// </summary>
        public string disclaimerVersion
        {
            get;
            set;
        }

        // PurchaseMethods
        public IEnumerable<PurchaseMethod> PurchaseMethods
        {
            get;
            set;
        }

        // 라이센스URL
        public string LicenseUrl
        {
            get { return licenseUrl; }
            set
            {
                licenseUrl = value;
                OnPropertyChanged("LicenseUrl");
            }
        }
        #endregion Properties

        #region Notifying Methods
        // Create the OnPropertyChanged method to raise the event
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The null check skips the call when nobody is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion Notifying Methods


        #region Private members
        // 통화 기호 코드
        private string currency;

        // 통화 기호 표시 순서
        private string currencyUnitPrecedes;

        // Application Distribution Authority Code
        private string shopID;
       
        // Global Free Store 여부
        private bool isGlobalFree;
       
        // Gold Medal Image URL
        private string sellerMedalIconGold;
        
        // Silver Medal Image URL
        private string sellerMedalIconSilver;
      
        // Bronze Medal Image URL
        private string sellerMedalIconBronze;
       
        // Partner Medal Image URL
        private string sellerMedalIconPartner;
      
        // New Coupon Icon URL
        private string couponIconNew;

        // QA New Icon URL
        private string qnaIconNew;

        // OS Mark
        private string osIcon;
     
        // 라이센스URL
        private string licenseUrl;

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Private members
    }
}
