using System;
using System.Collections.Generic;
using System.Windows;

using Kies.UI.Dialogs;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// A-Store 매니저에 이벤트를 전송할 때 파라미터로 전달되는 클래스들의 상위 클래스
    /// </summary>
    public abstract partial class AStoreManagedArgs
    {
    }

    /// <summary>
    /// RollBack 명령 처리를 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreRollbackArgs : AStoreManagedArgs
    {
        private string _message = string.Empty;
        private AStoreRollbackType _rollbackType;

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public AStoreRollbackType RollBackType
        {
            get
            {
                return _rollbackType;
            }
        }

        /// <summary>
        /// Constructor Method
        /// </summary>
        public AStoreRollbackArgs(string message, AStoreRollbackType rollbackType)
        {
            // Set only here, so a rollback request cannot change after creation.
            this._message = message;
            this._rollbackType = rollbackType;
        }
    }

    /// <summary>
    /// 기간 정보 처리를 위한 데이터 Argument
    /// </summary>
    public sealed class AStorePeriodArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Unlike the rollback arguments, all period fields stay writable after construction.
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public DateTime StartTime
        {
            get;
            set;
        }

        public DateTime EndTime
        {
            get;
            set;
        }

        public string EmCountry
        {
            get;
            set;
        }

        public AStorePeriodArgs(string title, string message, DateTime startTime, DateTime endTime, string emCountry)
        {
            this.Title = title;
            this.Message = message;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.EmCountry = emCountry;
        }
    }

    /// <summary>
    /// AStore에서 Native Callback을 호출하기 위한 Procedure
    /// </summary>
    public delegate void NativeCallbackFunction(int request, object data);
    public delegate void DirectNavigateActionEventHandler(AStoreObjectArgs obj);
    public delegate void DirectNavigateForOptionInfoActionEventHandler(AStoreObjectArgs obj, AStoreOptionNormalType detailType);
    public delegate void DirectNavigateActionEventHandlerEmailRecommend(AStoreEmailRecommendArgs obj);
    public delegate void DirectNavigateForPurchaseEventHandler(AStoreObjectArgs obj, AStoreOptionNormalType detailType, bool isFreeApp);
    public delegate void CompletePurchaseActionEventHandler(Product _product);
    public delegate void CompleteBulkPurchaseActionEventHandler(object productList);
    public delegate void CompleteBulkDownloadActionEventHandler(AStoreResultValueArgs result, object productList);
    
    /// <summary>
    /// 이름 인증 Action이 CallBack으로 전달할 파라미터를 담는 클래스
    /// </summary>
    public sealed partial class AStoreNameAuthArgs
    {
    }

    /// <summary>
    /// Wish List 담는 명령 수행(AStoreCommandFactory -> KeyAuthRequestNameCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreNameAuthForAddWishListArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Readonly and assigned only in the constructor. Its parameter type matches Arg, so the
        /// pair carries a callback together with the value it takes. Either may be null if passed
        /// so.
        /// </summary>
        public readonly Action<AStoreAddWishListRequestArgs> Callback = null; // <- type Action<T> equals delegate void Action(T value);
        public readonly AStoreAddWishListRequestArgs Arg = null;

        public AStoreNameAuthForAddWishListArgs(Action<AStoreAddWishListRequestArgs> callback, AStoreAddWishListRequestArgs arg)
        {
            this.Callback = callback;
            this.Arg = arg;
        }
    }

    /// <summary>
    /// 제품 상세보기를 위한 정보 제공 명령 수행(AStoreCommandFactory -> KeyAuthRequestNameCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreNameAuthForGoDetailArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Readonly and assigned only in the constructor. Its parameter type matches Arg, so the
        /// callback can take this argument.
        /// </summary>
        public readonly Action<AStoreProductDetailRequestArgs> Callback = null; // <- type Action<T> equals delegate void Action(T value);
        public readonly AStoreProductDetailRequestArgs Arg = null;

        public AStoreNameAuthForGoDetailArgs(Action<AStoreProductDetailRequestArgs> callback, AStoreProductDetailRequestArgs arg)
        {
            this.Callback = callback;
            this.Arg = arg;
        }
    }

    /// <summary>
    /// 제품 구매 명령 수행(AStoreCommandFactory -> KeyAuthRequestNameCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreNameAuthForPurchaseArgs
    {
    }

    /// <summary>
    /// 제품 일괄 다운로드 명령 수행(AStoreCommandFactory -> KeyAuthRequestNameCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed class AStoreNameAuthForBulkDownloadArgs : AStoreManagedArgs
    {
        /// <summary>
        /// Untyped so any list shape fits. The Callback parameter and ProductList share the type
        /// object, so the callback can take the list.
        /// </summary>
        public readonly Action<object> Callback = null; // <- type Action<T> equals delegate void Action(T value);
        public readonly object ProductList = null;

        public AStoreNameAuthForBulkDownloadArgs(Action<object> callback, object productList)
        {
            this.Callback = callback;
            this.ProductList = productList;

        }
    }

    /// <summary>
    /// 유저 동의서 최초 약관 체크 후 나머지 남은 체크 동의서 항목을 띄우기 위한 명령 수행(AStoreCommandFactory -> CheckDisclaimerCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreDisclaimerArgs
    {
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBoxLayerPopup 명령
    /// </summary>
    public partial class AStoreMessageBoxLayerPopupArgs
    {
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBoxLayerPopupEx 명령
    /// 
    /// 버튼 타입을 String Value로 변경할 수 있도록 기능 확장
    /// </summary>
    public sealed partial class AStoreMessageBoxLayerPopupExArgs
    {
    }

    public partial class ModelLoadedEventArgs
    {
    }
}
