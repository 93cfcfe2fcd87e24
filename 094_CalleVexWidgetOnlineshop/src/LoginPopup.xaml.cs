/*
 * Login popup hosted by the main shop window. It clears its own credential fields together with
 * the window's confirmed ID and password. It also opens the join agreement or the password finder
 * as small sub frames. Each opener first disables the main frame, then builds the panel with this
 * popup as its owner, and finally hands the panel its sub frame so the panel can close it. The
 * agreement panel reports its result back through IsAgreement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Web;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;

namespace CalleVex.Widget.Onlineshop
{
    public partial class LoginPopup : UserControl
    {
        OnlineshopMainWindow _mainFrame;

        //생성자
        public LoginPopup(OnlineshopMainWindow mainFrame)
        {
            InitializeComponent();
            _mainFrame = mainFrame;
            ui_txtId.Focus();
        }

        /// <summary>
        /// Set by the agreement panel when its confirm button is pressed; it stays false until
        /// then.
        /// </summary>
        public bool IsAgreement
        {
            get;
            set;
        }

        #region 로그인 페이지 이벤트들

        //로긴창 처음 떴을때 아이디와 비밀번호를 null 리셋을 시키는 함수입니다.
        public void TextBoxClear()
        {
            ui_txtId.Text = "";
            ui_txtPW.Password = "";
            _mainFrame._confirmPW = "";
            _mainFrame._confirmID = "";
        }

        //회원가입 버튼을 누르면 동의서 페이지로 넘어가는 이벤트 핸들러입니다.
        private void RefreshID_Mouse(object sender, RoutedEventArgs e)
        {
            // The main frame stays disabled while the agreement sub frame is open.
            _mainFrame.OnlineshopMainFrame.IsEnabled = false;

            //동의서 팝업을 새로 띄웁니다 
            Agreement uiAgreementPannel = new Agreement(this);
            SubFrame uiAgreementSubFrame = UIManager.CreateSmallSubFrame(uiAgreementPannel, Common.Resources.Res.GARTENIX_Join_Title, null);
            uiAgreementSubFrame.MinHeight = 485;
            uiAgreementSubFrame.MinWidth = 324;
            uiAgreementSubFrame.EllipseRollState = true;
            uiAgreementSubFrame.SubFrameActivity = new SubFrameActivity();
            uiAgreementSubFrame.SubFrameActivity.Destination = WidgetEventDestination.LoginPopup;
            uiAgreementSubFrame.SubFrameActivity.EventName = WidgetEventName.Agreement;
            // Closed is routed to the panel's OnClosed, and the next line gives the panel its
            // frame so its buttons can call Close.
            uiAgreementSubFrame.Closed += new SubFrameCloseEventHandler(uiAgreementPannel.OnClosed);
            uiAgreementPannel.AgreementSubFrame = uiAgreementSubFrame;
        }

        //비밀번호 찾기 팝업을 띄우는 이벤트 핸들러입니다.
        private void DataRefresh_Mouse(object sender, RoutedEventArgs e)
        {
            _mainFrame.OnlineshopMainFrame.IsEnabled = false;

            //비밀번호 찾기 팝업을 새로 띄웁니다 
            FindingPW uiFindingPWPannel = new FindingPW(this);
            SubFrame uiPopupSubFrame = UIManager.CreateSmallSubFrame(uiFindingPWPannel, Common.Resources.Res.GARTENIX_FindPwd_Title, null);
            uiPopupSubFrame.MinHeight = 470;
            uiPopupSubFrame.MinWidth = 330;
            uiPopupSubFrame.EllipseRollState = true;
            // The activity tags this frame with the login popup as destination and FindingPW as
            // event name, mirroring the agreement frame.
            uiPopupSubFrame.SubFrameActivity = new SubFrameActivity();
            uiPopupSubFrame.SubFrameActivity.Destination = WidgetEventDestination.LoginPopup;
            uiPopupSubFrame.SubFrameActivity.EventName = WidgetEventName.FindingPW;
            uiPopupSubFrame.Closed += new SubFrameCloseEventHandler(uiFindingPWPannel.OnClosed);
            uiFindingPWPannel.PopupSubFrame = uiPopupSubFrame;

        }
        #endregion

    }
}
