using System.Collections.Generic;
using System.Windows;

using Kies.Plugin.AStore.Models;


namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령의 상위 클래스
    /// </summary>
    public abstract class AStoreMessageBoxArgs
    {
        protected AStoreMessageBoxArgs()
        { }
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 다음 국가에 대한 정보(Next Nation Information)를 전달하기 위한 Argument
    /// </summary>
    public class AStoreNextNationArgs : AStoreMessageBoxArgs
    {
        private readonly string _nextNationName;
        public string NextNationName
        {
            get
            {
                return _nextNationName;
            }
        }

        public AStoreNextNationArgs(string nextNationName)
        {
            this._nextNationName = nextNationName;
        }
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 현재 국가에 대한 정보(Current Nation Information)를 추가한 ANA 전용 Class Argument
    /// </summary>
    public sealed class AStoreCurrentAndNextNationArgs : AStoreNextNationArgs
    {
        private readonly string _currentNationName;
        public string CurrentNationName
        {
            get
            {
                return _currentNationName;
            }
        }

        public AStoreCurrentAndNextNationArgs(string currentNationName, string nextNationName)
            : base(nextNationName)
        {
            this._currentNationName = currentNationName;
        }
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 
    /// Kies에서 유지하는 Mobile OS의 Version을 검사하기 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreCheckPlatformVerArgs : AStoreMessageBoxArgs
    {
        private readonly string _platformName;
        private readonly string _platformVer;

        public string PlatformName
        {
            get
            {
                return _platformName;
            }
        }

        public string PlatformVer
        {
            get
            {
                return _platformVer;
            }
        }

        public AStoreCheckPlatformVerArgs(string platformName, string platformVer)
        {
            this._platformName = platformName;
            this._platformVer = platformVer;
        }
    }

    /// <summary>
    /// 요청 파라미터 문자열을 생성하기 위한 Argument의 상위 클래스
    /// </summary>
    public class AStoreRequestArgs : AStoreManagedArgs
    {
        public string GetArgumentStrings
        {
            get
            {
                return GenerateArgumentStrings(string.Empty);
            }
        }

        public AStoreRequestArgs() { }

        protected virtual string GenerateArgumentStrings(string args)
        {
            string _argumentStrings = string.Empty;

            if (!string.IsNullOrEmpty(args))
            {
                _argumentStrings = string.Format("?{0}", args.Remove(0, 1));  // remove '&'
            }

            return _argumentStrings;
        }
    }

    /// <summary>
    /// 후속 명령 수행을 요청 파라미터와 함께 넘겨 주기 위한 데이터 Argument
    /// </summary>
    public class AStoreObjectArgs : AStoreRequestArgs
    {
        public object DeliveryObject
        {
            get;
            set;
        }

        public Kies.Plugin.AStore.ViewModels.PurchasePaymentCnViewModel TempRef // DANGER IF USE: ONLY ONE COMMAND! FULL CONTROLL BY ONLY ONE COMMAND!
        {
            get;
            set;
        }

        public Kies.Plugin.AStore.ViewModels.PersonalProfileViewModel TempRefPersonalProfileVM // DANGER IF USE: ONLY ONE COMMAND! FULL CONTROLL BY ONLY ONE COMMAND!
        {
            get;
            set;
        }

        public Kies.Plugin.AStore.ViewModels.ProfileModifyViewModel TempRefProfileModifyVM // DANGER IF USE: ONLY ONE COMMAND! FULL CONTROLL BY ONLY ONE COMMAND!
        {
            get;
            set;
        }

        public AStoreObjectArgs(object obj) : base()
        {
            DeliveryObject = obj;
        }
    }

    /// <summary>
    /// Store의 GALSAREN(Country-No) 정보를 전달하기 위한 Argument
    /// </summary>
    public sealed class AStoreStoreNationInfoArgs : AStoreManagedArgs
    {
        private string _storeGALSAREN;

        public string StoreGALSAREN
        {
            get
            {
                return _storeGALSAREN;
            }
        }

        public AStoreStoreNationInfoArgs(string storeGALSAREN)
        {
            this._storeGALSAREN = storeGALSAREN;
        }
    }

    /// <summary>
    /// 일회성 명령 수행을 요청 파라미터와 함께 넘겨 주기 위한 데이터 Argument
    /// </summary>
    public class AStoreSimpleArgs : AStoreManagedArgs
    {
        public int SimpleIntValue
        {
            get;
            set;
        }

        public bool SimpleBooleanValue
        {
            get;
            set;
        }

        public string SimpleStringValue
        {
            get;
            set;
        }

        public AStoreSimpleArgs()
            : base()
        {

        }

        public AStoreSimpleArgs(int intVal)
            : base()
        {
            this.SimpleIntValue = intVal;
        }

        public AStoreSimpleArgs(bool booleanVal)
            : base()
        {
            this.SimpleBooleanValue = booleanVal;
        }

        public AStoreSimpleArgs(string strVal)
            : base()
        {
            this.SimpleStringValue = strVal;
        }
    }

    /// <summary>
    /// 제품 구매 명령 수행(AStoreCommandFactory -> PurchaseCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStorePurchaseArgs : AStoreManagedArgs
    {
        private Product _purchaseProduct = null;

        public Product PurchaseProduct
        {
            get
            {
                return _purchaseProduct;
            }
        }

        public AStorePurchaseArgs(Product purchaseProduct)
        {
            _purchaseProduct = purchaseProduct;
        }
    }

    /// <summary>
    /// 패스워드 변경 명령 수행(AStoreCommandFactory -> ProfilePasswordChangeCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreChangePasswordArgs : AStoreManagedArgs
    {
        private string _emailId = string.Empty;
        private string _userId = string.Empty;
        private string _pw = string.Empty;
        private bool _nameAuthYn = false;
        private int _realAge = int.MinValue;

        public string EMailID
        {
            get
            {
                return _emailId;
            }
        }

        public string UserID
        {
            get
            {
                return _userId;
            }
        }

        public string PW
        {
            get
            {
                return _pw;
            }
        }

        public bool NameAuthYn
        {
            get
            {
                return _nameAuthYn;
            }
        }

        public int RealAge
        {
            get
            {
                return _realAge;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreChangePasswordArgs(string emailId, string userId, string pw, bool nameAuthYn, int realAge)
        {
            this._emailId = emailId;
            this._userId = userId;
            this._pw = pw;
            this._nameAuthYn = nameAuthYn;
            this._realAge = realAge;
        }
    }

    /// <summary>
    /// 내 Application 삭제 명령 수행(AStoreCommandFactory -> ProfileMyAppDeleteCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreMyDownDeleteArgs : AStoreManagedArgs
    {
        private List<DownloadStatusItem> _appList;

        public List<DownloadStatusItem> AppList
        {
            get
            {
                return _appList;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreMyDownDeleteArgs(List<DownloadStatusItem> appList)
        {
            this._appList = appList;
        }
    }

    /// <summary>
    /// 내 Application (목록의 하단 인라인 상세보기) 의 상세보기 명령 수행을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreMyDownPropArgs : AStoreManagedArgs
    {
        private DownloadStatusItem _item;

        public DownloadStatusItem Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreMyDownPropArgs(DownloadStatusItem item)
        {
            this._item = item;
        }
    }

    /// <summary>
    /// 전달하기 명령 수행(AStoreCommandFactory -> EmailRecommendCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreEmailRecommendArgs : AStoreManagedArgs
    {
        private Product _sendProduct;
        private string _description;

        public Product SendProduct
        {
            get
            {
                return _sendProduct;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public AStoreEmailRecommendArgs(Product sendProduct, string description)
        {
            _sendProduct = sendProduct;
            _description = description;
        }
    }


    /// <summary>
    /// GALSAREN-Country Information를 가져오기 위해 요청하는 명령(AStoreCommandFactory -> GetGalsarenInfoCommand)을 위한 데이터 Argument
    /// </summary>
    public class AStoreGalsarenInfoRequestArgs : AStoreRequestArgs
    {
        private string _galsaren = string.Empty;

        public string GALSAREN
        {
            get
            {
                return _galsaren;
            }

            set
            {
                _galsaren = value;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreGalsarenInfoRequestArgs(string galsaren) : base()
        {
            this._galsaren = galsaren;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string _argumentStrings = string.Empty;

            if (string.IsNullOrEmpty(_galsaren))
            {
                _argumentStrings = args;
            }
            else
            {
                _argumentStrings = string.Format("{0}&{1}={2}", args, "galsaren", _galsaren);
            }

            return base.GenerateArgumentStrings(_argumentStrings);
        }
    }

    /// <summary>
    /// Start-up Initialization 을 위해 요청하는 명령(AStoreCommandFactory -> GetStoreIntializeCommand)을 위한 데이터 Argument
    /// </summary>
    public class AStoreStoreInitRequestArgs : AStoreGalsarenInfoRequestArgs
    {
        private string _pluginVer = string.Empty;
        private string _randKey = string.Empty;

        public string PluginVer
        {
            get
            {
                return _pluginVer;
            }

            set
            {
                _pluginVer = value;
            }
        }

        public string RandKey
        {
            get
            {
                return _randKey;
            }

            set
            {
                _randKey = value;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreStoreInitRequestArgs(string pluginVer, string randKey, string galsaren) : base(galsaren)
        {
            this._pluginVer = pluginVer;
            this._randKey = randKey;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string _argumentStrings = string.Format("{0}&{1}={2}&{3}={4}", args,
                                                    "pluginVer", PluginVer,
                                                    "randKey", RandKey);

            return base.GenerateArgumentStrings(_argumentStrings);
        }
    }
}
