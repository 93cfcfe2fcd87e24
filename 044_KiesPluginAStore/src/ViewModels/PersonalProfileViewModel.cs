/*
 * Backs a profile page. It receives a MemberProfile model when its own load request completes,
 * exposes the model for binding, and turns user commands into navigation, popups or server jobs.
 * OnModelLoaded copies one of the profile's easy-buy strings into a backing flag, chosen by
 * Manager.CurrentGALSAREN. Both card setting commands lead to EditCreditCardInfo, which opens the
 * card setting popup with this view model attached. Deleting the easy-buy setting runs through a
 * confirmation popup, a DeleteEasyBuySetting job and the CheckResetEasyBuySetting callback, which
 * share _isEasyBuySettingDeleteClick.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.MVVM;
using System.Xml.Linq;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class PersonalProfileViewModel : PageViewModelBase
    {
        /// <summary>
        /// Each command field is created on the first getter access and then reused, so bindings
        /// get the same instance on every read.
        /// </summary>
        RelayCommand _moveProfileModifyCommand;
        RelayCommand _creditCardSettingCommand;
        RelayCommand _editCreditCardSettingCommand;
        RelayCommand _easyBuySettingDeleteCommand;
        RelayCommand _prePaidCardSettingCommand;
        /// <summary>
        /// Set through the MemberProfile property so bindings get a change notification; it stays
        /// null until a matching profile load completes.
        /// </summary>
        private MemberProfile _memberProfile = null;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel = null;

        /// <summary>
        /// These backing flags are filled from the profile strings by bool.TryParse in
        /// OnModelLoaded; a string that does not parse as a boolean yields false.
        /// </summary>
        private bool _isEasyBuySetting = false;    //2012/02/22 이지바이 설정 추가
        private bool _isEasyBuyPrePaidSetting = false;    //2014/07/30 선결제 이지바이 설정 추가
        /// <summary>
        /// Raised once a delete job is accepted and lowered in the callback's finally block, so
        /// while it is set the delete command returns at once.
        /// </summary>
        private bool _isEasyBuySettingDeleteClick = false;   //2012/03/14 이지바이 설정 해제 버튼 중복클릭 방지

        #region commands
        public ICommand MoveProfileModifyCommand
        {
            get
            {
                return _moveProfileModifyCommand ?? (_moveProfileModifyCommand = new RelayCommand(
                                                    param => this.OnMoveProfileModify(param)));
            }
        }

        public ICommand CreditCardSettingCommand
        {
            get
            {
                return _creditCardSettingCommand ?? (_creditCardSettingCommand = new RelayCommand(
                                                     param => this.OnCreditCardSetting(param)));
            }
        }

        //팝업서비스에서 신용카드/이지바이 설정/재설정/수정 통합으로 페이지와 팝업 연결하는 정보가 두개로 분리되어
        //신용카드와 이지바이 설정을 통합하여 한개의 정보로 연결하도록 수정
        public ICommand EditCreditCardSettingCommand
        {
            get
            {
                return _editCreditCardSettingCommand ?? (_editCreditCardSettingCommand = new RelayCommand(
                                                        param => this.OnEditCreditCardSetting(param)));
            }
        }
        
        //2012/03/14 이지바이 버튼 탭 PD변경 및 설정해지 기능으로 변경으로 인한 설정 해지
        public ICommand EasyBuySettingDeleteCommand
        {
            get
            {
                return _easyBuySettingDeleteCommand ?? (_easyBuySettingDeleteCommand = new RelayCommand(
                                                        param => this.OnEasyBuySettingDelete(param)));
            }
        }

        //2014/07/30 통신사 선결제 이지바이 설정 명령
        public ICommand PrePaidCardSettingCommand
        {
            get
            {
                return _prePaidCardSettingCommand ?? (_prePaidCardSettingCommand = new RelayCommand(
                                                     param => this.OnPrePaidCardSetting(param)));
            }
        }
        #endregion

        #region properties
        public MemberProfile MemberProfile
        {
            get { return _memberProfile; }
            set
            {
                _memberProfile = value;
                this.OnPropertyChanged("MemberProfile");
            }
        }

        /// <summary>
        /// Each read builds a new MyPageMenuControlViewModel from PersonalizeInfo.PersonalProfile,
        /// so the field only holds the one from the latest read.
        /// </summary>
        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PersonalProfile);
                return _myPageMenuControlViewModel;
            }
        }

        public bool IsEasyBuySetting    //2012/02/22
        {
            get { return _isEasyBuySetting; }
            set
            {
                    // Writes "true" or "false" into the profile and raises the change for
                    // MemberProfile, not for this property; MemberProfile must already be set
                    // because it is dereferenced directly.
                    MemberProfile.EasyBuyYN = value ? "true" : "false";
                    this.OnPropertyChanged("MemberProfile");
            }
        }
		//2014/07/30 선결제 이지바이 여부
        public bool IsEasyBuyPrePaidSetting
        {
            get { return _isEasyBuyPrePaidSetting; }
            set
            {
                // Same pattern as IsEasyBuySetting, but it writes the PpcYN string of the profile.
                MemberProfile.PpcYN = value ? "true" : "false";
                this.OnPropertyChanged("MemberProfile");
            }
        }
        #endregion

        /// <summary>
        /// Keeps the request arguments in the base class field; the page title goes to the base
        /// constructor.
        /// </summary>
        public PersonalProfileViewModel(AStoreRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only the memberProfile response that carries this page's own request ID is handled;
            // any other response skips this handler, including the base call.
            if (e.ServiceType == AStoreServiceRequest.memberProfile && e.RequestID == this._requestID)
            {
                // A missing model or one of another type shows the network error popup instead of
                // updating the page.
                if (e.Model != null && e.Model is MemberProfile)
                {
                    MemberProfile = e.Model as MemberProfile;
                    //2013.09.03 Easybuy 프로퍼티 바인딩 변경
                    if (Manager.CurrentGALSAREN == "460")
                    {
                        // When CurrentGALSAREN equals "460", only PpcYN is parsed, so
                        // _isEasyBuySetting keeps its earlier value.
                        bool.TryParse(MemberProfile.PpcYN, out _isEasyBuyPrePaidSetting);
                    }
                    else
                    {
                    // In every other case only EasyBuyYN is parsed, and the prepaid flag is left
                    // as it was.
                    bool.TryParse(MemberProfile.EasyBuyYN, out _isEasyBuySetting);
                }
                }
                else
                {
                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                }
                // The base handler runs for every matching response, whether or not the model
                // could be used.
                base.OnModelLoaded(sender, e);
            }
        }

        private void OnMoveProfileModify(object param)
        {
            // Navigation happens only when the command parameter is a MemberProfile; any other
            // parameter is ignored without a message.
            MemberProfile memProf = param as MemberProfile;
            if (memProf != null)
            {
                DoJob(AStoreManagerJob.NavigateProfileModify, new MemberProfileModifyArgs(memProf));
            }
        }

        //2012/02/22
        private void OnCreditCardSetting(object param)
        {
            // The parameter should be the payment page URI string; a null, empty or non-string
            // parameter is logged and shows the network error popup.
            string pgURI = param as string;

            if (!String.IsNullOrEmpty(pgURI))
            {
                EditCreditCardInfo(pgURI);
            }
            else
            {
                AStoreLogger.Error("PG Uri is Null or Empty.");
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        //2012/02/22
        private void OnEditCreditCardSetting(object param)
        {
            // Same checks as OnCreditCardSetting; both commands end in EditCreditCardInfo with the
            // same URI.
            string pgURI = param as string;

            if (!String.IsNullOrEmpty(pgURI))
            {
                EditCreditCardInfo(pgURI);
            }
            else
            {
                AStoreLogger.Error("PG Uri is Null or Empty.");
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        //2012/03/14 이지바이 해지 기능 Event Handler
        private void OnEasyBuySettingDelete(object param)
        {
            //2012/03/14 이지바이 설정 해지 중복 클릭 방지 플래그 체크
            if (_isEasyBuySettingDeleteClick) return;

            //2013.9.4 ok/cancel 버튼 팝업으로 이지바이 바인딩설정 할 수 있도록 수정
            OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmDeleteEasyBuy,
            (result) =>
            {
                // The job starts only on Yes; any other answer closes the popup and changes
                // nothing.
                if (result == MessageBoxResult.Yes)
                {
                    // DoJob gets CheckResetEasyBuySetting as the callback for the server reply,
                    // and the repeat-click flag is set only when the job result is RequestOK.
                    AStoreJobResultArgs args = DoJob(AStoreManagerJob.DeleteEasyBuySetting, new AStoreRequestArgs(), CheckResetEasyBuySetting);       //2012/03/14 해지 Process Job
                    if (args.JobResult == AStoreJobResult.RequestOK)
                    {
                        _isEasyBuySettingDeleteClick = true;
                    }
                }
            });
        }

        //2012/03/14 이지바이 Reset후 반환된 resultCode에 따라 설정을 재조작함
        private void CheckResetEasyBuySetting(int requestID, XDocument xDoc)
        {
            // Stays empty until parsed, so the default branch can log exactly what was read.
            string resultCode = string.Empty;
            try
            {
                // A resultCode of "0" clears the setting through IsEasyBuySetting, which writes
                // "false" to EasyBuyYN; any other code is logged and leaves the profile unchanged.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    //성공
                    case "0":
                        IsEasyBuySetting = false;
                        break;

                    default:
                        AStoreLogger.Error(String.Format("[PersonalProfileViewModel] An unhandled resultCode for deleteEasyBuySetting.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from reading the reply document are logged and not rethrown.
                AStoreLogger.Error("[PersonalProfileViewModel] An exception has occurred while process CheckResetEasyBuySetting()!", ex);
            }
            finally
            {
                // The flag is cleared in finally, so another delete can be requested after any
                // outcome, including an exception.
                _isEasyBuySettingDeleteClick = false;
            }
        }       

        private void EditCreditCardInfo(string pgUri)
        {
            try
            {
                //ARM PG에서 다중 Shop설정 등록방식을 위하여 티켓 추가
                if ("1".Equals(Kies.Plugin.AStore.Models.CommonResource.StoreCommon.PGType))
                {
                    // The ticket is built only when PGType is "1": the first 52 characters of the
                    // session cookie value and ShopID go to AStoreCryptoUtil.GetPhrase. The result
                    // is appended with "&", so the URI must already carry a query string. A cookie
                    // shorter than 52 characters makes Substring throw, and the catch below
                    // handles it.
                    string ticket = (AStoreCryptoUtil.GetPhrase(Manager.WebDataEngine.SessionCookie.Value.Substring(0, 52), Kies.Plugin.AStore.Models.CommonResource.StoreCommon.ShopID));
                    pgUri = pgUri + "&ticket=" + ticket;
                }

                AStoreUrlArgs args = new AStoreUrlArgs(pgUri);
                // Passes a reference to this view model to the popup through args.MemberProfileVM.
                args.MemberProfileVM = this;
                //신용카드/간편결제/통신사 결제 통합 결제페이지 .MVC 페이지를 WebBrowserPopupControl로 처리합니다.
                //기존 팝업제어처럼 PageViewModel에서 Popup서비스를 이용하면 서비스 요청 화면이 저장되지 않기 때문에(팝업 사용시 Stack으로 관리되지 않고 PopUpState Instance Field로 관리 됨)
                //정보제공을 위한 PageViewModel과 Popup을 이용하여 처리해야 하는 PageViewModel을 구분하여 처리하여야 합니다.
                Popup(PopupName.CardSetting, args);
            }
            catch (Exception ex)
            {
                // Any failure, including building the ticket, is only logged; no popup opens and
                // the user sees no message.
                AStoreLogger.Error(String.Format("{0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        private void OnPrePaidCardSetting(object param)
        {
            // Opens the prepaid card setting popup through Manager with a null payload, and hands
            // this view model over in TempRefPersonalProfileVM.
            AStoreObjectArgs argObj = new AStoreObjectArgs(null);
            argObj.TempRefPersonalProfileVM = this;

            Manager.Popup(PopupName.PrePaidCardSetting, argObj);
        }
    }
}
