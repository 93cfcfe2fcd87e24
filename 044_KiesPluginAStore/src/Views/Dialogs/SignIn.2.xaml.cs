using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Views.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// SignIn.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignIn : UserControl
    {
        private AStoreManager _manager;
        private System.Windows.Threading.DispatcherTimer _timer;

        // 로그인 성공 다음에 할일
        private AStoreSignInNextJobArgs _nextJobArgs;

        private enum LoginStateOf
        {
            // 사용자 체크 의사 확인
            UserChecked,

            // 레지스트리 원형 확인
            Registry
        }

        private enum LoginState
        {
            //자동로그인이란 로그인 인증관련 데이터를 메모리에 체크해 둔 것과 같다.
            AutoLogin,

            //이메일을 기억해 놓고 패스워드는 확인할 필요가 없다.
            RememberEmail,

            //팝업 실행 할 때마다 입력해야 한다(False)
            None
        }

        /// <summary>
        /// 대부분의 경우는 먼저 로그인 / 혹은 로그인 수행후 다른 작업을 하기 원하는 경우 ( 구매, 업데이트 등등 다운로드 )
        /// </summary>
        /// <param name="manager"></param>
        public SignIn(AStoreManager manager)
        {
            InitializeComponent();
            this._manager = manager;
            this._timer = new System.Windows.Threading.DispatcherTimer();
            InitTimer();
        }

        public SignIn(AStoreManager manager, AStoreManagedArgs nextJobArgs)
        {
            InitializeComponent();

            if (nextJobArgs is AStoreSignInNextJobArgs) this._nextJobArgs = (AStoreSignInNextJobArgs)nextJobArgs;
            else
            {
                Close();
            }

            this._manager = manager;
            this._timer = new System.Windows.Threading.DispatcherTimer();
            InitTimer();
        }

        #region Event Handler
        private void SignIn_Loaded(object sender, RoutedEventArgs e)
        {
            if (GetLoginState(LoginStateOf.Registry) == LoginState.AutoLogin)
            {
                this.SignInDo();
            }
        }

        private void DisableAllFields()
        {
            this.IsEnabled = false;
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            this.ui_btnEmailValidation.Visibility = Visibility.Collapsed;
        }

        private void EnableAllFields()
        {
            this.IsEnabled = true;
        }

        private void SignInDo()
        {
            this.DisableAllFields();

            this.ui_tbxID.Text = this.ui_tbxID.Text.ToLower();

            string userID = this.ui_tbxID.Text;
            string userPW = this.ui_pwbPassword.Password;

            bool checkEmail = AStoreFieldValidUtil.CheckEmailValidation(userID);
            bool checkPw = AStoreFieldValidUtil.CheckPasswordValidation(userPW);

            if (!(checkEmail && checkPw))
            {
                SignInFail();
                return;
            }

            this._manager.WebDataEngine.Request(AStoreServiceRequest.login, LogInCallback, string.Format("?{0}={1}&{2}={3}&{4}={5}", "Id", Uri.EscapeDataString(userID), "password", Uri.EscapeDataString(userPW), "galsaren", this._manager.CurrentGALSAREN));

            this.ui_LoadingAni.Visibility = System.Windows.Visibility.Visible;
        }

        private void Close()
        {
            DeinitTimer();

            if (this._manager != null)
                this._manager.CloseLayerPopup(LayerPopupType.Normal);

            this._manager = null;
            this._nextJobArgs = null;
        }
        #endregion

        #region Timer Control
        private void InitTimer()
        {
            this._timer.Tick += new EventHandler(_timer_Tick);
            this._timer.Interval = new TimeSpan(0, 0, 3);      // 3초       
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        private void DeinitTimer()
        {
            if (this._timer != null)
            {
                this._timer.Stop();
                this._timer.IsEnabled = false;
                this._timer.Tick -= new EventHandler(_timer_Tick);
            }
        }
        #endregion

        private void LogInCallback(int requestID, XDocument xDoc)
        {
            SignInIndicator(xDoc);
        }

        // Login한 결과를 Indicate한다.
        private void SignInIndicator(XDocument xDoc)
        {
            string resultCode = String.Empty;

            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                if (resultCode != "0" && resultCode != "1")
                {
                    RemovePreviousProcess();
                }

                switch (resultCode)
                {
                    case "0":  // -> "로그인 성공. 로그인 창을 닫는다."
                        SignInSuccess(xDoc);
                        break;
                    case "1":  // -> "이메일 또는 비밀번호 오류" + 경고 메시지를 노출한다.
                        SignInFail();
                        break;
                    case "17":
                    case "18": // -> "다른 채널에 같은 계정이 존재할 경우 -> " OSP 최초가입페이지(SignUp2.xaml) 이동. + 계정 정보 넘기기"
                    case "22":
                        SignInOtherChannel(xDoc);
                        break;
                    case "19": // -> "비밀번호 변경 페이지 노출"
                        SignInTempPassword(xDoc);
                        break;
                    case "20": // -> "당신은 여기 유저가 아니예요" + "유저님이 저기로 갔어요" + 소속 국가 변경
                        SignInOtherStoreID(xDoc);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SignIn] An unhandled resultCode for logIn.as - resultCode : {0}", resultCode));
                        this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of logIn.as!", e);

                if (this._manager != null)
                    this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            this.ui_LoadingAni.Visibility = System.Windows.Visibility.Collapsed;
            EnableAllFields();
        }

        private void SignInSuccess(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);

            // 성공 확률이 높으므로 경고메시지부터 숨김
            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            this.ui_btnEmailValidation.Visibility = Visibility.Collapsed;           

            bool nameAuthYn = false;
            int realAge = 0;

            try
            {
                nameAuthYn = bool.Parse(AStoreUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
                realAge = int.Parse(AStoreUtil.GetElementValue(xDoc.Root, "realAge", "0"));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignIn]Parsing Error", e);
                nameAuthYn = false;
                realAge = 0;
            }

            string memberNo = AStoreUtil.GetElementValue(xDoc.Root, "userId");
            UserLoginRequestArgs args = new UserLoginRequestArgs(this.ui_tbxID.Text, memberNo, this.ui_pwbPassword.Password, nameAuthYn, realAge);

            if (this._nextJobArgs != null)
            {
                args.NextJobArgs = this._nextJobArgs;
            }

            this._manager.DoManagerJob(AStoreManagerJob.SignIn, null, args);
                
            bool needRecommendEmail = 
                args.NextJobArgs != null
                && args.NextJobArgs.NextJobType == AStoreSignInNextJobType.RecommendEmail;

            if (needRecommendEmail)
            {
                //신규가입일경우 이메일 신청페이지 이동 - 이러한 처리가 현재 구조에서 this.DoManagerJob 안에서 처리되고 있음
                return;
            }
            else
            {
                this.Close();
            }
        }

        private void SignInFail()
        {
            // 팝업 하면서 계속 보고 있어야 할 필요는 없도록 한다.
            this._timer.Stop();

            EnableAllFields();

            this.ui_spnErrorMesssage.Message = StringResource.CEmailPWInvalid;
            this.ui_spnErrorMesssage.Visibility = Visibility.Visible;
            this.ui_pwbPassword.Password = string.Empty;
            this.ui_tbxID.Focus();

            this._timer.Start();
        }

        private void SignInFailByValidation()
        {
            // 팝업 하면서 계속 보고 있어야 할 필요는 없도록 한다.
            this._timer.Stop();

            EnableAllFields();

            this.ui_spnErrorMesssage.Message = StringResource.AQuavilorApps343;
            this.ui_spnErrorMesssage.Visibility = Visibility.Visible;

            // 유저검증이 활성화 되어 있을 때 - 패스워드 체크 타이밍 - 이메일 검증을 할 수 있다.
            this.ui_btnEmailValidation.Visibility = Visibility.Visible;

            this.ui_pwbPassword.Password = string.Empty;
            this.ui_tbxID.Focus();
        }
        
        private void SignInOtherChannel(XDocument xDoc)
        {
            string statusCode = String.Empty;
            string memberProfileUrl = String.Empty;

            string emailId = String.Empty;
            string firstName = String.Empty;
            string lastName = String.Empty;
            string birthday = String.Empty;
            string userId = String.Empty;

            AStoreOtherChannelArgs args = null;

            try
            {
                memberProfileUrl = AStoreUtil.GetElementValue(xDoc.Root, "returnUri");

                if (!String.IsNullOrEmpty(memberProfileUrl))
                {
                    statusCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                    emailId = AStoreUtil.GetElementValue(xDoc.Root, "emailId");
                    firstName = AStoreUtil.GetElementValue(xDoc.Root, "firstName");
                    lastName = AStoreUtil.GetElementValue(xDoc.Root, "lastName");
                    birthday = AStoreUtil.GetElementValue(xDoc.Root, "birthDate");
                    userId = AStoreUtil.GetElementValue(xDoc.Root, "userId");

                    bool nameAuthYn = false;
                    int realAge = 0;

                    try
                    {
                        nameAuthYn = bool.Parse(AStoreUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
                        realAge = int.Parse(AStoreUtil.GetElementValue(xDoc.Root, "realAge", "0"));
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error("[SignIn]Parsing Error", e);
                        nameAuthYn = false;
                        realAge = 0;
                    }

                    if (this.ui_chbRememberEmail.IsChecked == true)
                        this._manager.UserEmail = emailId;
                    else
                        this._manager.UserEmail = string.Empty;

                    switch (statusCode)
                    {
                        case "17":
                            args = new AStoreOtherChannelArgs(memberProfileUrl, AStoreOtherChannel.OSP, emailId, userId, this.ui_pwbPassword.Password, firstName, lastName, birthday, nameAuthYn, realAge);
                            break;

                        case "18":
                            args = new AStoreOtherChannelArgs(memberProfileUrl, AStoreOtherChannel.ODC, emailId, userId, this.ui_pwbPassword.Password, firstName, lastName, birthday, nameAuthYn, realAge);
                            break;

                        case "22":
                            args = new AStoreOtherChannelArgs(memberProfileUrl, AStoreOtherChannel.Seller, emailId, userId, this.ui_pwbPassword.Password, firstName, lastName, birthday, nameAuthYn, realAge);
                            break;
                    }

                    this._manager.Navigate(PageName.SignUpAdditional, args);

                    this.Close();
                }
                else
                {
                    AStoreLogger.Error(string.Format("[SignIn] memberProfileUrl of response of logIn.as is empty!"));

                    this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                }
            }
            catch(Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while sign in other channel!", e);

                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            EnableAllFields();
        }

        private void SignInTempPassword(XDocument xDoc)
        {
            SaveLoginStage(LoginStateOf.UserChecked);

            this.ui_spnErrorMesssage.Visibility = Visibility.Collapsed;
            this.ui_btnEmailValidation.Visibility = Visibility.Collapsed;

            string memberNo = AStoreUtil.GetElementValue(xDoc.Root, "userId");
            bool nameAuthYn = false;
            int realAge = 0;

            try
            {
                nameAuthYn = bool.Parse(AStoreUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
                realAge = int.Parse(AStoreUtil.GetElementValue(xDoc.Root, "realAge", "0"));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignIn]Parsing Error", e);
                nameAuthYn = false;
                realAge = 0;
            }

            this._manager.Navigate(PageName.ChangeTemporaryPassword, new AStoreChangePasswordArgs(this.ui_tbxID.Text.Trim(), memberNo, this.ui_pwbPassword.Password.Trim(), nameAuthYn, realAge));

            this.Close();
        }

        private void SignInOtherStoreID(XDocument xDoc)
        {
            var memberProfileUrl = string.Empty;
            var previousGALSAREN = string.Empty;
            string nextGALSAREN;
            string[] memberProfileUrlSplit;
            var originalStoreCode = string.Empty;

            try
            {
                memberProfileUrl = AStoreUtil.GetElementValue(xDoc.Root, "returnUri");
                nextGALSAREN = AStoreUtil.GetElementValue(xDoc.Root, "countryId");


              if (nextGALSAREN.ToLower().Contains("glb"))
              {
                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps393));
                this.Close();
                return;
              }
              else
              {
                memberProfileUrlSplit = memberProfileUrl.Split('-');
                if (memberProfileUrlSplit.Length > 0)
                {
                  originalStoreCode = memberProfileUrlSplit[0];
                }
                else
                {
                  originalStoreCode = memberProfileUrl.Substring(0, 2);
                }


                previousGALSAREN = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreCode));

                if (this.ui_chbRememberEmail.IsChecked == true)
                  this._manager.UserEmail = AStoreUtil.GetElementValue(xDoc.Root, "emailId");
                else
                  this._manager.UserEmail = string.Empty;
              }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while sign in with other store ID!", e);

                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                this.Close();
                return;
            }

            if (!String.IsNullOrEmpty(memberProfileUrl))
            {
                AStoreCurrentAndNextNationArgs args = new AStoreCurrentAndNextNationArgs(previousGALSAREN, previousGALSAREN);

                this._manager.OpenMessageLayerPopup(AStoreMessageBoxEx.CouldNotSignInChangeCountry, args, (result) =>
                {
                    if (result == MessageBoxResult.OK)
                    {
                        Kies.Plugin.AStore.Controllers.AStoreStoreNationInfoArgs storeNataionInfoArgs = new AStoreStoreNationInfoArgs(GalsarenConverter.AStoreNationCodeToGALSAREN(originalStoreCode));
                        this._manager.DoManagerJob(AStoreManagerJob.StoreChange, null, storeNataionInfoArgs);
                        this.Close();
                    }
                });
            }
            else
            {
                AStoreLogger.Error("[AStoreDeviceEngine] returnUri is empty string!");

                this._manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                this.Close();
                return;
            }

            EnableAllFields();
        }

        private LoginState GetLoginState(LoginStateOf loginStateOf)
        {
            LoginState loginState = LoginState.None;
            string encPW = String.Empty;
            string email = String.Empty;

            if (this._manager == null)
            {
                return LoginState.None;
            }

            switch (loginStateOf)
            {
                case LoginStateOf.Registry:
                    email = this._manager.UserEmail;

                    if (!String.IsNullOrEmpty(email))
                    {
                        this.ui_tbxID.Text = email;
                        this.ui_pwbPassword.Focus();

                        this.ui_chbRememberEmail.IsChecked = true;
                        loginState = LoginState.RememberEmail;
                    }
                    else
                    {
                        this.ui_tbxID.Focus();

                        this.ui_chbRememberEmail.IsChecked = false;
                        loginState = LoginState.None;
                        break;
                    }

                    this.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        encPW = this._manager.UserPassword;

                        if (!String.IsNullOrEmpty(encPW) && loginState == LoginState.RememberEmail)
                        {
                            this.ui_pwbPassword.Password = encPW;

                            this.ui_chbAutoLogin.IsChecked = true;
                            loginState = LoginState.AutoLogin;
                        }
                    });

                    break;
                case LoginStateOf.UserChecked:
                    if (this.ui_chbAutoLogin.IsChecked == true)
                    {
                        loginState = LoginState.AutoLogin;
                    }
                    else if (this.ui_chbRememberEmail.IsChecked == true)
                    {
                        loginState = LoginState.RememberEmail;
                    }
                    break;
                default:
                    loginState = LoginState.None;
                    break;
            }
            
            return loginState;
        }

        private void SaveLoginStage(LoginStateOf loginStateOf)
        {
            switch (GetLoginState(loginStateOf))
            {
                case LoginState.AutoLogin:
                    this._manager.UserEmail = this.ui_tbxID.Text;
                    this._manager.UserPassword = this.ui_pwbPassword.Password;
                    break;
                case LoginState.RememberEmail:
                    this._manager.UserEmail = this.ui_tbxID.Text;
                    this._manager.UserPassword = string.Empty;
                    break;
                default:
                    this._manager.UserEmail = string.Empty;
                    this._manager.UserPassword = string.Empty;
                    break;
            }
        }
        
        /// <summary>
        /// 일정 시간이 지나면 오류 메시지를 숨긴다.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            this.ui_spnErrorMesssage.Visibility = System.Windows.Visibility.Collapsed;
            this._timer.Stop();
        }
        
        private void SignUpClick(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();

            if (this._manager != null)
                if (this._manager.CurrentPageName != AStore.Controllers.PageName.SignUp)
                    this._manager.Navigate(AStore.Controllers.PageName.SignUp);

            this.Close();
        }

        private void BtnFindAccount_Click(object sender, RoutedEventArgs e)
        {
            RemovePreviousProcess();

            if (this._manager != null)
            {
                if (this._manager.CurrentPageName != AStore.Controllers.PageName.FindAccount)
                    this._manager.Navigate(AStore.Controllers.PageName.FindAccount);
            }

            this.Close();
        }

        /// <summary>
        /// 로그인 이후 예약되어 있던 작업을 취소한다.
        /// </summary>
        private void RemovePreviousProcess()
        {
            if (this._nextJobArgs == null)
                return;

            switch (GetNextJobType())
            {
                case AStoreSignInNextJobType.Purchase:
                    if (this._manager != null)
                        this._manager.RemoveDownloadStatusItemFromSignIn(this._nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID);
                    break;

                case AStoreSignInNextJobType.AddWishList:
                    XDocument response = AStoreUtil.CreateDefaultResponse("2A", string.Empty);
                    GetAddWishListCallback()(0, response);
                    break;
            }

            this._nextJobArgs = null;
        }

        /// <summary>
        /// SignIn 다음에 할 일을 알려준다.
        /// </summary>
        /// <returns></returns>
        public AStoreSignInNextJobType GetNextJobType()
        {
            try
            {
                return _nextJobArgs.NextJobType;
            }
            catch
            {
                return AStoreSignInNextJobType.None;
            }
        }

        public string GetPurchaseItemProductId()
        {
            try
            {
                return _nextJobArgs.PurchaseArgs.PurchaseProduct.ProductID;
            }
            catch
            {
                return string.Empty;
            }
        }

        public Action<int, XDocument> GetAddWishListCallback()
        {
            try
            {
                return _nextJobArgs.AddWishListArgs.Callback;
            }
            catch
            {
                return null;
            }
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            this.SignInDo();
        }

        /*
            퍼블리셔님의 요구사항
            자동 로그인 - 보안이 아주 낮게 유지된다. - 별도 체크할 필요가 없다.
            이메일정보 기억하기 - 보안이 조금 유지되는 편이다. - 별도 체크할 필요가 없다.
        */

        #region 체크박스 처리 - 로그인 단계에 따른 체크박스 연쇄 체킹

        // 정보 기억 해제시 자동로그인 체크 해제
        private void ChbRememberEmail_Unchecked(object sender, RoutedEventArgs e)
        {
            this.ui_chbAutoLogin.IsChecked = false;
        }

        // 자동로그인 체크시에는 정보 기억 체크
        private void ChbAutoLogin_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_chbRememberEmail.IsChecked = true;
        }

        #endregion

        private void PwbPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.SignInDo();
            }
        }

        /// <summary>
        /// AQuavilorApps-829
        /// 이메일 앞뒤에 공백 및 대문자가 입력된 상태로 로그인 입력 필드에서 포커스가 떠나면 자동으로 앞뒤 공백을 제거하고, 대문자는 소문자로 변경 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnID_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ui_tbxID.Text = this.ui_tbxID.Text.ToLower().Trim();     
        }
    }

}
