using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// A purchase payment answer (purchasePayment.as): the prices of the product to be bought,
    /// the buyer's payment state (easy buy, rental, TnB, prepaid card), the payment gateway pages,
    /// the coupons that can be used and the products shown with it. The purchase screens copy it
    /// when a term is picked, so a copy takes every value of the original.
    /// </summary>
    public class PurchasePayment : AStoreModelBase, INotifyPropertyChanged
    {
        private ObservableCollection<Coupon> _couponList;
        private ObservableCollection<Product> _products;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ProductId { get; set; }
        public string NormalPrice { get; set; }
        public string SellingPrice { get; set; }
        public string ValidDate { get; set; }
        public string Guid { get; set; }
        public string PgUri { get; set; }
        public string PgUri2 { get; set; }
        public bool EasyBuyYn { get; set; }
        public bool RentalYn { get; set; }
        public bool TnbYn { get; set; }
        public bool PpcYn { get; set; }
        public bool AvailableDevice { get; set; }
        public bool IsPurchased { get; set; }
        public Product PurchaseProduct { get; set; }

        public ObservableCollection<Coupon> CouponList
        {
            get { return _couponList; }
            set
            {
                _couponList = value;
                OnPropertyChanged("CouponList");
            }
        }

        public ObservableCollection<Product> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                OnPropertyChanged("Products");
            }
        }

        public PurchasePayment()
        {
        }

        /// <summary>
        /// A copy of source; the purchase product is cloned, the lists are new lists of the same items.
        /// </summary>
        public PurchasePayment(PurchasePayment source)
        {
            ProductId = source.ProductId;
            NormalPrice = source.NormalPrice;
            SellingPrice = source.SellingPrice;
            ValidDate = source.ValidDate;
            Guid = source.Guid;
            PgUri = source.PgUri;
            PgUri2 = source.PgUri2;
            EasyBuyYn = source.EasyBuyYn;
            RentalYn = source.RentalYn;
            TnbYn = source.TnbYn;
            PpcYn = source.PpcYn;
            AvailableDevice = source.AvailableDevice;
            IsPurchased = source.IsPurchased;
            PurchaseProduct = source.PurchaseProduct == null ? null : source.PurchaseProduct.Clone();
            _couponList = source.CouponList == null ? null : new ObservableCollection<Coupon>(source.CouponList);
            _products = source.Products == null ? null : new ObservableCollection<Product>(source.Products);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
