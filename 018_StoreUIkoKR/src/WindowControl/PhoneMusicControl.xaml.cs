/*
 * Runs a popup dialog that sells one song as a live bell, a ringback tone (Ring) or a bell, either
 * to the user's own phone or as a gift, and lets the user preview it in the embedded bellPlayer. A
 * constructor wraps the control in a MessageBoxFrame, lays out the first page through SetDownMode
 * and pops it up. On load, an XmlDataProvider fetches song data, and the DataContextChanged
 * handlers fill SongInfo, enable carrier and quality choices and start the preview. Each OK click
 * or Enter key goes through btnOk_Click to LiveBellProcess, RingProcess or BellProcess, which move
 * the down_step state machine through settings, phone verification and optional ringback-service
 * join pages. Every server call is a query string built with UrlValue and read by GetHttpPage,
 * which shows errors, writes the result code into errorCode and can switch a self Ring purchase
 * into the join pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using StoreUI_ko_KR.Common;

using CalleVex.UI.Controls;
using StoreUI_ko_KR.Video;
using System.Xml;
using System.Text.RegularExpressions;
using System.Data;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// PhoneMusicControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneMusicControl : System.Windows.Controls.UserControl
    {
        // 가격 정보
        private const int LIVEBELL_PRICE = 880;
        /// <summary>
        /// Prices in won, shared by CheckCash, the price labels and the price query parameters;
        /// "#,###" formatting shows 1430 as "1,430" and 880 as "880".
        /// </summary>
        private const int LONGRING_PRICE = 1430;
        private const int SHORTRING_PRICE = 1320;
        private const int BELL_PRICE = 550;

        /// <summary>
        /// Mutable struct held in a field, so statements such as SongInfo.songID = songid write
        /// into this field directly. It is filled by the constructors,
        /// bellPlayer_DataContextChanged, Telecom_DataContextChanged and, for BellDownUrl,
        /// GetHttpPage.
        /// </summary>
        private SONG_INFO SongInfo;
        /// <summary>
        /// True for the gift flow; set by SetDownMode and read by the process methods and by
        /// CertifyStep3, where it selects dtype "2" and the recipient number.
        /// </summary>
        private bool isPresent = false;
        /// <summary>
        /// Set only by the constructor that takes a myboxid; it makes the cable branch call
        /// myboxdown.asp, relabels the charge as "재전송" in SetStep2 and makes
        /// Telecom_SelectionChanged ignore carrier changes.
        /// </summary>
        private bool isReDownload = false;  // 재 전송의 경우 true
        /// <summary>
        /// Set at the end of bellPlayer_DataContextChanged, after the preview URLs are stored;
        /// comboSection and comboPoly selection handlers do nothing until this and isTelecomBinding
        /// are both true.
        /// </summary>
        private bool isPlayerBinding = false;
        /// <summary>
        /// Set in Telecom_DataContextChanged before it selects a carrier item, so the
        /// SelectionChanged raised by that selection is acted on.
        /// </summary>
        private bool isTelecomBinding = false;
        /// <summary>
        /// Chosen through SetDownMode; decides which process method runs, which phone box is read
        /// and which stype code (6, 7 or 8) is sent.
        /// </summary>
        private DownloadType downType;
        /// <summary>
        /// Popup window that hosts this control; each page sets its Height, and Close ends the
        /// whole dialog.
        /// </summary>
        private SubFrame subFrame = null;
        /// <summary>
        /// The sender given to the constructor, used as the navigation source for
        /// Utils.GoToPageItem when the flow leaves for the cart or cash pages.
        /// </summary>
        private object _owner = null;
        /// <summary>
        /// Receives the server Result code through GetHttpPage's ref parameter; CertifyStep3
        /// compares it with 8032 to keep the dialog open for a retyped code.
        /// </summary>
        private int errorCode;

        /// <summary>
        /// Current page of the dialog; every OK click dispatches on it, and it starts at the phone
        /// and payment entry page.
        /// </summary>
        private DOWNLOAD_STEP down_step = DOWNLOAD_STEP.SETTING_STEP1;
        /// <summary>
        /// Fixed from cashRadio by SetStep2 or JoinRingStep1, then sent as ptype "1" for cash or
        /// "2" for points.
        /// </summary>
        private CASH_TYPE cash_type = CASH_TYPE.CASH;
        /// <summary>
        /// Stays TELECOM_TYPE.SHOW until a carrier combo selection or the redownload constructor's
        /// code changes it.
        /// </summary>
        private TELECOM_TYPE telecom_type = TELECOM_TYPE.SHOW;

        /// <summary>
        /// Ticks every iTimerInterval (0.2 s) while the preview plays, moving the slider and the
        /// time label; its Tick handler is attached in the constructors and detached on unload.
        /// </summary>
        DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        double iTimerInterval = 0.2;
        /// <summary>
        /// One animation object reused by BeginTimer, timer_Tick and the forward and back buttons;
        /// each use overwrites its From, To and Duration.
        /// </summary>
        DoubleAnimation sliderAni = new DoubleAnimation();

        public PhoneMusicControl(object sender, bool bPresent, string songid)
        {
            InitializeComponent();
        }
        public PhoneMusicControl(object sender, bool bPresent, string songid, string phonenumber)
        {
            InitializeComponent();
        }
        /// <summary>
        /// subFrame must exist before SetDownMode, which writes subFrame.Height; the 600 set here
        /// is replaced by SetDownMode, for example with 595 for a gifted live bell. The popup is
        /// shown last, once the page is laid out and the timer wired.
        /// </summary>
        public PhoneMusicControl(object sender, bool bPresent, DownloadType type, string songid)
        {
            InitializeComponent();
            this._owner = sender;
            this.SongInfo.songID = songid;
            subFrame = new CalleVex.UI.Controls.MessageBoxFrame(this, "폰뮤직");
            subFrame.Height = 600;
            subFrame.Width = 400;
            SetDownMode(type, bPresent);
            timer.Interval = TimeSpan.FromSeconds(iTimerInterval);
            timer.Tick += new EventHandler(timer_Tick);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(sender, subFrame, true);
        }
        /// <summary>
        /// Same setup as the constructor above, with the caller's phone number placed in the
        /// own-phone box of the chosen type; the 500 height is likewise replaced by SetDownMode.
        /// </summary>
        public PhoneMusicControl(object sender, bool bPresent, DownloadType type, string songid, string phonenumber)
        {
            InitializeComponent();
            this._owner = sender;
            this.SongInfo.songID = songid;
            subFrame = new CalleVex.UI.Controls.MessageBoxFrame(this, "폰뮤직");
            subFrame.Height = 500;
            subFrame.Width = 400;
            SetDownMode(type, bPresent);
            timer.Interval = TimeSpan.FromSeconds(iTimerInterval);
            timer.Tick += new EventHandler(timer_Tick);
            // Each type reads its own box (livebellMyPhoneText, ringMyPhoneText or
            // bellMyPhoneText), so the number goes into the one the matching process method and
            // GetCertifyNumber will use.
            if (type == DownloadType.LiveBell)
                livebellMyPhoneText.Text = phonenumber;
            else if (type == DownloadType.Ring)
                ringMyPhoneText.Text = phonenumber;
            else
                bellMyPhoneText.Text = phonenumber;
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(sender, subFrame, true);
        }
        /// <summary>
        /// Redownload of a purchased bell: isReDownload must be true before SetStep2 so the charge
        /// label reads "재전송", and telecom_type must be decided before the LGT test below.
        /// </summary>
        public PhoneMusicControl(object sender, string myboxid, string songid, string phonenumber, string telecom)
        {
            InitializeComponent();
            this._owner = sender;
            this.SongInfo.songID = songid;
            this.SongInfo.myboxID = myboxid;
            this.isReDownload = true;

            // "S" and "L" match GetTelecomString(false) for SKT and LGT; any other code falls to
            // SHOW.
            if (telecom.Equals("S"))
                telecom_type = TELECOM_TYPE.SKT;
            else if (telecom.Equals("L"))
                telecom_type = TELECOM_TYPE.LGT;
            else
                telecom_type = TELECOM_TYPE.SHOW;

            subFrame = new CalleVex.UI.Controls.MessageBoxFrame(this, "폰뮤직");
            subFrame.Width = 400;
            // The Bell self layout is reused, then step 1 is hidden and SetStep2 skips the phone
            // and payment page entirely.
            SetDownMode(DownloadType.Bell, false);
            SetPhonenumber(phonenumber);

            bellStep1.Visibility = Visibility.Collapsed;

            SetStep2();
            // LG 텔레콤의 경우 폰뮤직 캐시 이용 시 주민등록번호 정보를 요구
            // 전송은 안하지만 UI 상의 요구 사항이라 LG 텔레콤일 경우만 체크함.
            if (telecom_type == TELECOM_TYPE.LGT)
            {
                // CertifyStep1 sets CERTIFY_STEP1, so the next OK runs BellProcess's CERTIFY_STEP1
                // branch, which checks the ID fields before showing the delivery page.
                CertifyStep1(sender);
            }
            else
            {
                // Redownload is offered by cable only: air is disabled and cable checked, so
                // BellProcess's SETTING_STEP2 branch takes the myboxdown.asp path.
                airType.IsEnabled = false;
                cableType.IsChecked = true;
                bellStep2.Visibility = Visibility.Visible;
                down_step = DOWNLOAD_STEP.SETTING_STEP2;
                subFrame.Height = 460;
            }

            timer.Interval = TimeSpan.FromSeconds(iTimerInterval);
            timer.Tick += new EventHandler(timer_Tick);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(sender, subFrame, true);
        }

        #region MediaPlayer

        /// <summary>
        /// Starts the song data request, hooks the slider and key handlers that
        /// UserControl_Unloaded removes, stops other playback through Utils.StopPlayback and
        /// focuses the first field to fill; for a redownload that is the code box cerifyText.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSongInfo();

            sliderPosition.sliderPosition_ValueChanged += new SliderEventHandler(sliderPositionChanged);
            this.KeyDown += new KeyEventHandler(PhoneMusicControl_KeyDown);

            Utils.StopPlayback(sender);

            if (downType == DownloadType.LiveBell)
            {
                livebellMyPhoneText.Focus();
            }
            else if (downType == DownloadType.Ring)
            {
                ringMyPhoneText.Focus();
            }
            else
            {
                if(isReDownload) cerifyText.Focus();
                else bellMyPhoneText.Focus();
            }
        }

        /// <summary>
        /// Reverses the Loaded handler. Removing with a fresh delegate works because delegates to
        /// the same method on the same instance compare equal.
        /// </summary>
        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bellPlayer.Close();
            if (timer.IsEnabled) timer.Stop();
            sliderPosition.sliderPosition_ValueChanged -= new SliderEventHandler(sliderPositionChanged);
            this.KeyDown -= new KeyEventHandler(PhoneMusicControl_KeyDown);
            timer.Tick -= new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Points the DS_BellInfo XmlDataProvider at songinfo.asp with stype 6, 7 or 8 for
        /// LiveBell, Ring or Bell, the same codes CheckMember sends. Does nothing when the resource
        /// is not found.
        /// </summary>
        private void LoadSongInfo()
        {
            XmlDataProvider xdp = TryFindResource("DS_BellInfo") as XmlDataProvider;
            if (xdp != null)
            {
                String stypr;
                if (downType == DownloadType.LiveBell)
                    stypr = "6";
                else if (downType == DownloadType.Ring)
                    stypr = "7";
                else
                    stypr = "8";
                xdp.Source = new Uri(String.Format("{0}/xml/pop/songinfo.asp?stype={1}&idx={2}", StoreUITemplate.DANAL_DAMAIN, stypr, UrlValue(SongInfo.songID)));
            }
        }
        #endregion

        // 선물하기 or 내 전화번호로 받기
        void SetDownMode(bool bPresent)
        {
        }

        // 상태(라이브벨 , 원음벨 , 통화연결음)설정 , 선물하기 or 내 전화번호로 받기
        void SetDownMode(DownloadType type, bool bPresent)
        {
            // Gift mode shows the recipient panel and the own-phone button and hides the gift
            // button; self mode does the reverse. Heights differ to fit the recipient field, for
            // example 595 against 540 for a live bell.
            if (bPresent)
            {
                if (type == DownloadType.LiveBell)
                {
                    this.ui_tbkCurrentStatus.Text = "라이브벨";
                    priceText.Text = string.Format("{0}원 (부가세10% 포함)", LIVEBELL_PRICE.ToString("#,###"));
                    txtMyLiveBell.Visibility = Visibility.Collapsed;
                    txtYourLiveBell.Visibility = Visibility.Visible;
                    panelYourLiveBell.Visibility = Visibility.Visible;
                    liveBellStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 595;
                }
                else if (type == DownloadType.Ring)
                {
                    this.ui_tbkCurrentStatus.Text = "통화연결음";
                    longType.IsEnabled = true;
                    ringtypePanel.Visibility = Visibility.Visible;
                    // The Ring label lists both lengths, "1,430" and "1,320"; after SetStep2
                    // RingProcess replaces it with the single price of the checked length.
                    priceText.Text = string.Format("롱 연결음(60초) : {0}원 (부가세10% 포함)\r\n일반 연결음(40초) : {1}원 (부가세10% 포함)", LONGRING_PRICE.ToString("#,###"), SHORTRING_PRICE.ToString("#,###"));
                    txtMyRing.Visibility = Visibility.Collapsed;
                    txtYourRing.Visibility = Visibility.Visible;
                    panelYourRing.Visibility = Visibility.Visible;
                    ringStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 590;
                }
                else
                {
                    this.ui_tbkCurrentStatus.Text = "원음벨";
                    priceText.Text = string.Format("{0}원 (부가세10% 포함)", BELL_PRICE.ToString("#,###"));
                    txtMyBell.Visibility = Visibility.Collapsed;
                    txtYourBell.Visibility = Visibility.Visible;
                    panelYourBell.Visibility = Visibility.Visible;
                    bellStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 590;
                }
                this.btnMyphone.Visibility = Visibility.Visible;
                this.btnPresent.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (type == DownloadType.LiveBell)
                {
                    this.ui_tbkCurrentStatus.Text = "라이브벨";
                    priceText.Text = string.Format("{0}원 (부가세10% 포함)", LIVEBELL_PRICE.ToString("#,###"));
                    txtMyLiveBell.Visibility = Visibility.Visible;
                    txtYourLiveBell.Visibility = Visibility.Collapsed;
                    panelYourLiveBell.Visibility = Visibility.Collapsed;
                    liveBellStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 540;
                }
                else if (type == DownloadType.Ring)
                {
                    this.ui_tbkCurrentStatus.Text = "통화연결음";
                    priceText.Text = string.Format("롱 연결음(60초) : {0}원 (부가세10% 포함)\r\n일반 연결음(40초) : {1}원 (부가세10% 포함)", LONGRING_PRICE.ToString("#,###"), SHORTRING_PRICE.ToString("#,###"));
                    ringtypePanel.Visibility = Visibility.Visible;
                    txtMyRing.Visibility = Visibility.Visible;
                    txtYourRing.Visibility = Visibility.Collapsed;
                    panelYourRing.Visibility = Visibility.Collapsed;
                    ringStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 535;
                }
                else
                {
                    this.ui_tbkCurrentStatus.Text = "원음벨";
                    priceText.Text = string.Format("{0}원 (부가세10% 포함)", BELL_PRICE.ToString("#,###"));
                    txtMyBell.Visibility = Visibility.Visible;
                    txtYourBell.Visibility = Visibility.Collapsed;
                    panelYourBell.Visibility = Visibility.Collapsed;
                    bellStep1.Visibility = Visibility.Visible;
                    subFrame.Height = 535;
                }
                this.btnMyphone.Visibility = Visibility.Collapsed;
                this.btnPresent.Visibility = Visibility.Visible;
            }
            // Stored after the layout, so isPresent and downType match the page now shown;
            // down_step is left untouched, which is why btnPresent and btnMyphone can call this on
            // the first page.
            isPresent = bPresent;
            downType = type;
        }

        // 현재 UI를 Step2로 변경
        void SetStep2()
        {
            // Leaves the first page: hides the song and charge panels and the mode buttons, fixes
            // the payment type from cashRadio into cash_type and shows it as a label. Sets
            // SETTING_STEP2; callers that go on to verification overwrite it through CertifyStep1
            // or CertifyStep2.
            titlePanel.Visibility = Visibility.Collapsed;
            artistPanel.Visibility = Visibility.Collapsed;
            chargePanel.Visibility = Visibility.Collapsed;
            btnPresent.Visibility = Visibility.Collapsed;
            btnMyphone.Visibility = Visibility.Collapsed;
            if (cashRadio.IsChecked == true)
            {
                chargeText.Text = "캐시";
                cash_type = CASH_TYPE.CASH;
            }
            else
            {
                chargeText.Text = "포인트";
                cash_type = CASH_TYPE.POINT;
            }
            // Only the label changes for a redownload; cash_type still follows the radio.
            if (isReDownload) chargeText.Text = "재전송";
            chargeText.Visibility = Visibility.Visible;
            btnOk.Content = "확인";
            down_step = DOWNLOAD_STEP.SETTING_STEP2;
        }

        //
        // 개인별 처리 함수들
        //

        private void LiveBellProcess(object sender)
        {
            // 선물하기 Sequence
            if (isPresent && down_step == DOWNLOAD_STEP.SETTING_STEP1)
            {
                // Gift entry page: the balance is checked first, then both numbers need at least
                // 10 characters, and '-' and '&' are stripped before comparing, so a dashed and a
                // plain entry of one number count as the same.
                if (!CheckCash(sender))
                {
                    // 캐시 체크 에러 상황 처리
                    return;
                }
                if (livebellMyPhoneText.Text.Length < 10)
                    Utils.MessageBox(sender, "보내는 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else if (livebellYourPhonetext.Text.Length < 10)
                    Utils.MessageBox(sender, "선물받을 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else
                {
                    // 하이픈 제거..
                    livebellMyPhoneText.Text = livebellMyPhoneText.Text.Replace("-", "");
                    livebellMyPhoneText.Text = livebellMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                    livebellYourPhonetext.Text = livebellYourPhonetext.Text.Replace("-", "");
                    livebellYourPhonetext.Text = livebellYourPhonetext.Text.Replace("&", ""); // SQL 인젝트 방지
                    // 동일번호 체크
                    if (livebellMyPhoneText.Text.Equals(livebellYourPhonetext.Text))
                    {
                        Utils.MessageBox(sender, "본인에게는 선물 하기를 하실 수 없습니다.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                        return;
                    }
                    else
                    {
                        // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                        if (!CheckMember(sender, livebellYourPhonetext.Text)) return;
                        // CheckMember validates the recipient, then GetCertifyNumber sends a code
                        // to the sender's livebellMyPhoneText number; a failure in either returns
                        // before SetStep2, so the page stays at SETTING_STEP1 and OK retries.
                        if (!GetCertifyNumber(sender)) return;
                        // SetStep2 sets SETTING_STEP2 and CertifyStep2 immediately moves to
                        // CERTIFY_STEP2, so the next OK reaches CertifyStep3 through the else
                        // branch below.
                        SetStep2();
                        liveBellStep1.Visibility = Visibility.Collapsed;
                        CertifyStep2(sender);
                    }
                }
            }
            // 본인에게 Sequence
            else
            {
                // Covers self purchases and every page after the gift entry page, because later
                // steps no longer meet the SETTING_STEP1 condition above; isPresent still steers
                // CertifyStep3.
                if (down_step == DOWNLOAD_STEP.SETTING_STEP1)
                {
                    if (!CheckCash(sender))
                    {
                        // 캐시 체크 에러 상황 처리
                        return;
                    }
                    if (livebellMyPhoneText.Text.Length < 10)
                        Utils.MessageBox(sender, "휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    else
                    {
                        // 번호 정제..
                        livebellMyPhoneText.Text = livebellMyPhoneText.Text.Replace("-", "");
                        livebellMyPhoneText.Text = livebellMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                        // 회원 체크
                        if (!CheckMember(sender, livebellMyPhoneText.Text)) return;
                        if (!GetCertifyNumber(sender)) return;
                        SetStep2();
                        liveBellStep1.Visibility = Visibility.Collapsed;
                        CertifyStep2(sender);
                    }
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP1)
                {
                    CertifyStep2(sender);
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP2)
                {
                    // Posts the purchase with the typed code; on success the page moves to
                    // CERTIFY_STEP3.
                    CertifyStep3(sender);
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP3)
                {
                    // After a completed purchase, OK opens the cart page in secure mode with "Y"
                    // and closes the dialog.
                    Utils.GoToPageItem(_owner, Properties.Resources.PAGE_MEMBER_CART, GoPageType.SecurePage, "Y");
                    subFrame.Close();
                }
            }
        }

        private void RingProcess(object sender)
        {
            // 선물하기 Sequence
            if (isPresent && down_step == DOWNLOAD_STEP.SETTING_STEP1)
            {
                // Gift entry for a ringback tone; CheckCash uses the long or short price according
                // to longType.
                if (!CheckCash(sender))
                {
                    // 캐시 체크 에러 상황 처리
                    return;
                }
                if (ringMyPhoneText.Text.Length < 10)
                    Utils.MessageBox(sender, "보내는 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else if (ringYourPhoneText.Text.Length < 10)
                    Utils.MessageBox(sender, "선물받을 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else
                {
                    // 번호 정제..
                    ringMyPhoneText.Text = ringMyPhoneText.Text.Replace("-", "");
                    ringMyPhoneText.Text = ringMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                    ringYourPhoneText.Text = ringYourPhoneText.Text.Replace("-", "");
                    ringYourPhoneText.Text = ringYourPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지

                    // 동일번호 체크
                    if (ringMyPhoneText.Text.Equals(ringYourPhoneText.Text))
                    {
                        Utils.MessageBox(sender, "본인에게는 선물 하기를 하실 수 없습니다.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                        return;
                    }
                    else
                    {
                        // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                        if (!CheckMember(sender, ringYourPhoneText.Text)) return;
                        // Recipient membership first, then a code to the sender; the price label
                        // then narrows to the chosen length, for example long gives "1,430원
                        // (부가세10% 포함)".
                        if (!GetCertifyNumber(sender)) return;
                        SetStep2();
                        if (longType.IsChecked == true) priceText.Text = string.Format("{0}원 (부가세10% 포함)", LONGRING_PRICE.ToString("#,###"));
                        else priceText.Text = string.Format("{0}원 (부가세10% 포함)", SHORTRING_PRICE.ToString("#,###"));

                        ringtypePanel.Visibility = Visibility.Collapsed;
                        ringStep1.Visibility = Visibility.Collapsed;
                        CertifyStep2(sender);
                    }
                }
            }
            // 본인에게 Sequence
            else
            {
                // Self purchase entry page for a ringback tone.
                if (down_step == DOWNLOAD_STEP.SETTING_STEP1)
                {
                    if (!CheckCash(sender))
                    {
                        // 캐시 체크 에러 상황 처리
                        return;
                    }
                    if (ringMyPhoneText.Text.Length < 10)
                        Utils.MessageBox(sender, "휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    else
                    {
                        // 번호 정제..
                        ringMyPhoneText.Text = ringMyPhoneText.Text.Replace("-", "");
                        ringMyPhoneText.Text = ringMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                        // 회원 체크
                        if (!CheckMember(sender, ringMyPhoneText.Text)) return;
                        // CheckMember has passed here. When it fails with 8014 (NO_RING_MEMBER)
                        // for a self purchase, GetHttpPage has already opened the join page at
                        // JOIN_STEP1 before the return above.
                        SetStep2();
                        if (longType.IsChecked == true) priceText.Text = string.Format("{0}원 (부가세10% 포함)", LONGRING_PRICE.ToString("#,###"));
                        else priceText.Text = string.Format("{0}원 (부가세10% 포함)", SHORTRING_PRICE.ToString("#,###"));

                        ringStep1.Visibility = Visibility.Collapsed;
                        // TELECOM_TYPE.SHOW sends a code and goes straight to code entry; the
                        // other carriers first choose a ringback option on the coloringType or
                        // feelingType panel and stay at the SETTING_STEP2 set by SetStep2.
                        if (telecom_type == TELECOM_TYPE.SHOW) 
                        {
                            if (!GetCertifyNumber(sender)) return;
                            ringtypePanel.Visibility = Visibility.Collapsed;
                            CertifyStep2(sender);
                        }
                        else
                        {
                            if (telecom_type == TELECOM_TYPE.SKT)
                            {
                                coloringType.Visibility = Visibility.Visible;
                                subFrame.Height = 450;
                            }
                            else
                            {
                                feelingType.Visibility = Visibility.Visible;
                                subFrame.Height = 460;
                            }
                            ringtypePanel.Visibility = Visibility.Collapsed;
                            // runRing shows GetPhoneInfo, such as "SKT " followed by the number;
                            // the next page copies it into runRing2, runRing3 or runRing4.
                            runRing.Text = GetPhoneInfo();
                            ringStep2.Visibility = Visibility.Visible;
                        }
                    }
                }
                else if (down_step == DOWNLOAD_STEP.SETTING_STEP2)
                {
                    // Option page: the first option sends a code and goes to code entry; the
                    // others open an extra page (caller number, time range, or for the non-SKT
                    // panel a date) and move to SETTING_STEP3.
                    if(telecom_type == TELECOM_TYPE.SKT)
                    {
                        if (radioColoring1.IsChecked == true)
                        {
                            // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                            if (!GetCertifyNumber(sender)) return;
                            CertifyStep2(sender);
                        }
                        else if (radioColoring2.IsChecked == true)
                        {
                            runRing2.Text = runRing.Text;
                            ringSenderPanel.Visibility = Visibility.Visible;
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            subFrame.Height = 540;
                        }
                        else if (radioColoring3.IsChecked == true)
                        {
                            runRing3.Text = runRing.Text;
                            ringTimePanel.Visibility = Visibility.Visible;
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            subFrame.Height = 540;
                        }
                    }
                    else
                    {
                        if (radioFeeling1.IsChecked == true)
                        {
                            // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                            if (!GetCertifyNumber(sender)) return;
                            CertifyStep2(sender);
                        }
                        else if (radioFeeling2.IsChecked == true)
                        {
                            runRing2.Text = runRing.Text;
                            ringSenderPanel.Visibility = Visibility.Visible;
                            senderOrderPanel.Visibility = Visibility.Collapsed;
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            subFrame.Height = 500;
                        }
                        else if (radioFeeling3.IsChecked == true)
                        {
                            runRing3.Text = runRing.Text;
                            ringTimePanel.Visibility = Visibility.Visible;
                            timeOrderPanel.Visibility = Visibility.Collapsed;
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            subFrame.Height = 500;
                        }
                        else if (radioFeeling4.IsChecked == true)
                        {
                            runRing4.Text = runRing.Text;
                            ringCommPanel.Visibility = Visibility.Visible;
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            subFrame.Height = 470;
                        }
                    }
                    ringStep2.Visibility = Visibility.Collapsed;
                }
                else if (down_step == DOWNLOAD_STEP.SETTING_STEP3)
                {
                    // The caller-number option needs txtCaller of at least 10 characters, which
                    // CertifyStep3 sends as sndval; both radio groups are tested, so the check
                    // does not depend on telecom_type.
                    if (radioColoring2.IsChecked == true || radioFeeling2.IsChecked == true)
                    {
                        if (txtCaller.Text.Length < 10)
                        {
                            Utils.MessageBox(sender, "발신자 전화번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                            return;
                        }
                    }
                    // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                    if (!GetCertifyNumber(sender)) return;
                    ringStep3.Visibility = Visibility.Collapsed;
                    CertifyStep2(sender);
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP1)
                {
                    // Reached after a SHOW join, where the JOIN_STEP4 branch called CertifyStep1;
                    // the code is sent only now, then the code entry page opens.
                    if (!GetCertifyNumber(sender)) return;
                    CertifyStep2(sender);
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP2)
                {
                    CertifyStep3(sender);
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP3)
                {
                    Utils.GoToPageItem(_owner, Properties.Resources.PAGE_MEMBER_CART, GoPageType.SecurePage, "Y");
                    subFrame.Close();
                }
                else if (down_step == DOWNLOAD_STEP.JOIN_STEP1)
                {
                    // SKT and LGT joins need a code, which GetCertifyNumber sends to
                    // Ringjoinauth.asp because down_step is still JOIN_STEP1; a SHOW join uses an
                    // ID number instead, so nothing is sent.
                    if (telecom_type == TELECOM_TYPE.SKT || telecom_type == TELECOM_TYPE.LGT)
                    {
                        // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                        if (!GetCertifyNumber(sender)) return;
                    }
                    JoinRingStep2(sender);
                }
                else if (down_step == DOWNLOAD_STEP.JOIN_STEP2)
                {
                    // Validates the join input and posts it, or for LGT asks for the ID number
                    // next.
                    JoinRingStep3(sender);
                }
                else if (down_step == DOWNLOAD_STEP.JOIN_STEP3)
                {
                    // LGT only: posts the code and ID number together.
                    JoinRingStep4(sender);
                }
                else if (down_step == DOWNLOAD_STEP.JOIN_STEP4)
                {
                    // After a join, returns to the purchase path with the chosen price; Cancel
                    // reappears because JoinRingStep3 hid it. SHOW goes to CertifyStep1, whose
                    // next OK sends the code, while other carriers get the option page at the
                    // SETTING_STEP2 set by SetStep2.
                    SetStep2();
                    if (longType.IsChecked == true) priceText.Text = string.Format("{0}원 (부가세10% 포함)", LONGRING_PRICE.ToString("#,###"));
                    else priceText.Text = string.Format("{0}원 (부가세10% 포함)", SHORTRING_PRICE.ToString("#,###"));

                    btnCancel.Visibility = Visibility.Visible;
                    joinRingStep3.Visibility = Visibility.Collapsed;
                    joinRingStep4.Visibility = Visibility.Collapsed;

                    if (telecom_type == TELECOM_TYPE.SHOW)
                    {
                        CertifyStep1(sender);
                    }
                    else
                    {
                        if (telecom_type == TELECOM_TYPE.SKT)
                        {
                            coloringType.Visibility = Visibility.Visible;
                            subFrame.Height = 430;
                        }
                        else
                        {
                            feelingType.Visibility = Visibility.Visible;
                            subFrame.Height = 450;
                        }
                        ringtypePanel.Visibility = Visibility.Collapsed;
                        runRing.Text = GetPhoneInfo();
                        ringStep2.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void BellProcess(object sender)
        {
            // 선물하기 Sequence
           if (isPresent && down_step == DOWNLOAD_STEP.SETTING_STEP1)
            {
                // Gift entry for a bell; CheckMember validates the recipient, but no code is sent
                // on this page.
                if (!CheckCash(sender))
                {
                    // 캐시 체크 에러 상황 처리
                    return;
                }

                if (bellMyPhoneText.Text.Length < 10)
                    Utils.MessageBox(sender, "보내는 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else if (bellYourPhoneText.Text.Length < 10)
                    Utils.MessageBox(sender, "선물받을 휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                else
                {
                    // 번호 정제..
                    bellMyPhoneText.Text = bellMyPhoneText.Text.Replace("-", "");
                    bellMyPhoneText.Text = bellMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                    bellYourPhoneText.Text = bellYourPhoneText.Text.Replace("-", "");
                    bellYourPhoneText.Text = bellYourPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                    // 동일번호 체크
                    if (bellMyPhoneText.Text.Equals(bellYourPhoneText.Text))
                    {
                        Utils.MessageBox(sender, "본인에게는 선물 하기를 하실 수 없습니다.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                        return;
                    }
                    else
                    {
                        // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                        if (!CheckMember(sender, bellYourPhoneText.Text)) return;
                        // For LGT the ID page (CertifyStep1) comes next; otherwise the delivery
                        // page opens at SETTING_STEP2 with cableType disabled for a gift.
                        SetStep2();
                        bellStep1.Visibility = Visibility.Collapsed;

                        if ( telecom_type == TELECOM_TYPE.LGT )
                        {
                            CertifyStep1(sender);
                        }
                        else
                        {
                            bellStep2.Visibility = Visibility.Visible;
                            cableType.IsEnabled = false;
                            down_step = DOWNLOAD_STEP.SETTING_STEP2;
                            subFrame.Height = 460;
                        }
                    }
                }
            }
            // 본인에게 Sequence
            else
            {
                // Self purchase entry page for a bell.
                if (down_step == DOWNLOAD_STEP.SETTING_STEP1)
                {
                    if (!CheckCash(sender))
                    {
                        // 캐시 체크 에러 상황 처리
                        return;
                    }

                    if (bellMyPhoneText.Text.Length < 10)
                        Utils.MessageBox(sender, "휴대폰 번호를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    else
                    {
                        // 번호 정제..
                        bellMyPhoneText.Text = bellMyPhoneText.Text.Replace("-", "");
                        bellMyPhoneText.Text = bellMyPhoneText.Text.Replace("&", ""); // SQL 인젝트 방지
                        // 회원 체크
                        if (!CheckMember(sender, bellMyPhoneText.Text)) return;
                        SetStep2();
                        bellStep1.Visibility = Visibility.Collapsed;
                        if (telecom_type == TELECOM_TYPE.LGT)
                        {
                            CertifyStep1(sender);
                        }
                        else
                        {
                            bellStep2.Visibility = Visibility.Visible;
                            down_step = DOWNLOAD_STEP.SETTING_STEP2;
                            subFrame.Height = 460;
                        }
                    }
                }
                else if (down_step == DOWNLOAD_STEP.SETTING_STEP2)
                {
                    // Air delivery sends a code and buys in CertifyStep3; cable delivery buys here
                    // without a code and then calls BellTransfer.
                    if( airType.IsChecked == true )
                    {
                        // 아래 세개는 if문 안에서 순차적으로 실행해야 한다.
                        if (!GetCertifyNumber(sender)) return;
                        bellStep2.Visibility = Visibility.Collapsed;
                        CertifyStep2(sender);
                    }
                    else
                    {
                        // 원음벨 신청
                        airType.IsEnabled = false;
                        bool isDown = false;
                        string userno = Utils.GetUserNo(this);
                        string userid = Utils.GetUserID(this);
                        string stelecom = GetTelecomString(false);
                        string songidx = SongInfo.songID;
                        string sphone = bellMyPhoneText.Text;
                        // Self cable purchase: sender and receiver are the same number, and regnum
                        // joins the two ID fields typed on the LGT page.
                        string rphone = bellMyPhoneText.Text;
                        string ptype;
                        if (cash_type == CASH_TYPE.CASH)
                            ptype = "1";
                        else
                            ptype = "2";
                        string ring_poly, ring_regnum;
                        // poly40 selected gives "40", anything else "64"; BellTransfer and
                        // CertifyStep3 use the same rule.
                        if (poly40.IsSelected) ring_poly = "40";
                        else ring_poly = "64";
                        ring_regnum = jumin1Text.Text + jumin2Text.Password;
                        // When Utils.IsSupportBell rejects the number, nothing is posted and the
                        // step does not change.
                        if (Utils.IsSupportBell(sender, sphone))
                        {
                            string url;
                            // A redownload posts myboxdown.asp with the mybox ID instead of buying
                            // again; a new purchase posts BellDown.asp with downtype=2 and
                            // BELL_PRICE.
                            if (isReDownload)
                            {
                                url = string.Format("{0}/xml/pop/myboxdown.asp?idx={1}&useridx={2}&userid={3}&regnum={4}",
                                    StoreUITemplate.DANAL_DAMAIN,
                                    UrlValue(SongInfo.myboxID),
                                    UrlValue(userno),
                                    UrlValue(userid),
                                    UrlValue(ring_regnum));
                                // GetHttpPage, with cableType checked, stores the response's
                                // BellData in SongInfo.BellDownUrl; BellTransfer needs that value,
                                // so this call must come first.
                                isDown = GetHttpPage(sender, url, "MyBoxDown", "네트웍 오류로 원음벨 설정에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                            }
                            else
                            {
                                url = string.Format("{0}/xml/pop/BellDown.asp?sphone={1}&stelecom={2}&rphone={3}&rtelecom={4}&songidx={5}&dtype=1&regnum={6}&poly={7}&ptype={8}&downtype=2&price={9}&userid={10}&useridx={11}",
                                    StoreUITemplate.DANAL_DAMAIN,
                                    UrlValue(sphone),
                                    stelecom,
                                    UrlValue(rphone),
                                    stelecom,
                                    UrlValue(songidx),
                                    UrlValue(ring_regnum),
                                    ring_poly,
                                    ptype,
                                    BELL_PRICE,
                                    UrlValue(userid),
                                    UrlValue(userno));
                                isDown = GetHttpPage(sender, url, "BellDown", "네트웍 오류로 원음벨 설정에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                            }
                            // A failed purchase or network error closes the dialog.
                            if (!isDown)
                            {
                                subFrame.Close();
                                return;
                            }
                            // Set before the transfer, so if BellTransfer fails the dialog stays
                            // at SETTING_STEP3 and the next OK retries the transfer through the
                            // branch below without buying again.
                            down_step = DOWNLOAD_STEP.SETTING_STEP3;
                            BellTransfer(sender);
                        }
                    }
                }
                else if (down_step == DOWNLOAD_STEP.SETTING_STEP3)
                {
                    // Reached after CertifyStep3 succeeds for air delivery, or after the cable
                    // purchase above.
                    if (airType.IsChecked == true)
                    {
                        Utils.GoToPageItem(_owner, Properties.Resources.PAGE_MEMBER_CART, GoPageType.SecurePage, "Y");
                        subFrame.Close();
                    }
                    else 
                    {
                        BellTransfer(sender);
                    }
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP1)
                {
                    // ID page: for LGT the front part needs 6 characters and the back 7, and
                    // CheckSocialNumber must accept them; a failed check clears both boxes.
                    if (telecom_type == TELECOM_TYPE.LGT)
                    {
                        if (jumin1Text.Text.Length < 6)
                        {
                            Utils.MessageBox(sender, "주민등록번호 앞자리를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                            return;
                        }
                        if (jumin2Text.Password.Length < 7)
                        {
                            Utils.MessageBox(sender, "주민등록번호 뒷자리를 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                            return;
                        }
                        if(!CheckSocialNumber(jumin1Text.Text, jumin2Text.Password))
                        {
                            Utils.MessageBox(sender, "주민등록번호가 맞지 않습니다. 다시 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                            jumin1Text.Text = string.Empty;
                            jumin2Text.Password = string.Empty;
                            return;
                        }
                    }

                    cetifyStep1.Visibility = Visibility.Collapsed;
                    // A gift disables cable delivery and a redownload forces it; then the delivery
                    // page opens at SETTING_STEP2.
                    if (isPresent) cableType.IsEnabled = false;
                    if (isReDownload)
                    {
                        airType.IsEnabled = false;
                        cableType.IsChecked = true;
                    }
                    bellStep2.Visibility = Visibility.Visible;
                    down_step = DOWNLOAD_STEP.SETTING_STEP2;
                    subFrame.Height = 460;
                }
                else if (down_step == DOWNLOAD_STEP.CERTIFY_STEP2)
                {
                    CertifyStep3(sender);
                }
            }
        }

        /// <summary>
        /// Sends SongInfo.BellDownUrl from the BellDown or MyBoxDown response with the long carrier
        /// name and quality to the own number; the dialog closes on success and otherwise stays at
        /// SETTING_STEP3 for a retry.
        /// </summary>
        void BellTransfer(object sender)
        {
            string rphone = bellMyPhoneText.Text;
            string ring_poly;
            if (poly40.IsSelected)
                ring_poly = "40";
            else
                ring_poly = "64";
            if (Utils.BellTransfer(sender, SongInfo.BellDownUrl, GetTelecomString(true), ring_poly, rphone, txtSongTitle.Text))
                subFrame.Close();
        }

        /// <summary>
        /// Asks phoneauth.asp whether the number can receive this type (stype 6, 7 or 8, short
        /// carrier code, atype=1). For a self Ring purchase a result of 8014 makes GetHttpPage open
        /// the join page.
        /// </summary>
        bool CheckMember(object sender, string phonenumber)
        {
            string url;
            String stypr;
            if (downType == DownloadType.LiveBell)
                stypr = "6";
            else if (downType == DownloadType.Ring)
                stypr = "7";
            else
                stypr = "8";
            string telecom_str = GetTelecomString(false);

            url = string.Format("{0}/xml/pop/phoneauth.asp?stype={1}&phone={2}&telecom={3}&atype=1",
                StoreUITemplate.DANAL_DAMAIN,
                stypr,
                UrlValue(phonenumber),
                telecom_str);

            return GetHttpPage(sender, url, "PhoneInfo", "폰인증에 실패하였습니다.잠시 후 다시 이용해 주십시오.", ref errorCode);
        }

        /// <summary>
        /// Opened by GetHttpPage when a self Ring purchase gets 8014. It locks the payment type the
        /// way SetStep2 does and sets JOIN_STEP1.
        /// </summary>
        void JoinRingStep1(object sender)
        {
            btnPresent.Visibility = Visibility.Collapsed;
            btnMyphone.Visibility = Visibility.Collapsed;
            ringtypePanel.Visibility = Visibility.Collapsed;
            ringStep1.Visibility = Visibility.Collapsed;
            joinRingStep1.Visibility = Visibility.Visible;

            chargePanel.Visibility = Visibility.Collapsed;
            chargeText.Visibility = Visibility.Visible;
            if (cashRadio.IsChecked == true)
            {
                chargeText.Text = "캐시";
                cash_type = CASH_TYPE.CASH;
            }
            else
            {
                chargeText.Text = "포인트";
                cash_type = CASH_TYPE.POINT;
            }

            // Join texts per carrier; the final else covers LGT.
            if (telecom_type == TELECOM_TYPE.SKT)
            {
                txtJoinInfo1.Text = "컬러링 가입 고객이 아닙니다.";
                txtJoinInfo2.Text = "컬리링 서비스 가입을 하시겠습니까?";
                txtJoinInfo3.Text = "(컬러링 서비스는 월 900원 정보 이용료가 부과됩니다.)";
            }
            else if (telecom_type == TELECOM_TYPE.SHOW)
            {
                txtJoinInfo1.Text = "링투유 가입 고객이 아닙니다.";
                txtJoinInfo2.Text = "링투유 서비스 가입을 하시겠습니까?";
                txtJoinInfo3.Text = "(링투유 서비스는 월 900원 정보 이용료가 부과됩니다.)";
            }
            else
            {
                txtJoinInfo1.Text = "필링 가입 고객이 아닙니다.";
                txtJoinInfo2.Text = "필링 서비스 가입을 하시겠습니까?";
                txtJoinInfo3.Text = "(필링 서비스는 월 900원 정보 이용료가 부과됩니다.)";
            }
            btnOk.Content = "확인";
            down_step = DOWNLOAD_STEP.JOIN_STEP1;
            subFrame.Height = 430;
        }

        /// <summary>
        /// Shows the join page of the current carrier and sets JOIN_STEP2.
        /// </summary>
        void JoinRingStep2(object sender)
        {
            joinRingStep1.Visibility = Visibility.Collapsed;

            if (telecom_type == TELECOM_TYPE.SKT)
            {
                joinSKTStep2.Visibility = Visibility.Visible;
            }
            else if (telecom_type == TELECOM_TYPE.SHOW)
            {
                joinKTStep2.Visibility = Visibility.Visible;
            }
            else
            {
                joinLGTStep2.Visibility = Visibility.Visible;
            }
            down_step = DOWNLOAD_STEP.JOIN_STEP2;
            subFrame.Height = 470;
        }

        /// <summary>
        /// Second join input. SKT and SHOW post the join here and go to JOIN_STEP4; LGT only checks
        /// its code and needs one more page.
        /// </summary>
        void JoinRingStep3(object sender)
        {
            string phonenumber = ringMyPhoneText.Text;
            string telecom_str = GetTelecomString(false);
            // -------------------------------------------------------
            // SKT와 KT는 모두 3단계가 필요하기 때문에 아래와 같이 기술 됨.
            string certifyNum, regNum;
            // SKT: a code of at least 3 characters is posted as otp; a failed post closes the
            // dialog.
            if (telecom_type == TELECOM_TYPE.SKT)
            {
                if (certifyNumSKT.Text.Length < 3)
                {
                    Utils.MessageBox(sender, "인증번호를 입력해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    return;
                }
                certifyNum = certifyNumSKT.Text;
                string url = string.Format("{0}/xml/pop/Ringjoin.asp?phone={1}&telecom={2}&otp={3}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber), telecom_str, UrlValue(certifyNum));
                if (!GetHttpPage(sender, url, "RingJoin", "네트웍 오류로 통화연결음 가입에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode))
                {
                    subFrame.Close();
                    return;
                }
                joinSKTStep3.Visibility = Visibility.Visible;
                down_step = DOWNLOAD_STEP.JOIN_STEP4;
                subFrame.Height = 480;
            }
            else if (telecom_type == TELECOM_TYPE.SHOW)
            {
                // SHOW: the 13-character ID number is passed whole as firstPart with an empty
                // lastPart, and is cleared when CheckSocialNumber rejects it.
                if (regNumKT.Text.Length < 13)
                {
                    Utils.MessageBox(sender, "주민등록번호를 입력해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    return;
                }
                if (!CheckSocialNumber(regNumKT.Text, ""))
                {
                    Utils.MessageBox(sender, "주민등록번호가 맞지 않습니다. 다시 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    regNumKT.Text = string.Empty;
                    return;
                }
                regNum = regNumKT.Text;
                string url = string.Format("{0}/xml/pop/Ringjoin.asp?phone={1}&telecom={2}&regnum={3}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber), telecom_str, UrlValue(regNum));
                if (!GetHttpPage(sender, url, "RingJoin", "네트웍 오류로 통화연결음 가입에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode))
                {
                    subFrame.Close();
                    return;
                }
                joinKTStep3.Visibility = Visibility.Visible;
                down_step = DOWNLOAD_STEP.JOIN_STEP4;
                subFrame.Height = 480;
            }
            else
            {
                // LGT: the code is only length-checked here and posted with the ID in
                // JoinRingStep4, hence the extra JOIN_STEP3 page.
                if (certifyNumLGT.Text.Length < 3)
                {
                    Utils.MessageBox(sender, "인증번호를 입력해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    return;
                }
                joinLGTStep3.Visibility = Visibility.Visible;
                down_step = DOWNLOAD_STEP.JOIN_STEP3;
            }
            // Cancel stays hidden until the JOIN_STEP4 branch of RingProcess shows it again.
            btnCancel.Visibility = Visibility.Collapsed;
            joinRingStep2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Validates the LGT ID number, posts it with the earlier code, and moves to JOIN_STEP4 on
        /// success; a failed post closes the dialog.
        /// </summary>
        void JoinRingStep4(object sender)
        {
            if (regNumLGT.Text.Length < 13)
            {
                Utils.MessageBox(sender, "주민등록번호를 입력해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                return;
            }
            if (!CheckSocialNumber(regNumLGT.Text, ""))
            {
                Utils.MessageBox(sender, "주민등록번호가 맞지 않습니다. 다시 입력하여 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                regNumLGT.Text = string.Empty;
                return;
            }

            string phonenumber = ringMyPhoneText.Text;
            string telecom_str = GetTelecomString(false);
            string certifyNum = certifyNumLGT.Text;
            string regNum = regNumLGT.Text;
            string url = string.Format("{0}/xml/pop/Ringjoin.asp?phone={1}&telecom={2}&otp={3}&regnum={4}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber), telecom_str, UrlValue(certifyNum), UrlValue(regNum));
            if (!GetHttpPage(sender, url, "RingJoin", "네트웍 오류로 통화연결음 가입에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode))
            {
                subFrame.Close();
                return;
            }
            // -------------------------------------------------------
            joinRingStep3.Visibility = Visibility.Collapsed;
            joinLGTStep4.Visibility = Visibility.Visible;
            down_step = DOWNLOAD_STEP.JOIN_STEP4;
            subFrame.Height = 480;
        }

        /// <summary>
        /// 폰 번호인증 -> 인증번호 받기
        /// </summary>
        void CertifyStep1(object sender)
        {
            // Shows the carrier and number. For non-Bell types the OK button is relabelled as a
            // code request, and the next OK sends the code; Bell uses this page for ID entry and
            // keeps the label set by SetStep2.
            txtMyphone.Text = GetPhoneInfo();
            if (!(downType == DownloadType.Bell))
            {
                btnOk.Content = "인증번호 받기";
                btnOk.Width = 110;
            }
                
            ringtypePanel.Visibility = Visibility.Collapsed;
            cetifyStep1.Visibility = Visibility.Visible;
            down_step = DOWNLOAD_STEP.CERTIFY_STEP1;
            subFrame.Height = 390;
        }

        /// <summary>
        /// 인증번호 인증 과정
        /// </summary>
        void CertifyStep2(object sender)
        {
            // Code entry page: restores the OK label and width, focuses cerifyText and sets
            // CERTIFY_STEP2, so the next OK runs CertifyStep3.
            txtMyphone2.Text = GetPhoneInfo();
            cetifyStep1.Visibility = Visibility.Collapsed;
            cetifyStep2.Visibility = Visibility.Visible;
            btnOk.Content = "확인";
            cerifyText.Focus();
            btnOk.Width = 80;
            down_step = DOWNLOAD_STEP.CERTIFY_STEP2;
            subFrame.Height = 470;
        }

        /// <summary>
        /// 인증번호 체크
        /// </summary>
        void CertifyStep3(object sender)
        {
            // Posts the purchase with the typed code (at least 3 characters) to MP3BDown.asp,
            // BellDown.asp or RingDown.asp according to downType, then moves to the result page or
            // closes.
            bool isDown = false;
            if (cerifyText.Text.Length < 3)
                Utils.MessageBox(sender, "인증번호를 입력해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
            else
            {
                string userno = Utils.GetUserNo(this);
                string userid = Utils.GetUserID(this);
                string telecom_str = GetTelecomString(false);
                string songidx = SongInfo.songID;
                string url, sphone, rphone;
                string otp = cerifyText.Text;
                string dtype;
                // dtype "2" marks a gift and "1" a self purchase; the same test picks rphone
                // below.
                if (isPresent)
                    dtype = "2";
                else
                    dtype = "1";
                string ptype;
                if (cash_type == CASH_TYPE.CASH)
                    ptype = "1";
                else
                    ptype = "2";
                if (downType == DownloadType.LiveBell)
                {
                    sphone = livebellMyPhoneText.Text;
                    if (isPresent)
                    {
                        rphone = livebellYourPhonetext.Text;
                    }
                    else
                    {
                        rphone = livebellMyPhoneText.Text;
                    }
                    // subnum is the section index plus one: full gives 1, front 2 and back 3, the
                    // order comboSection_SelectionChanged uses for the preview URLs.
                    int subnum = comboSection.SelectedIndex + 1;
                    url = string.Format("{0}/xml/pop/MP3BDown.asp?sphone={1}&stelecom={2}&rphone={3}&rtelecom={4}&songidx={5}&dtype={6}&subnum={7}&ptype={8}&price={9}&userid={10}&useridx={11}&otp={12}",
                        StoreUITemplate.DANAL_DAMAIN,
                        UrlValue(sphone),
                        telecom_str,
                        UrlValue(rphone),
                        telecom_str,
                        UrlValue(songidx),
                        dtype,
                        subnum,
                        ptype,
                        LIVEBELL_PRICE,
                        UrlValue(userid),
                        UrlValue(userno),
                        UrlValue(otp));
                    isDown = GetHttpPage(sender, url, "LivebellDown", "네트웍 오류로 라이브벨 설정에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                    if (!isDown)
                    {
                        // 8032 means a wrong code; returning keeps the dialog at CERTIFY_STEP2 so
                        // the user can retype, while other failures reach the close below.
                        if (errorCode.Equals(8032)) // 인증번호가 다른 경우
                        {
                            return;
                        }
                    }
                }
                else if (downType == DownloadType.Bell)
                {
                    sphone = bellMyPhoneText.Text;
                    if (isPresent)
                        rphone = bellYourPhoneText.Text;
                    else
                        rphone = bellMyPhoneText.Text;
                    // regnum joins the two ID fields typed on the LGT page.
                    string ring_regnum;
                    ring_regnum = jumin1Text.Text + jumin2Text.Password;
                    string ring_poly;
                    if (poly40.IsSelected)
                        ring_poly = "40";
                    else
                        ring_poly = "64";
                    url = string.Format("{0}/xml/pop/BellDown.asp?sphone={1}&stelecom={2}&rphone={3}&rtelecom={4}&songidx={5}&dtype={6}&regnum={7}&poly={8}&ptype={9}&downtype=1&price={10}&userid={11}&useridx={12}&otp={13}",
                        StoreUITemplate.DANAL_DAMAIN,
                        UrlValue(sphone),
                        telecom_str,
                        UrlValue(rphone),
                        telecom_str,
                        UrlValue(songidx),
                        dtype,
                        UrlValue(ring_regnum),
                        ring_poly,
                        ptype,
                        BELL_PRICE,
                        UrlValue(userid),
                        UrlValue(userno),
                        UrlValue(otp));
                    isDown = GetHttpPage(sender, url, "BellDown", "네트웍 오류로 원음벨 설정에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                    if (!isDown)
                    {
                        if (errorCode.Equals(8032)) // 인증번호가 다른 경우
                        {
                            return;
                        }
                    }
                }
                else if (downType == DownloadType.Ring)
                {
                    sphone = ringMyPhoneText.Text;
                    string ring_sndtype = string.Empty, ring_sndidx = string.Empty, ring_type = string.Empty;
                    if (isPresent)
                    {
                        rphone = ringYourPhoneText.Text;
                    }
                    else
                    {
                        // 폰번호 인증 -> 인증번호 발송-> 인증번호 입력 -> CertifyStep3(sender)
                        ring_type = ring_sndidx = "1";
                        // Self defaults are ring_type and sndidx "1" with an empty sndval; a gift
                        // sends all three empty.
                        if (telecom_type == TELECOM_TYPE.SKT)
                        {
                            if (radioColoring2.IsChecked == true)
                            {
                                ring_type = "3";
                                // The sender index is sent one-based, so the first combo entry
                                // gives "1".
                                ring_sndidx = string.Format("{0}", idxSenderCombo.SelectedIndex + 1);
                                ring_sndtype = txtCaller.Text;
                            }
                            else if (radioColoring3.IsChecked == true)
                            {
                                ring_type = "2";
                                ring_sndidx = string.Format("{0}", idxTimeCombo.SelectedIndex + 1);
                                // Time range as two two-digit indices, for example start index 9
                                // and end index 18 give "0918".
                                ring_sndtype = string.Format(@"{0:00}{1:00}", stimeCombo.SelectedIndex, etimeCombo.SelectedIndex);
                            }
                        }
                        else if(telecom_type == TELECOM_TYPE.LGT)
                        {
                            if (radioFeeling2.IsChecked == true)
                            {
                                // The caller option on this panel leaves sndidx at its "1"
                                // default.
                                ring_type = "3";
                                ring_sndtype = txtCaller.Text;
                            }
                            else if (radioFeeling3.IsChecked == true)
                            {
                                ring_type = "2";
                                ring_sndtype = string.Format(@"{0:00}{1:00}", stimeCombo.SelectedIndex, etimeCombo.SelectedIndex);
                            }
                            else if (radioFeeling4.IsChecked == true)
                            {
                                ring_type = "4";
                                // The date option joins the year and month item contents and the
                                // day value with no separator; ComboDay values run from "01" to
                                // "31".
                                string year = (ComboYear.SelectedItem as ComboBoxItem).Content.ToString();
                                string month = (ComboMonth.SelectedItem as ComboBoxItem).Content.ToString();
                                string day = ComboDay.SelectedValue.ToString();
                                ring_sndtype = string.Format("{0}{1}{2}", year, month, day);
                            }
                        }
                        rphone = ringMyPhoneText.Text;
                    }
                    string sringtype, pringfee;
                    // Long sends ttype "2" with 1430, short sends "1" with 1320.
                    if (longType.IsChecked == true)
                    {
                        sringtype = "2";
                        pringfee = LONGRING_PRICE.ToString();
                    }
                    else
                    {
                        sringtype = "1";
                        pringfee = SHORTRING_PRICE.ToString();
                    }
                    url = string.Format("{0}/xml/pop/RingDown.asp?sphone={1}&stelecom={2}&rphone={3}&rtelecom={4}&songidx={5}&dtype={6}&ttype={7}&sndtype={8}&sndidx={9}&sndval={10}&otp={11}&ptype={12}&price={13}&userid={14}&useridx={15}",
                        StoreUITemplate.DANAL_DAMAIN,
                        UrlValue(sphone),
                        telecom_str,
                        UrlValue(rphone),
                        telecom_str,
                        UrlValue(songidx),
                        dtype,
                        sringtype,
                        UrlValue(ring_type),
                        UrlValue(ring_sndidx),
                        UrlValue(ring_sndtype),
                        UrlValue(otp),
                        ptype,
                        pringfee,
                        UrlValue(userid),
                        UrlValue(userno));
                    isDown = GetHttpPage(sender, url, "RingDown", "네트웍 오류로 통화연결음 설정에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                    if (!isDown)
                    {
                        if (errorCode.Equals(8032)) // 인증번호가 다른 경우
                        {
                            return;
                        }
                    }
                }
                // Any failure other than 8032 closes the dialog. A Bell success opens the delivery
                // result page at SETTING_STEP3, whose next OK leads to the cart page for air
                // delivery; other types show the completion page at CERTIFY_STEP3.
                if (!isDown)
                {
                    subFrame.Close();
                }
                else if (downType == DownloadType.Bell)
                {
                    // 원음벨의 경우 다운로드가 인터페이스 다운로드로 SETTING_STEP2로 이동.
                    cetifyStep2.Visibility = Visibility.Collapsed;
                    if (isPresent)
                        bellRuntxt.Text = bellYourPhoneText.Text;
                    else
                        bellRuntxt.Text = bellMyPhoneText.Text;
                    btnCancel.Visibility = Visibility.Collapsed;
                    outPanel.Margin = new Thickness(0, 0, 0, 0);
                    infoPanel.Visibility = Visibility.Collapsed;
                    bellStep2.Visibility = Visibility.Collapsed;
                    bellStep3.Visibility = Visibility.Visible;
                    down_step = DOWNLOAD_STEP.SETTING_STEP3;
                    subFrame.Height = 390;
                }
                else
                {
                    cetifyStep2.Visibility = Visibility.Collapsed;
                    cetifyStep3.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Collapsed;
                    if (downType == DownloadType.Ring)
                        txtComplete.Text = "선택하신 통화연결음이 성공적으로 설정되었습니다.";
                    else if (downType == DownloadType.LiveBell)
                        txtComplete.Text = "선택하신 라이브벨이 성공적으로 설정되었습니다.";
                    down_step = DOWNLOAD_STEP.CERTIFY_STEP3;
                    subFrame.Height = 370;
                }
            }
        }

        /// <summary>
        /// 인증번호 발송
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        bool GetCertifyNumber(object sender)
        {
            // Sends a verification code and returns true when the server answers 0. Inside the
            // join flow (JOIN_STEP1) it calls Ringjoinauth.asp; for Ring with LGT it calls
            // lgtphoneauth.asp; otherwise sendauthnum.asp with the own number of the current type
            // and the user ID.
            bool isDown = false;
            string url, phonenumber;
            if (down_step == DOWNLOAD_STEP.JOIN_STEP1)
            {
                phonenumber = ringMyPhoneText.Text;
                string telecom_str = GetTelecomString(false);
                url = string.Format("{0}/xml/pop/Ringjoinauth.asp?phone={1}&telecom={2}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber), telecom_str);
                isDown = GetHttpPage(sender, url, "RingJoinAuth", "네트웍 오류로 인증번호 발송에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
            }
            else
            {
                string userid = Utils.GetUserID(sender);
                phonenumber = string.Empty;

                if (downType == DownloadType.Ring && telecom_type == TELECOM_TYPE.LGT)
                {
                    phonenumber = ringMyPhoneText.Text;
                    url = string.Format("{0}/xml/pop/lgtphoneauth.asp?phone={1}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber));
                    isDown = GetHttpPage(sender, url, "LGTPhoneAuth", "네트웍 오류로 인증번호 발송에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                }
                else
                {
                    if (downType == DownloadType.LiveBell)
                        phonenumber = livebellMyPhoneText.Text;
                    else if (downType == DownloadType.Ring)
                        phonenumber = ringMyPhoneText.Text;
                    else
                        phonenumber = bellMyPhoneText.Text;
                    url = string.Format("{0}/xml/pop/sendauthnum.asp?phone={1}&userid={2}", StoreUITemplate.DANAL_DAMAIN, UrlValue(phonenumber), UrlValue(userid));
                    isDown = GetHttpPage(sender, url, "SendAuthNum", "네트웍 오류로 인증번호 발송에 실패하였습니다. 잠시 후 다시 이용해 주십시오.", ref errorCode);
                }
            }
            return isDown;
        }

        /// <summary>
        /// Compares the item price with the shown balance after removing commas: for example
        /// "1,200" points gives 1200, below the 1320 short ring price, so a warning shows and false
        /// is returned. Unparsable balance text lands in the catch and also returns false.
        /// </summary>
        bool CheckCash(object sender)
        {
            int use, cash, point;
            if (downType == DownloadType.LiveBell)
            {
                use = LIVEBELL_PRICE;
            }
            else if (downType == DownloadType.Ring)
            {
                if (longType.IsChecked == true)
                    use = LONGRING_PRICE;
                else
                    use = SHORTRING_PRICE;
            }
            else
            {
                use = BELL_PRICE;
            }
            if (cashRadio.IsChecked == true)
            {
                try
                {
                    cash = Convert.ToInt32(txtCash.Text.Replace(",", ""));
                    if (cash < use)
                    {
                        Utils.MessageBox(sender, "캐시가 부족합니다. 캐시충전 후 이용해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                        return false;
                    }
                }
                catch
                {
                    Utils.MessageBox(sender, "캐시 정보를 불러오지 못했습니다. 잠시후 다시 이용해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    return false;
                }
            }
            else
            {
                try
                {
                    point = Convert.ToInt32(txtPoint.Text.Replace(",", ""));
                    if (point < use)
                    {
                        Utils.MessageBox(sender, "포인트가 부족합니다.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                        return false;
                    }
                }
                catch
                {
                    Utils.MessageBox(sender, "포인트 정보를 불러오지 못했습니다. 잠시후 다시 이용해 주십시오.", "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates a 13-digit ID number given whole or in two parts: the seventh digit must be 1
        /// to 4, the birth date fields must be in range, and the last digit must match a weighted
        /// checksum.
        /// </summary>
        bool CheckSocialNumber(string firstPart, string lastPart)
        {
            string num = firstPart.Trim() + lastPart.Trim();
            string regxExpSS = @"\d{6}[1234]\d{6}";
            if (!Regex.Match(num, regxExpSS, RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace).Success) return false;

            #region 체크 알고리즘
            // A seventh digit of 1 or 2 puts the year in the 1900s and 3 or 4 in the 2000s, so
            // "85" becomes 1985 or 2085.
            string tempUser = ((int.Parse(num[6].ToString()) <= 2) ? "19" : "20");

            tempUser += num.Substring(0, 2);

            string tempMonth = num.Substring(2, 2);

            string tempDate = num.Substring(4, 2);



            int tempYear, tempMo, tempDa;
            try
            {
                tempYear = Int32.Parse(tempUser);
                tempMo = Int32.Parse(tempMonth);

                tempDa = Int32.Parse(tempDate);

                // Out-of-range values are thrown into the catch, so parse errors and bad dates
                // both return false; days up to 31 pass for every month.
                if ((tempYear < 1900 || tempYear > 2100) || (tempMo < 1 || tempMo > 12) || (tempDa < 1 || tempDa > 31))
                {
                    throw new Exception("잘못된 날짜 표현입니다.");
                }
            }
            catch
            {
                return false;
            }
            int[] result = new int[13];
            for (int i = 0; i < result.Length; i++)
                result[i] = Int32.Parse(num[i].ToString());

            int addTemp = 0;

            int[] intArytype = { 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5 };

            // Weights 2 to 9 then 2 to 5 multiply the first 12 digits; the products overwrite
            // result, but result[12] is untouched.
            for (int i = 0; i < 12; i++)
            {
                addTemp += (result[i] *= intArytype[i]);
            }

            // For example a sum of 150 gives 150 % 11 = 7, 11 − 7 = 4, 4 % 10 = 4, so the last
            // digit must be 4; a remainder of 1 needs 0 and a remainder of 0 needs 1.
            return (11 - addTemp % 11) % 10 == result[12];
            #endregion
        }
        /// <summary>
        /// Short codes "S", "L" and "K" go into query strings; long names "SKT", "LGT" and "SHOW"
        /// are for display and BellTransfer. The default case covers SHOW.
        /// </summary>
        string GetTelecomString(bool isLong)
        {
            switch(telecom_type)
            {
                case TELECOM_TYPE.SKT:
                {
                    if (isLong) return "SKT";
                    else return "S";
                }
                case TELECOM_TYPE.LGT:
                {
                    if (isLong) return "LGT";
                    else return "L";
                }
                default:
                {
                    if (isLong) return "SHOW";
                    else return "K";
                }
            }
        }
        /// <summary>
        /// Escapes a query value with Uri.EscapeDataString, treating null as empty; "a&amp;b"
        /// becomes "a%26b".
        /// </summary>
        private static string UrlValue(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }
        /// <summary>
        /// Carrier long name and the own number of the current type, joined by a space, as shown on
        /// the verification and option pages.
        /// </summary>
        string GetPhoneInfo()
        {
            string telecom_str = GetTelecomString(true);
            if (downType == DownloadType.Ring)
                return string.Format("{0} {1}", telecom_str, ringMyPhoneText.Text);
            else if (downType == DownloadType.Bell)
                return string.Format("{0} {1}", telecom_str, bellMyPhoneText.Text);
            else
                return string.Format("{0} {1}", telecom_str, livebellMyPhoneText.Text);
        }
        /// <summary>
        /// Fetches url, parses the XML reply and returns true only when the last nodeName element
        /// has Result 0. Nonzero results show the server Message; missing or unreadable replies
        /// show errorMessage. The parsed code is written to the ref errorCode, which callers pass
        /// as the field of the same name.
        /// </summary>
        bool GetHttpPage(object sender, string url, string nodeName, string errorMessage, ref int errorCode)
        {
            bool isDown = false;
            IntPtr pHeap = IntPtr.Zero;
            // Utils.GetPage gives back a pointer to the response text, which PtrToStringAuto
            // reads; a null result makes LoadXml fail and lands in the catch.
            Utils.GetPage(url, out pHeap);
            string readData = System.Runtime.InteropServices.Marshal.PtrToStringAuto(pHeap);
            XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();
                // With no XmlResolver the document does not fetch external resources such as a DTD
                // while loading.
                doc.XmlResolver = null;
                doc.LoadXml(readData);
                string sresult = string.Empty;
                string smessage = string.Empty;
                // When several nodeName elements exist the last one wins; a missing Result or
                // Message child throws and reaches the catch.
                foreach (XmlNode xn in doc.GetElementsByTagName(nodeName))
                {
                    sresult = xn.SelectSingleNode("Result").InnerText;
                    smessage = xn.SelectSingleNode("Message").InnerText;
                    // BellData is read only for a Bell with cable delivery, which is where
                    // BellTransfer needs it.
                    if (downType == DownloadType.Bell && cableType.IsChecked == true)
                    {
                        SongInfo.BellDownUrl = xn.SelectSingleNode("BellData").InnerText;
                    }
                }
                if (sresult.Equals(string.Empty))
                {
                    Utils.MessageBox(sender, errorMessage, "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
                }
                else
                {
                    // A non-numeric Result throws here and is reported with errorMessage.
                    errorCode = System.Convert.ToInt32(sresult);
                    if (errorCode.Equals(0))  // 성공
                    {
                        isDown = true;
                    }
                    else
                    {
                        Utils.MessageBox(sender, smessage, "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Information);
                        if (downType == DownloadType.Ring)
                        {
                            // A self Ring purchase answered with 8014 switches the dialog to the
                            // join pages; the caller still receives false and returns.
                            if (errorCode.Equals((int)ERROR_CODE.NO_RING_MEMBER) && isPresent == false)
                                JoinRingStep1(sender);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Utils.MessageBox(sender, errorMessage, "폰뮤직", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Warning);
            }
            finally
            {
                if (doc != null)
                    doc = null;
            }
            return isDown;
        }

        enum TELECOM_TYPE
        {
            SKT = 0,
            SHOW = 1,   // KT
            LGT = 2
        }
        enum CASH_TYPE
        {
            CASH = 0,
            POINT = 1
        }
        /// <summary>
        /// 8014 triggers the join flow in GetHttpPage; 8032, a wrong code, is compared as a literal
        /// in CertifyStep3.
        /// </summary>
        enum ERROR_CODE
        {
            NO_ERROR = 0,
            NO_RING_MEMBER = 8014,   // 통화연결음가입자가아님 
            NO_CERTYFY_NUMBER = 8032,
        }
        /// <summary>
        /// Pages of the dialog: SETTING steps for entry and options, CERTIFY steps for code
        /// request, entry and completion, and JOIN steps for the ringback service join.
        /// </summary>
        enum DOWNLOAD_STEP
        {
            SETTING_STEP1,
            SETTING_STEP2,
            SETTING_STEP3,
            CERTIFY_STEP1,
            CERTIFY_STEP2,
            CERTIFY_STEP3,
            JOIN_STEP1,
            JOIN_STEP2,
            JOIN_STEP3,
            JOIN_STEP4
        }

        /// <summary>
        /// Song data from songinfo.asp: preview URLs per type and carrier, the mybox ID for
        /// redownload, the BellData download URL, and per-carrier Part codes that drive
        /// SetComboSection, SetRingType and SetBellPoly.
        /// </summary>
        struct SONG_INFO
        {
            public string songID;
            public string myboxID;
            public string SKTLivebellUrl;
            public string SKTLivebellFrontUrl;
            public string SKTLivebellBackUrl;
            public string SHOWLivebellUrl;
            public string SHOWLivebellFrontUrl;
            public string SHOWLivebellBackUrl;
            public string RingUrl;
            public string Bell40Url;
            public string Bell64Url;
            public string BellDownUrl;

            public string SKTPart;
            public string ShowPart;
            public string LGTPart;
        }
        #region MediaPlayerControl

        // 듣기, 연주, 멈춤, 빨리가게 지원
        private void Play()
        {
            // Enables seeking, starts the slider animation and timer, plays, and flips the resume
            // and pause buttons.
            sliderPosition.IsEnabled = true;
            BeginTimer();
            bellPlayer.Play();
            resumeButton.IsEnabled = false;
            pauseButton.IsEnabled = true;
        }
        /// <summary>
        /// StopTimer snaps the slider to the player position before the buttons flip back.
        /// </summary>
        private void Pause()
        {
            StopTimer();
            bellPlayer.Pause();
            resumeButton.IsEnabled = true;
            pauseButton.IsEnabled = false;
        }
        /// <summary>
        /// Jumps 10 s ahead of the slider value: at 30000 ms the player goes to 40000 ms. The
        /// zero-length animation replaces the running one so the slider holds the new value.
        /// </summary>
        private void fowardButton_Click(object sender, RoutedEventArgs e)
        {
            sliderAni.Duration = TimeSpan.FromSeconds(0);
            sliderAni.From = sliderPosition.Value;
            bellPlayer.Position = TimeSpan.FromMilliseconds(sliderPosition.Value) + TimeSpan.FromSeconds(10);
            sliderPosition.Value = bellPlayer.Position.TotalMilliseconds;

            sliderAni.To = sliderPosition.Value;
            sliderPosition.BeginAnimation(Slider.ValueProperty, sliderAni);
        }

        /// <summary>
        /// Same as the forward button with 10 s back, measured from the slider value.
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            sliderAni.Duration = TimeSpan.FromSeconds(0);
            sliderAni.From = sliderPosition.Value;
            bellPlayer.Position = TimeSpan.FromMilliseconds(sliderPosition.Value) - TimeSpan.FromSeconds(10);
            sliderPosition.Value = bellPlayer.Position.TotalMilliseconds;

            sliderAni.To = sliderPosition.Value;
            sliderPosition.BeginAnimation(Slider.ValueProperty, sliderAni);
        }

        /// <summary>
        /// Shows the length as mm:ss, for example 95 s gives "01:35", and sets the slider range in
        /// milliseconds to match Position.TotalMilliseconds.
        /// </summary>
        private void bellPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            timeText.Text = string.Format("{0:00}:{1:00}", bellPlayer.NaturalDuration.TimeSpan.Minutes, bellPlayer.NaturalDuration.TimeSpan.Seconds);
            sliderPosition.SetRange(0, (int)bellPlayer.NaturalDuration.TimeSpan.TotalMilliseconds);
            sliderPosition.IsEnabled = true;
        }

        // Player에서 음악의 재생이 끌날 때 발생하는 이벤트 처리 핸들러
        private void bellPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Resets the controls so resume can restart playback.
            sliderPosition.IsEnabled = false;
            pauseButton.IsEnabled = false;
            resumeButton.IsEnabled = true;
            StopTimer();
            bellPlayer.Stop();
        }

        /// <summary>
        /// Clears the held animation so it cannot override the user's value, then seeks the player
        /// to the slider position.
        /// </summary>
        private void sliderPositionChanged(object sender, StoreUI_ko_KR.Video.ModeChangedEventArgs args)
        {
            sliderPosition.BeginAnimation(Slider.ValueProperty, null);
            bellPlayer.Position = sliderPosition.GetPos();
        }

        #region TimeControl

        /// <summary>
        /// Animates the slider 1000 ms ahead over one 0.2 s tick and holds the end value;
        /// timer_Tick then keeps re-aiming it.
        /// </summary>
        private void BeginTimer()
        {
            timer.Start();
            // 경과시간 Animation 시작
            sliderAni.Duration = timer.Interval;
            sliderAni.From = sliderPosition.Value;
            sliderAni.To = sliderPosition.Value + TimeSpan.FromSeconds(1).TotalMilliseconds;
            sliderAni.FillBehavior = FillBehavior.HoldEnd;
            sliderPosition.BeginAnimation(Slider.ValueProperty, sliderAni);
        }

        /// <summary>
        /// Removing the animation first lets the direct Value assignment take effect, so the slider
        /// stops at the player's real position.
        /// </summary>
        private void StopTimer()
        {
            timer.Stop();
            // Animation 정지
            sliderPosition.BeginAnimation(Slider.ValueProperty, null);
            // 정지한 시점으로 TimeControl 고정
            sliderPosition.Value = bellPlayer.Position.TotalMilliseconds;
        }

        // Timer가 Tick 수행할 시 호출한 이벤트 핸들러
        void timer_Tick(object sender, EventArgs e)
        {
            // Animation 설정
            sliderAni.Duration = timer.Interval;
            // Each tick aims the slider at the player position plus 1000 ms, starting from its
            // current value: at 5000 ms it animates toward 6000 ms over 0.2 s, so the slider runs
            // up to about a second ahead of the audio.
            sliderAni.From = sliderPosition.Value;
            sliderAni.To = bellPlayer.Position.TotalMilliseconds + TimeSpan.FromSeconds(1).TotalMilliseconds;
            sliderPosition.BeginAnimation(Slider.ValueProperty, sliderAni);
            // 시간표시 설정
            timeText.Text = string.Format("{0:00}:{1:00}", bellPlayer.Position.Minutes, bellPlayer.Position.Seconds);
        }
        #endregion

        #endregion
        /// <summary>
        /// Reacts only after the carrier data is bound and never for a redownload, and only for the
        /// combo of the current type. It maps the item text to telecom_type and applies that
        /// carrier's Part code to the section, length or quality choice.
        /// </summary>
        private void Telecom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isTelecomBinding && !isReDownload)
            {
                ComboBox cBox = sender as ComboBox;
                if (downType == DownloadType.LiveBell)
                {
                    if (!cBox.Equals(comboLBTelecom)) return;
                }
                else if (downType == DownloadType.Ring)
                {
                    if (!cBox.Equals(comboRTelecom)) return;
                }
                else
                {
                    if (!cBox.Equals(comboBTelecom)) return;
                }
                string telecom = (cBox.SelectedItem as ComboBoxItem).Content.ToString();
                if (telecom.Equals("SKT"))
                {
                    telecom_type = TELECOM_TYPE.SKT;
                    if (downType == DownloadType.LiveBell)
                    {
                        SetComboSection(SongInfo.SKTPart);
                    }
                    else if (downType == DownloadType.Ring)
                    {
                        SetRingType(SongInfo.SKTPart);
                    }
                    else
                    {
                        SetBellPoly(SongInfo.SKTPart);
                    }
                }
                else if (telecom.Equals("SHOW"))
                {
                    telecom_type = TELECOM_TYPE.SHOW;
                    if (downType == DownloadType.LiveBell)
                    {
                        SetComboSection(SongInfo.ShowPart);
                    }
                    else if (downType == DownloadType.Ring)
                    {
                        SetRingType(SongInfo.ShowPart);
                    }
                    else
                    {
                        SetBellPoly(SongInfo.ShowPart);
                    }
                }
                else
                {
                    // Any text other than SKT or SHOW counts as LGT; for a live bell only
                    // telecom_type changes.
                    telecom_type = TELECOM_TYPE.LGT;
                    if (downType == DownloadType.Ring)
                    {
                        SetRingType(SongInfo.LGTPart);
                    }
                    else if (downType == DownloadType.Bell)
                    {
                        SetBellPoly(SongInfo.LGTPart);
                    }
                }

            }
        }
        /// <summary>
        /// Fills ComboDay with rows "01" to "31", using the same text for display and value.
        /// </summary>
        private void ComboDay_Loaded(object sender, RoutedEventArgs e)
        {
            DataTable dt = new DataTable();
            try
            {
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("Value", typeof(string));
                for (int i = 1; i < 32; i++)
                {
                    DataRow sampleRow = dt.NewRow();
                    sampleRow["Name"] = string.Format("{0:00}", i);
                    sampleRow["Value"] = string.Format("{0:00}", i);
                    dt.Rows.InsertAt(sampleRow, i);
                }
            }
            finally
            {
                if (dt != null) ((IDisposable)dt).Dispose();
            }
            ComboDay.DataContext = dt.DefaultView;
            ComboDay.DisplayMemberPath = dt.Columns["Name"].ToString();
            ComboDay.SelectedValuePath = dt.Columns["Value"].ToString();
            // Index 1 selects "02".
            ComboDay.SelectedIndex = 1;
        }
        /// <summary>
        /// Part code: "3" enables both lengths with long checked, "2" long only, "1" short only,
        /// "0" neither; other values leave the buttons as they are.
        /// </summary>
        private void SetRingType(string value)
        {
            switch (value)
            {
                case "3":
                    longType.IsEnabled = true;
                    longType.IsChecked = true;
                    shortType.IsEnabled = true;
                    break;
                case "2":
                    longType.IsEnabled = true;
                    longType.IsChecked = true;
                    shortType.IsEnabled = false;
                    break;
                case "1":
                    longType.IsEnabled = false;
                    shortType.IsEnabled = true;
                    shortType.IsChecked = true;
                    break;
                case "0":
                    longType.IsEnabled = false;
                    shortType.IsEnabled = false;
                    break;
            }
        }
        /// <summary>
        /// Same codes as SetRingType, applied to poly64 and poly40: "3" both with 64 selected, "2"
        /// 64 only, "1" 40 only, "0" neither.
        /// </summary>
        private void SetBellPoly(string value)
        {
            switch (value)
            {
                case "3":
                    poly64.IsEnabled = true;
                    poly64.IsSelected = true;
                    poly40.IsEnabled = true;
                    break;
                case "2":
                    poly64.IsEnabled = true;
                    poly64.IsSelected = true;
                    poly40.IsEnabled = false;
                    break;
                case "1":
                    poly64.IsEnabled = false;
                    poly40.IsEnabled = true;
                    poly40.IsSelected = true;
                    break;
                case "0":
                    poly64.IsEnabled = false;
                    poly40.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// The code reads as a bit set with 1 for H, 2 for F and 4 for B: "5" = 4 + 1 enables H and
        /// B and disables F. The first enabled item in H, F, B order is selected.
        /// </summary>
        private void SetComboSection(string value)
        {
            // Clearing the selection first means a "0" or unknown code leaves nothing selected.
            comboSection.SelectedIndex = -1;
            switch (value)
            {
                case "7":
                    comboSectionH.IsEnabled = true;
                    comboSectionF.IsEnabled = true;
                    comboSectionB.IsEnabled = true;
                    comboSectionH.IsSelected = true;
                    break;
                case "6":
                    comboSectionH.IsEnabled = false;
                    comboSectionF.IsEnabled = true;
                    comboSectionB.IsEnabled = true;
                    comboSectionF.IsSelected = true;
                    break;
                case "5":
                    comboSectionH.IsEnabled = true;
                    comboSectionF.IsEnabled = false;
                    comboSectionB.IsEnabled = true;
                    comboSectionH.IsSelected = true;
                    break;
                case "4":
                    comboSectionH.IsEnabled = false;
                    comboSectionF.IsEnabled = false;
                    comboSectionB.IsEnabled = true;
                    comboSectionB.IsSelected = true;
                    break;
                case "3":
                    comboSectionH.IsEnabled = true;
                    comboSectionF.IsEnabled = true;
                    comboSectionB.IsEnabled = false;
                    comboSectionH.IsSelected = true;
                    break;
                case "2":
                    comboSectionH.IsEnabled = false;
                    comboSectionF.IsEnabled = true;
                    comboSectionB.IsEnabled = false;
                    comboSectionF.IsSelected = true;
                    break;
                case "1":
                    comboSectionH.IsEnabled = true;
                    comboSectionF.IsEnabled = false;
                    comboSectionB.IsEnabled = false;
                    comboSectionH.IsSelected = true;
                    break;
                case "0":
                    comboSectionH.IsEnabled = false;
                    comboSectionF.IsEnabled = false;
                    comboSectionB.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Swaps the live bell preview to the selected section (0 full, 1 front, 2 back) and
        /// restarts playback; a null URL keeps the current source.
        /// </summary>
        private void comboSection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isPlayerBinding || !isTelecomBinding) return;
            Pause();
            ComboBox cBox = sender as ComboBox;
            if (cBox.SelectedIndex == 0)
            {
                // SHOW uses its own URLs; every other carrier, LGT included, uses the SKT URLs.
                if (telecom_type == TELECOM_TYPE.SHOW)
                {
                    if (SongInfo.SHOWLivebellUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SHOWLivebellUrl);
                }
                else
                {
                    if (SongInfo.SKTLivebellUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SKTLivebellUrl);
                }
            }
            else if (cBox.SelectedIndex == 1)
            {
                if (telecom_type == TELECOM_TYPE.SHOW)
                {
                    if (SongInfo.SHOWLivebellFrontUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SHOWLivebellFrontUrl);
                }
                else
                {
                    if (SongInfo.SKTLivebellFrontUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SKTLivebellFrontUrl);
                }
            }
            else if (cBox.SelectedIndex == 2)
            {
                if (telecom_type == TELECOM_TYPE.SHOW)
                {
                    if (SongInfo.SHOWLivebellBackUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SHOWLivebellBackUrl);
                }
                else
                {
                    if (SongInfo.SKTLivebellBackUrl != null)
                        bellPlayer.Source = new System.Uri(SongInfo.SKTLivebellBackUrl);
                }
            }
            Play();
        }
        /// <summary>
        /// Switches the bell preview between the 64 and 40 quality files and restarts playback.
        /// </summary>
        private void comboPoly_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isPlayerBinding || !isTelecomBinding) return;
            Pause();
            if (poly64.IsSelected)
                bellPlayer.Source = new System.Uri(SongInfo.Bell64Url);
            else
                bellPlayer.Source = new System.Uri(SongInfo.Bell40Url);
            Play();
        }
        /// <summary>
        /// Enter acts like OK; the control is passed as sender and the event args are null.
        /// </summary>
        void PhoneMusicControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                btnOk_Click(sender, null);
        }
        private void resumeButton_Click(object sender, RoutedEventArgs e)
        {
            Play();
        }

        private void pauseButton_Click(object sender, RoutedEventArgs e)
        {
            Pause();
        }

        /// <summary>
        /// Single entry for every page: the process method of the current type reads down_step to
        /// decide what this click does.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (downType == DownloadType.LiveBell)
            {
                LiveBellProcess(sender);
            }
            else if (downType == DownloadType.Ring)
            {
                RingProcess(sender);
            }
            else
            {
                BellProcess(sender);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            subFrame.Close();
        }

        /// <summary>
        /// Shown only on the first page, since SetStep2 hides the mode buttons; it relays the page
        /// for a gift.
        /// </summary>
        private void btnPresent_Click(object sender, RoutedEventArgs e)
        {
            SetDownMode(downType, true);
        }

        /// <summary>
        /// Relays the page back to a self purchase.
        /// </summary>
        private void btnMyphone_Click(object sender, RoutedEventArgs e)
        {
            SetDownMode(downType, false);
        }

        /// <summary>
        /// Opens the cash and point page through the owner, then closes the dialog in either case.
        /// </summary>
        private void btnChargeCash_Click(object sender, RoutedEventArgs e)
        {
            if (_owner != null)
                Utils.GoToPageItem(_owner, StoreUITemplate.XAML_DOMAIN + (Properties.Resources.PAGE_MEMBER_CASHPOINT), GoPageType.SecurePage, "N");
            subFrame.Close();
        }

        /// <summary>
        /// Resend-code link: sends a code with the current down_step rules and disables the link
        /// once the send succeeds.
        /// </summary>
        private void Run_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Run run = sender as Run;
            if (run.IsEnabled)
            {
                if (!GetCertifyNumber(sender)) return;
                run.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reads carrier availability and Part codes from the song XML for the current type's
        /// combo, then disables unavailable carriers and selects one. If the XML has no nodes, all
        /// three stay available.
        /// </summary>
        private void Telecom_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ComboBox cBox = sender as ComboBox;
            if (downType == DownloadType.LiveBell)
            {
                if (!cBox.Equals(comboLBTelecom)) return;
            }
            else if (downType == DownloadType.Ring)
            {
                if (!cBox.Equals(comboRTelecom)) return;
            }
            else
            {
                if (!cBox.Equals(comboBTelecom)) return;
            }

            ICollection items = e.NewValue as ICollection;
            string sk = "1", kt = "1", lgt = "1";
            foreach (XmlNode xn in items)
            {
                sk = xn.SelectSingleNode("SKT").InnerText;
                kt = xn.SelectSingleNode("SHOW").InnerText;
                lgt = xn.SelectSingleNode("LGT").InnerText;
                SongInfo.SKTPart = xn.SelectSingleNode("SKTPART").InnerText;
                SongInfo.ShowPart = xn.SelectSingleNode("SHOWPART").InnerText;
                SongInfo.LGTPart = xn.SelectSingleNode("LGTPART").InnerText;
            }
            // Set before selecting, so the SelectionChanged raised below runs
            // Telecom_SelectionChanged's logic.
            isTelecomBinding = true;
            // SKT and SHOW items are selected whenever available, so in a single-selection combo
            // the later one in item order ends selected; LGT is selected only if nothing is
            // selected when it is visited.
            foreach (ComboBoxItem cb in cBox.Items)
            {
                if (cb.Content.Equals("SKT"))
                {
                    if (sk.Equals("0")) cb.IsEnabled = false;
                    else cb.IsSelected = true;
                }
                if (cb.Content.Equals("SHOW"))  // KT
                {
                    if (kt.Equals("0")) cb.IsEnabled = false;
                    else cb.IsSelected = true;
                }
                if (cb.Content.Equals("LGT"))
                {
                    if (lgt.Equals("0")) cb.IsEnabled = false;
                    else
                    {
                        if (cBox.SelectedIndex == -1) 
                            cb.IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// A zero cash balance switches the payment choice to points.
        /// </summary>
        private void txtCash_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ICollection items = e.NewValue as ICollection;
            foreach (XmlNode xn in items)
            {
                if (xn.SelectSingleNode("Cash").InnerText.Equals("0"))
                    pointRadio.IsChecked = true;
            }
        }
        /// <summary>
        /// Stores the song ID and preview URLs for the current type. Ring starts playing at once
        /// and a bell redownload plays the 64 file; live bells and other bells wait for a section
        /// or quality selection.
        /// </summary>
        private void bellPlayer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ICollection items = e.NewValue as ICollection;
            foreach (XmlNode xn in items)
            {
                SongInfo.songID = xn.SelectSingleNode("SongUid").InnerText;
                if (downType == DownloadType.LiveBell)
                {
                    SongInfo.SKTLivebellUrl = xn.SelectSingleNode("SKTLivebellUrl").InnerText;
                    SongInfo.SKTLivebellFrontUrl = xn.SelectSingleNode("SKTLivebellFrontUrl").InnerText;
                    SongInfo.SKTLivebellBackUrl = xn.SelectSingleNode("SKTLivebellBackUrl").InnerText;

                    SongInfo.SHOWLivebellUrl = xn.SelectSingleNode("SHOWLivebellUrl").InnerText;
                    SongInfo.SHOWLivebellFrontUrl = xn.SelectSingleNode("SHOWLivebellFrontUrl").InnerText;
                    SongInfo.SHOWLivebellBackUrl = xn.SelectSingleNode("SHOWLivebellBackUrl").InnerText;
                }
                else if (downType == DownloadType.Ring)
                {
                    SongInfo.RingUrl = xn.SelectSingleNode("RingUrl").InnerText;
                    bellPlayer.Source = new System.Uri(SongInfo.RingUrl);
                    Play();
                }
                else
                {
                    SongInfo.Bell40Url = xn.SelectSingleNode("Bell40Url").InnerText;
                    SongInfo.Bell64Url = xn.SelectSingleNode("Bell64Url").InnerText;
                    if (isReDownload)
                    {
                        bellPlayer.Source = new System.Uri(SongInfo.Bell64Url);
                        Play();
                    }
                }
            }
            // Set last, so section and quality selections made before the URLs exist do not try to
            // play.
            isPlayerBinding = true;
        }
        /// <summary>
        /// Fills the bell own-phone box; the redownload constructor uses it because that flow runs
        /// as a Bell.
        /// </summary>
        public void SetPhonenumber(string phonenumber)
        {
            bellMyPhoneText.Text = phonenumber;
        }
    }
}
