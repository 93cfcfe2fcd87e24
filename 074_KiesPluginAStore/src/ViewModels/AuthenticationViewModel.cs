/*
 * Runs a popup that checks a person's real name: it collects a first and last name and an ID
 * number split into two parts, then sends them to the nameAuthSetting service. Each constructor
 * except the parameterless one stores one continuation (login, purchase, or a wrapped wish-list,
 * product-detail or bulk-download callback) and a product whose AgeLimit text applies to that
 * path. On result code "0" with an age at or above StoreCommon.AgeLimit, the verified age is
 * recorded and the stored continuation runs before the popup closes. Any other outcome shows an
 * error message and clears the inputs. A three-second DispatcherTimer hides whichever message is
 * showing.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.MVVM;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using System.Windows.Threading;
using Kies.Plugin.AStore.Models;
using Kies.UI;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class AuthenticationViewModel : LayerPopupViewModelBase
    {
        #region Command Propertis
        /// <summary>
        /// Created lazily by ConfirmCommand; it runs OnConfirmProcess, which starts the
        /// verification request.
        /// </summary>
        private RelayCommand _confirmCommand;
        #endregion

        #region etc
        /// <summary>
        /// Used only on the login path: these args receive NameAuthYn and RealAge on success and
        /// are passed back to _callbackLogin.
        /// </summary>
        private UserLoginRequestArgs _arg = null;
        private Action<UserLoginRequestArgs> _callbackLogin = null;
        /// <summary>
        /// Its AgeLimit text is parsed on a successful check. The login path takes it from the
        /// nested purchase args, so it may be null there; the other paths always set it.
        /// </summary>
        private Product _product = null;
        private Action<Product> _callbackPurchase = null;
        // The wish list, product detail and bulk download paths: their callback with its args.
        private Action _callbackNext = null;
        #endregion

        #region Properties
        public ICommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                {
                    _confirmCommand = new RelayCommand((param) => OnConfirmProcess(param));

                }
                return _confirmCommand;
            }
        }

        private string _firstName = string.Empty;
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; OnPropertyChanged("FirstName"); }
        }

        private string _lastName = string.Empty;
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; OnPropertyChanged("LastName"); }
        }

        private string _firstSSN = string.Empty;
        public string FirstSSN
        {
            get { return _firstSSN; }
            set { _firstSSN = value; OnPropertyChanged("FirstSSN"); }
        }

        private string _secondSSN = string.Empty;
        public string SecondSSN
        {
            get { return _secondSSN; }
            set { _secondSSN = value; OnPropertyChanged("SecondSSN"); }
        }

        /// <summary>
        /// Cleared while a request is in flight and set back to true in the finally block of
        /// NameVerificationCallback.
        /// </summary>
        private bool _verificationEnable;
        public bool VerificationEnable
        {
            get { return _verificationEnable; }
            set { _verificationEnable = value; OnPropertyChanged("VerificationEnable"); }
        }

        private string _validSSNMessage = string.Empty;
        public string ValidSSNMessage
        {
            get { return _validSSNMessage; }
            set { _validSSNMessage = value; OnPropertyChanged("ValidSSNMessage"); }
        }

        /// <summary>
        /// The error and normal visibilities are set as a mutually exclusive pair by
        /// ShowNameVerificationResultMessage, and both are collapsed again by the timer tick.
        /// </summary>
        private Visibility _errMessageVisible = Visibility.Collapsed;
        private Visibility _messageVisible = Visibility.Collapsed;
        private DispatcherTimer _timer;
        public Visibility MessageVisibility
        {
            get { return _messageVisible; }
            set { _messageVisible = value; OnPropertyChanged("MessageVisibility"); }
        }

        public Visibility ErrorMessageVisibility
        {
            get { return _errMessageVisible; }
            set { _errMessageVisible = value; OnPropertyChanged("ErrorMessageVisibility"); }
        }


        #endregion

        #region Construct/Destruct
        /// <summary>
        /// Every other constructor chains here, so the timer exists before any result message can
        /// start it.
        /// </summary>
        public AuthenticationViewModel()
        {
            _timer = new DispatcherTimer();
            InitTimer();
        }

        /// <summary>
        /// Requires arg, its NextJobArgs and their PurchaseArgs to be non-null, because the product
        /// is read through all three. A null product is only logged.
        /// </summary>
        public AuthenticationViewModel(Action<UserLoginRequestArgs> callback, UserLoginRequestArgs arg)
            : this()
        {
            _callbackLogin = callback;
            _arg = arg;

            _product = _arg.NextJobArgs.PurchaseArgs.PurchaseProduct;

            if (_product == null)
            {
                AStoreLogger.Failure("구매도중 로그인 후 실명인증시 상품정보 없는 케이스 발생!");
            }
        }

        /// <summary>
        /// Purchase path: on success the verified state goes to the shared Manager, and the
        /// callback receives this same product.
        /// </summary>
        public AuthenticationViewModel(Action<Product> callback, Product arg)
            : this()
        {
            _callbackPurchase = callback;
            _product = arg;
        }

        /// <summary>
        /// Wish list path: the product's restricted age is its age limit.
        /// </summary>
        public AuthenticationViewModel(Action<AStoreAddWishListRequestArgs> callback, AStoreAddWishListRequestArgs arg)
            : this()
        {
            _product = new Product { AgeLimit = AStoreUtil.ParseAgeLimit(arg.RestrictedAge).ToString() };
            _callbackNext = () => callback(arg);
        }

        /// <summary>
        /// Product detail path: the product's restricted age is its age limit.
        /// </summary>
        public AuthenticationViewModel(Action<AStoreProductDetailRequestArgs> callback, AStoreProductDetailRequestArgs arg)
            : this()
        {
            _product = new Product { AgeLimit = AStoreUtil.ParseAgeLimit(arg.RestrictedAge).ToString() };
            _callbackNext = () => callback(arg);
        }

        /// <summary>
        /// Bulk download path: the store's own age limit applies.
        /// </summary>
        public AuthenticationViewModel(Action<object> callback, object productList)
            : this()
        {
            // Product age "0" leaves only the store-wide StoreCommon.AgeLimit check in the
            // callback; the captured list is passed through unchanged.
            _product = new Product { AgeLimit = "0" };
            _callbackNext = () => callback(productList);
        }
        
		~AuthenticationViewModel()
		{
		}
		#endregion

        #region other methods
        private void InitTimer()
        {
            // The interval is 3 seconds. Setting IsEnabled and then calling Stop leaves the timer
            // stopped, so it runs only after ShowNameVerificationResultMessage starts it.
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Both messages are hidden and the timer stops itself, so a message shows for one
            // interval.
            ErrorMessageVisibility = Visibility.Collapsed;
            MessageVisibility = Visibility.Collapsed;
            _timer.Stop();
        }

        private bool CheckFieldsValidation()
        {
            return true;
        }

        private void ShowNameVerificationResultMessage(string message, bool isError)
        {
            // An error also wipes all four input fields, so the user must type them again before
            // retrying.
            ValidSSNMessage = message;

            if (isError)
            {
                ErrorMessageVisibility = Visibility.Visible;
                MessageVisibility = Visibility.Collapsed;
                ClearNameVerification();
            }
            else
            {
                ErrorMessageVisibility = Visibility.Collapsed;
                MessageVisibility = Visibility.Visible;
            }
            _timer.Start();
        }

        private void OnConfirmProcess(object param)
        {
            // The control is disabled and loading is shown until the callback's finally block
            // reverses both, which blocks a second request while one is pending.
            VerificationEnable = false;
            IsLoading = true;

            // Builds "?firstName=..&lastName=..&ssn=..". Names are trimmed and escaped; the two ID
            // parts are joined untrimmed, so "123456" and "7654321" become ssn=1234567654321.
            Manager.WebDataEngine.Request(AStoreServiceRequest.nameAuthSetting, NameVerificationCallback
                , string.Format("?{0}={1}&{2}={3}&{4}={5}", "firstName", Uri.EscapeDataString(_firstName.Trim())
                , "lastName", Uri.EscapeDataString(_lastName.Trim())
                , "ssn", Uri.EscapeDataString(string.Format("{0}{1}", _firstSSN, _secondSSN))));
        }

        //response
        //0 : 성공
        //7202 : 서비스 금지대상자
        //7205 : 사업자 미등록자
        //7203 : 법인 사업자 대표자 또는 미등록자
        //7250 : 서비스 6개월 정지대상자
        //7209 : 등록한도 초과자
        //7201 : 계약체결능력자
        //7210 : 명의도용방지차단서비스 가입
        //7212 : 10년만료자
        //7211 : 인터넷미등록자
        //7263 : 동명이인
        //7204 : 한도초과
        //7213 : 기타 에러
        //7224 : 카드정보항목없음
        //7258 : 공인인증서미등록
        //7255 : 청소년부터 19세까지는 로그인 후 이용가능
        //7256 : 아이핀 이용 회원은 로그인 후 이용가능
        //7257 : 해외 아이디 회원은 로그인 후 이용가능
        //7221 : 사업자아님
        //7216 : 사용할수 없는 결과값
        //7215 : 생년월일 불일치
        //7261 : 이름오류

        private void NameVerificationCallback(int requestID, XDocument xDoc)
        {
            // A non-numeric or missing realAge or AgeLimit makes int.Parse throw, and the catch
            // turns that into the generic failure message.
            try
            {
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                string realAge = AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge");

                AStoreLogger.Information(string.Format("[AuthenticationViewModel] resultCode : {0}", resultCode));

                int age;

                switch (resultCode)
                {
                    // These six codes share one refusal message. Every other non-zero code, listed
                    // above or not, falls to the default branch.
                    case "7202":
                    case "7205":
                    case "7203":
                    case "7250":
                    case "7209":
                    case "7201":
                        ShowNameVerificationResultMessage(StringResource.AQuavilorApps328, true);
                        break;

                    case "0": // 정상적으로 처리되었을 경우!!
                        #region 19세 가능 체크
                        #region 실명인증 실패
                        // With a limit of 19, realAge 18 fails and 19 passes. The break leaves the
                        // switch, so no callback runs and the popup stays open with cleared
                        // fields.
                        age = int.Parse(realAge);
                        if (age < StoreCommon.AgeLimit)
                        {
                            ShowNameVerificationResultMessage(string.Format(StringResource.AQuavilorApps166, StoreCommon.AgeLimit), true);
                            break;
                        }

                        int productAge = int.Parse(_product.AgeLimit);
                        #endregion 실명인증 실패
                        #endregion 19세 가능 체크

                        #region 실명인증 성공
                        // Purchase and continuation paths store the verified flag and age on the
                        // shared Manager. The login path writes them into its own args, which the
                        // login callback then receives.
                        if (_callbackPurchase != null || _callbackNext != null)
                        {
                            // ProductDetail에서 넘어온 경우
                            Manager.UserNameAuthYn = true;
                            Manager.UserRealAge = age;
                        }
                        else if (_callbackLogin != null)
                        {
                            // AStoreLogin에서 넘어온 경우
                            _arg.NameAuthYn = true;
                            _arg.RealAge = age;
                        }

                        // The callback must run before Close, because Close nulls every callback
                        // and arg field.
                        OnCallbackArgs();
                        Close(null);
                        #endregion 실명인증 성공
                        break;

                    default:
                        ShowNameVerificationResultMessage(StringResource.AQuavilorApps337, true);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AuthenticationViewModel] Exception 발생!", e);
                ShowNameVerificationResultMessage(StringResource.AQuavilorApps337, true);
            }
            finally
            {
                // Runs on every outcome, including after Close on success, so the confirm control
                // always comes back enabled and loading ends.
                this.IsLoading = false;
                this.VerificationEnable = true;
            }
        }

        private void ClearNameVerification()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            FirstSSN = string.Empty;
            SecondSSN = string.Empty;
        }

        private void OnCallbackArgs()
        {
            // At most one callback runs, checked in the order login, purchase, continuation; each
            // constructor sets only one of them.
            if (_callbackLogin != null)
            {
                _callbackLogin(_arg);
            }
            else if (_callbackPurchase != null)
            {
                _callbackPurchase(_product);
            }
            else if (_callbackNext != null)
            {
                _callbackNext();
            }
        }
        #endregion

        protected override void Close(object param)
        {
            // The timer is stopped and its Tick handler removed so a pending tick cannot reach
            // this instance. The callbacks and args are then released, and the base closes the
            // popup by its type.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= new EventHandler(_timer_Tick);
                _timer = null;
            }

            _arg = null;
            _callbackLogin = null;

            _product = null;
            _callbackPurchase = null;
            _callbackNext = null;


            base.Close(param);
        }
    }
}
