/*
 * Holds the state of one store download entry for data binding. Each property setter stores its
 * field and raises PropertyChanged under the property's name, without checking whether the value
 * changed. Setting ApplType also sets ContentType, so two notifications fire, ContentType first.
 * Key has no setter: it is a SHA-1 digest of ProductId followed by DownloadDate, computed only
 * when SetUniqueKey runs, so later changes to either property leave Key as it was until
 * SetUniqueKey is called again. RefreshBindings raises change notifications again for a fixed
 * subset of properties so bound views re-read them.
 */
namespace CalleVex.Widget.AStore.Models
{
    using System;
    using System.ComponentModel;
    using System.Security.Cryptography;
    using System.Text;

    using CalleVex.Widget.AStore.Controllers;

    /// <summary>
    /// Implements INotifyPropertyChanged through its own PropertyChanged event and the two
    /// OnPropertyChanged overloads at the end of the class.
    /// </summary>
    public class DownloadStatusItem : AStoreModelBase, INotifyPropertyChanged
    {
        #region private variables

        private string _productId;
        private string _appId;
        private string _productName;
        private string _categoryName;
        private string _contentImgSmall;
        private string _version;
        private string _appVersion;
        private string _appPath;
        private string _fileSize;
        private string _realAppSize;
        private string _sellerName;
        private string _sellingPrice;
        private string _orderID;
        private string _imei;
        private string _availableDevice;
        private string _downloadDate;
        private string _installDate;
        private string _userID;
        /// <summary>
        /// Starts at 0 and is passed through unchanged by the second constructor; no range is
        /// enforced here.
        /// </summary>
        private double _downloadValue;
        private bool _updateYn;
        private AStoreApplType _applType;
        /// <summary>
        /// The parameterless constructor starts this at SideLoadingStatus.Ready; the other
        /// constructor takes it as its first argument.
        /// </summary>
        private SideLoadingStatus _status;
        private bool _isDimmed;
        private bool _isReDownload;
        private bool _isFromMyDownloads;
        private bool _isReadyToInstall;
        private string _errorMsg;
        private string _contentType;
        /// <summary>
        /// Written only by the parameterless constructor and SetUniqueKey; Key exposes it
        /// read-only, and no notification is raised when it changes.
        /// </summary>
        private string _key;
        private int _hashCode;
        /// <summary>
        /// The parameterless constructor sets this true, while the 13-argument constructor leaves
        /// it at the field default, false.
        /// </summary>
        private bool _isHashed;
        private bool _isHacked;

        #endregion

        #region Properties

        /// <summary>
        /// Changing ProductId does not update Key; SetUniqueKey has to be called again if the key
        /// must follow.
        /// </summary>
        public string ProductId
        {
            get { return this._productId; }
            set
            {
                this._productId = value;
                this.OnPropertyChanged("ProductId");
            }
        }

        public string AppId
        {
            get { return this._appId; }
            set
            {
                this._appId = value;
                this.OnPropertyChanged("AppId");
            }
        }

        public string ProductName
        {
            get { return this._productName; }
            set
            {
                this._productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        public string CategoryName
        {
            get { return this._categoryName; }
            set
            {
                this._categoryName = value;
                this.OnPropertyChanged("CategoryName");
            }
        }

        public string ContentImgSmall
        {
            get { return this._contentImgSmall; }
            set
            {
                this._contentImgSmall = value;
                this.OnPropertyChanged("ContentImgSmall");
            }
        }

        public string Version
        {
            get { return this._version; }
            set
            {
                this._version = value;
                this.OnPropertyChanged("Version");
            }
        }

        public string AppVersion
        {
            get { return this._appVersion; }
            set
            {
                this._appVersion = value;
                this.OnPropertyChanged("AppVersion");
            }
        }

        public string AppPath
        {
            get { return this._appPath; }
            set
            {
                this._appPath = value;
                this.OnPropertyChanged("AppPath");
            }
        }

        public string FileSize
        {
            get { return this._fileSize; }
            set
            {
                this._fileSize = value;
                this.OnPropertyChanged("FileSize");
            }
        }

        public string RealAppSize
        {
            get { return this._realAppSize; }
            set
            {
                this._realAppSize = value;
                this.OnPropertyChanged("RealAppSize");
            }
        }

        public string SellerName
        {
            get { return this._sellerName; }
            set
            {
                this._sellerName = value;
                this.OnPropertyChanged("SellerName");
            }
        }

        public string SellingPrice
        {
            get { return this._sellingPrice; }
            set
            {
                this._sellingPrice = value;
                this.OnPropertyChanged("SellingPrice");
            }
        }

        public string OrderID
        {
            get { return this._orderID; }
            set
            {
                this._orderID = value;
                this.OnPropertyChanged("OrderID");
            }
        }
        
        public string Imei
        {
            get { return this._imei; }
            set
            {
                this._imei = value;
                this.OnPropertyChanged("Imei");
            }
        }

        public string AvailableDevice
        {
            get { return this._availableDevice; }
            set
            {
                this._availableDevice = value;
                this.OnPropertyChanged("AvailableDevice");
            }
        }

        /// <summary>
        /// DownloadDate is the second input to Key, so the same rule as for ProductId applies.
        /// </summary>
        public string DownloadDate
        {
            get { return this._downloadDate; }
            set
            {
                this._downloadDate = value;
                this.OnPropertyChanged("DownloadDate");
            }
        }

        public string InstallDate
        {
            get { return this._installDate; }
            set
            {
                this._installDate = value;
                this.OnPropertyChanged("InstallDate");
            }
        }

        public string UserID
        {
            get { return this._userID; }
            set
            {
                this._userID = value;
                this.OnPropertyChanged("UserID");
            }
        }

        public double DownloadValue
        {
            get { return this._downloadValue; }
            set
            {
                this._downloadValue = value;
                this.OnPropertyChanged("DownloadValue");
            }
        }

        public bool UpdateYn
        {
            get { return this._updateYn; }
            set
            {
                this._updateYn = value;
                this.OnPropertyChanged("UpdateYn");
            }
        }

        public AStoreApplType ApplType
        {
            get { return this._applType; }
            set
            {
                this._applType = value;
                // Maps the type to a ContentType code: Native_Widget gives "2", Java_App gives
                // "3", and Web_Widget, Native_App or any other value gives "1". For example,
                // assigning Java_App stores it, sets ContentType to "3" (raising ContentType),
                // then raises ApplType.
                switch (this._applType)
                {
                    case AStoreApplType.Native_Widget:
                        this.ContentType = "2";
                        break;
                    case AStoreApplType.Java_App:
                        this.ContentType = "3";
                        break;
                    case AStoreApplType.Web_Widget:
                    case AStoreApplType.Native_App:
                    default:
                        this.ContentType = "1";
                        break;
                }

                this.OnPropertyChanged("ApplType");
            }
        }

        public SideLoadingStatus Status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.OnPropertyChanged("Status");
            }
        }

        public bool IsDimmed
        {
            get { return this._isDimmed; }
            set
            {
                this._isDimmed = value;
                this.OnPropertyChanged("IsDimmed");
            }
        }

        public bool IsReDownload
        {
            get { return this._isReDownload; }
            set
            {
                this._isReDownload = value;
                this.OnPropertyChanged("IsReDownload");
            }
        }

        public bool IsFromMyDownloads
        {
            get { return this._isFromMyDownloads; }
            set
            {
                this._isFromMyDownloads = value;
                this.OnPropertyChanged("IsFromMyDownloads");
            }
        }

        public bool IsReadyToInstall
        {
            get { return this._isReadyToInstall; }
            set
            {
                this._isReadyToInstall = value;
                this.OnPropertyChanged("IsReadyToInstall");
            }
        }

        public string ErrorMsg
        {
            get { return this._errorMsg; }
            set
            {
                this._errorMsg = value;
                this.OnPropertyChanged("ErrorMsg");
            }
        }

        /// <summary>
        /// Assigning ContentType directly does not touch ApplType, so after such an assignment the
        /// two no longer follow the mapping in the ApplType setter.
        /// </summary>
        public string ContentType
        {
            get { return this._contentType; }
            set
            {
                this._contentType = value;
                this.OnPropertyChanged("ContentType");
            }
        }

        /// <summary>
        /// Returns whatever SetUniqueKey last computed; after the parameterless constructor it
        /// stays empty until SetUniqueKey is called.
        /// </summary>
        public string Key
        {
            get { return this._key; }
        }

        public int HashCode
        {
            get { return this._hashCode; }
            set
            {
                this._hashCode = value;
                OnPropertyChanged("HashCode");
            }
        }

        public bool IsHashed
        {
            get { return this._isHashed; }
            set
            {
                this._isHashed = value;
                OnPropertyChanged("IsHashed");
            }
        }

        public bool IsHacked
        {
            get { return this._isHacked; }
            set
            {
                this._isHacked = value;
                this.OnPropertyChanged("IsHacked");
            }
        }
        #endregion
        
        #region Constructors
        /// <summary>
        /// Assigns fields directly, so no PropertyChanged events fire during construction.
        /// ContentType "1" is set by hand to match the Native_App default, because the ApplType
        /// setter that would derive it is bypassed. RealAppSize starts as "0" while FileSize starts
        /// empty.
        /// </summary>
        public DownloadStatusItem()
        {
            this._applType = AStoreApplType.Native_App;
            this._appPath = string.Empty;
            this._availableDevice = string.Empty;
            this._errorMsg = string.Empty;
            this._imei = string.Empty;
            this._installDate = string.Empty;
            this._isDimmed = false;
            this._isReDownload = false;
            this._isFromMyDownloads = false;
            this._key = string.Empty;
            this._orderID = string.Empty;
            this._userID = string.Empty;
            this._version = string.Empty;
            this._appVersion = string.Empty;
            this._categoryName = string.Empty;
            this._contentImgSmall = string.Empty;
            this._downloadDate = string.Empty;
            this._downloadValue = 0;
            this._fileSize = string.Empty;
            this._realAppSize = "0";
            this._productId = string.Empty;
            this._appId = "xxxxxxxxxx";
            this._productName = string.Empty;
            this._sellerName = string.Empty;
            this._sellingPrice = string.Empty;
            this._status = SideLoadingStatus.Ready;
            this._updateYn = false;
            this._contentType = "1";
            this._isHashed = true;
            this._isHacked = false;
        }

        /// <summary>
        /// The first thirteen assignments go through the property setters and raise
        /// PropertyChanged; the rest set fields directly. Fields this constructor does not assign
        /// keep C# defaults, so RealAppSize is null here rather than "0", and IsHashed is false.
        /// </summary>
        public DownloadStatusItem(SideLoadingStatus _status, string _productId, string _productName, string _sellingPrice, string _categoryName,
            string _contentImgSmall, string _fileSize, string _sellerName, double _downloadValue, bool _updateYn, string _availableDevice, 
            string _orderId, string _downloadDate)
        {
            this.Status = _status;
            this.ProductId = _productId;
            this.ProductName = _productName;
            this.SellingPrice = _sellingPrice;
            this.CategoryName = _categoryName;
            this.ContentImgSmall = _contentImgSmall;
            this.FileSize = _fileSize;
            this.SellerName = _sellerName;
            this.DownloadValue = _downloadValue;
            this.UpdateYn = _updateYn;
            this.AvailableDevice = _availableDevice;
            this.OrderID = _orderId;
            this.DownloadDate = _downloadDate;
            this._applType = AStoreApplType.Native_App;
            this._appPath = string.Empty;
            this._errorMsg = string.Empty;
            this._imei = string.Empty;
            this._installDate = string.Empty;
            this._isDimmed = false;
            this._isReDownload = false;
            this._isFromMyDownloads = false;
            this._userID = string.Empty;
            this._version = string.Empty;
            this._appVersion = string.Empty;
            // Set by hand because _applType was assigned directly above, so the ApplType setter's
            // mapping did not run; Native_App maps to "1".
            this._contentType = "1";
            this._appId = "xxxxxxxxxx";
            // Must stay after ProductId and DownloadDate are assigned, since they are the only
            // inputs to the key.
            this.SetUniqueKey();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises PropertyChanged again for thirteen properties without changing any value, so
        /// bindings re-read them. Properties that are not listed, such as ErrorMsg, Version,
        /// IsReDownload or ApplType, are not refreshed by this call.
        /// </summary>
        public void RefreshBindings()
        {
            this.OnPropertyChanged("AppPath");
            this.OnPropertyChanged("IsDimmed");
            this.OnPropertyChanged("Status");
            this.OnPropertyChanged("ProductName");
            this.OnPropertyChanged("FileSize");
            this.OnPropertyChanged("SellingPrice");
            this.OnPropertyChanged("SellerName");
            this.OnPropertyChanged("CategoryName");
            this.OnPropertyChanged("ContentImgSmall");
            this.OnPropertyChanged("DownloadValue");
            this.OnPropertyChanged("ProductId");
            this.OnPropertyChanged("UpdateYn");
            this.OnPropertyChanged("DownloadDate");
        }

        /// <summary>
        /// Concatenates ProductId and DownloadDate with no separator and encodes the result as
        /// ASCII, where characters outside ASCII become '?'. It hashes the bytes with SHA-1 and
        /// Base64-encodes the 20-byte digest into a 28-character string. For example, ProductId
        /// "P1" with DownloadDate "D" hashes "P1D", and so does ProductId "P" with DownloadDate
        /// "1D". A null part counts as empty.
        /// </summary>
        public void SetUniqueKey()
        {
            this._key = Convert.ToBase64String(new SHA1CryptoServiceProvider().ComputeHash(Encoding.ASCII.GetBytes(this.ProductId + this.DownloadDate)));
        }
        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Null until a handler subscribes; OnPropertyChanged checks for that before invoking it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Overridable point through which every setter and RefreshBindings raise notifications;
        /// with no subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Wraps the name in new event args; the name must match the property name exactly for
        /// bindings to react.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
