using System.Collections.Generic;
using System.Windows;

using Kies.Plugin.AStore.Models;


namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령의 상위 클래스
    /// </summary>
    public abstract partial class AStoreMessageBoxArgs
    {
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 다음 국가에 대한 정보(Next Nation Information)를 전달하기 위한 Argument
    /// </summary>
    public partial class AStoreNextNationArgs
    {
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 현재 국가에 대한 정보(Current Nation Information)를 추가한 ANA 전용 Class Argument
    /// </summary>
    public sealed partial class AStoreCurrentAndNextNationArgs
    {
    }

    /// <summary>
    /// A-Store에서 Kies의 Native Callback을 호출하기 위한 MessageBox 명령
    /// 
    /// Kies에서 유지하는 Mobile OS의 Version을 검사하기 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreCheckPlatformVerArgs
    {
    }

    /// <summary>
    /// 요청 파라미터 문자열을 생성하기 위한 Argument의 상위 클래스
    /// </summary>
    public partial class AStoreRequestArgs
    {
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

        /// <summary>
        /// All three TempRef properties start null. Only DeliveryObject is set by the constructor.
        /// </summary>
        public Kies.Plugin.AStore.Interfaces.IAStoreBalancePayment TempRef // DANGER IF USE: ONLY ONE COMMAND! FULL CONTROLL BY ONLY ONE COMMAND!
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
    public sealed partial class AStoreStoreNationInfoArgs
    {
    }

    /// <summary>
    /// 일회성 명령 수행을 요청 파라미터와 함께 넘겨 주기 위한 데이터 Argument
    /// </summary>
    public partial class AStoreSimpleArgs
    {
    }

    /// <summary>
    /// 제품 구매 명령 수행(AStoreCommandFactory -> PurchaseCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStorePurchaseArgs
    {
    }

    /// <summary>
    /// 패스워드 변경 명령 수행(AStoreCommandFactory -> ProfilePasswordChangeCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreChangePasswordArgs
    {
    }

    /// <summary>
    /// 내 Application 삭제 명령 수행(AStoreCommandFactory -> ProfileMyAppDeleteCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreMyDownDeleteArgs
    {
    }

    /// <summary>
    /// 내 Application (목록의 하단 인라인 상세보기) 의 상세보기 명령 수행을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreMyDownPropArgs
    {
    }

    /// <summary>
    /// 전달하기 명령 수행(AStoreCommandFactory -> EmailRecommendCommand)을 위한 데이터 Argument
    /// </summary>
    public sealed partial class AStoreEmailRecommendArgs
    {
    }


    /// <summary>
    /// GALSAREN-Country Information를 가져오기 위해 요청하는 명령(AStoreCommandFactory -> GetGalsarenInfoCommand)을 위한 데이터 Argument
    /// </summary>
    public partial class AStoreGalsarenInfoRequestArgs
    {
    }

    /// <summary>
    /// Start-up Initialization 을 위해 요청하는 명령(AStoreCommandFactory -> GetStoreIntializeCommand)을 위한 데이터 Argument
    /// </summary>
    public class AStoreStoreInitRequestArgs : AStoreGalsarenInfoRequestArgs
    {
        /// <summary>
        /// Both default to empty and the setters accept any value, including null.
        /// </summary>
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

        /// <summary>
        /// Appends this class's pairs before delegating to the base. For example, args "a=1",
        /// pluginVer "3" and randKey "k" give "a=1&amp;pluginVer=3&amp;randKey=k". Values are
        /// inserted as given.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            string _argumentStrings = string.Format("{0}&{1}={2}&{3}={4}", args,
                                                    "pluginVer", PluginVer,
                                                    "randKey", RandKey);

            return base.GenerateArgumentStrings(_argumentStrings);
        }
    }
}
