using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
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
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// SignIn.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignIn
    {

#region Event Handler
#endregion
#region Timer Control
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
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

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

#region 체크박스 처리 - 로그인 단계에 따른 체크박스 연쇄 체킹

        // 자동로그인 체크시에는 정보 기억 체크
        private void ChbAutoLogin_Checked(object sender, RoutedEventArgs e)
        {
            this.ui_chbRememberEmail.IsChecked = true;
        }

#endregion
    }

}
