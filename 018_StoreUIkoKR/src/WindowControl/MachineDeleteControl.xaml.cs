using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using StoreUI_ko_KR.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// MachineDeleteControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MachineDeleteControl : UserControl
    {

        #region [ private 멤버 변수 ]
        private Object _Owner = null;
        private SubFrame _Frame = null;
        #endregion

        #region [ 생성자 ]
        public MachineDeleteControl(object owner, object dataContext)
        {
            InitializeComponent();

            _Owner = owner;

            this.DataContext = dataContext;

            //확인/취소 버튼에 대한 이벤트 연결
            this.BtnConfirm.Click += new RoutedEventHandler(this.BtnConfirm_Click);
            this.BtnCancel.Click += new RoutedEventHandler(this.BtnCancel_Click);
            this.BtnFinish.Click += new RoutedEventHandler(this.BtnFinish_Click);

            // The control places itself in a modal frame, so constructing it is enough to show the
            // popup.
            _Frame = new MessageBoxFrame(this, "기기 완전 삭제");
            WidgetEventAgent.PopupSubFrame(owner, _Frame, true);


        }
        #endregion

        #region [ 콘트롤 이벤트 ]        
        /// <summary>
        /// 완전삭제 버튼의 Click 이벤트 핸들러
        /// 기기 등록 해제 API 호출
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            String deviceSeq = TxtDeviceSeq.Text;
            String serialNo = TxtSerialNo.Text;
            // Nothing is called unless the serial is non-empty after trimming. The trimmed serial
            // is what goes to the host, while deviceSeq is used as shown.
            if (serialNo != null && (serialNo = serialNo.Trim()).Length > 0)
            {
                //기기 등록 해제 API 호출
                IntPtr buff = IntPtr.Zero;
                // The server unregistration is requested first and its reply in buff is not read,
                // so the host-side removal below runs whatever the server answered.
                Utils.GetPage(String.Format("{0}/xml/machine/machineUnregister.xml?applyServiceType=S&udiSeq={1}&mode=D", StoreUITemplate.XAML_DOMAIN, deviceSeq), out buff);

                //특정기기 등록해제 api 호출
                Utils.DeviceUnRegistry(sender, serialNo);

                // The confirm and cancel buttons are swapped for the close button, which is the
                // only way onward to the device management page.
                PnlConfirm.Visibility = Visibility.Collapsed;
                PnlClose.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 취소 버튼의 Click 이벤트 핸들러
        /// 팝업 창 닫기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            _Frame.Close();
        }
        /// <summary>
        /// 닫기 버튼의 Click 이벤트 핸들러
        /// 팝업창 닫고 기기관리 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Uses the owner rather than the clicked button as sender, and "Y" makes the device
            // list reload past the cache so the removed device disappears.
            Utils.GoToPageItem(_Owner, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MACHINE_MACHINE, GoPageType.SecurePage, "Y");

            _Frame.Close();
        }

        /// <summary>
        /// The handlers were attached in code in the constructor, so they are detached here when
        /// the popup unloads.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //확인/취소 버튼에 대한 이벤트 연결 해제
            this.BtnConfirm.Click -= new RoutedEventHandler(this.BtnConfirm_Click);
            this.BtnCancel.Click -= new RoutedEventHandler(this.BtnCancel_Click);
            this.BtnFinish.Click -= new RoutedEventHandler(this.BtnFinish_Click);
        }
        #endregion
    }
}
