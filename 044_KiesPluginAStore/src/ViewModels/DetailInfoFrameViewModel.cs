using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Windows.Controls;
using System.Web;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Application - 상품 상세 - 화면내 프레임 메인 ViewModel
    /// </summary>
    public partial class DetailInfoFrameViewModel : PageViewModelBase
    {
        #region Private Property Member

        /// <summary>
        /// 아체크의 정보가 있는지 여부 체크 플래그
        /// </summary>
        private bool _isEventYn;

        /// <summary>
        /// 디바이스 연결 여부 - true : 연결, false : 미연결
        /// </summary>
        private bool _deviceConnectFlag;

        /// <summary>
        /// 판매자정보 보기 활성화 여부 - true : 활성화, false : 비활성화
        /// </summary>
        private bool _isSellerMoreInfo;

        /// <summary>
        /// 상품 상세 데이터의 모든 리스폰스를 받았는지 여부 체크 플래그
        /// </summary>
        private bool _isDetailReceived;

        /// <summary>
        /// 연령제한 아이콘 표시 활성화 여부 - true : 활성화, false : 비활성화
        /// </summary>
        private bool _isAgeLimitIcon;

        /// <summary>
        /// 추천이유 활성화 여부 - true : 활성화, false : 비활성화
        /// </summary>
        private bool _isRecommendReason;

        /// <summary>
        /// 상품상세 Type
        /// </summary>
        private AStoreDetailViewType _detailViewPeriodType;

        /// <summary>
        /// Product 데이터
        /// </summary>
        private Product _product;

        /// <summary>
        /// TermPrice Collection
        /// </summary>
        private ObservableCollection<TermPrice> _termPriceList;

        /// <summary>
        /// 상품상세에 표출될 태그리스트
        /// </summary>
        private ObservableCollection<Tag> _tagList;

        /// <summary>
        /// 설명 탭의 ViewModel
        /// </summary>
        private DetailTabDescriptionViewModel _descriptionViewModel;

        /// <summary>
        /// 스크린무비 탭의 ViewModel
        /// </summary>
        private DetailTabScreenMovieViewModel _screenMovieViewModel;

        /// <summary>
        /// 스크린샷 탭의 ViewModel
        /// </summary>
        private DetailTabScreenShotViewModel _screenShotViewModel;

        /// <summary>
        /// 상품평 탭의 ViewModel
        /// </summary>
        private DetailTabCommentsViewModel _commentsViewModel;

        /// <summary>
        /// 아체크 탭의 ViewModel
        /// </summary>
        private DetailTabEventViewModel _eventViewModel;

        /// <summary>
        /// 관련앱 탭의 ViewModel
        /// </summary>
        private DetailTabRelatedAppsViewModel _relatedAppsViewModel;

        /// <summary>
        /// 친구에게 추천하기 Command
        /// </summary>
        private RelayCommand _openEmailRecommandLayerCommand;

        /// <summary>
        /// 자세히 보기 Command
        /// </summary>
        private RelayCommand _moreProductCommand;

        /// <summary>
        /// 호환 OS Command
        /// </summary>
        private RelayCommand _compatibleOSCommand;

        /// <summary>
        /// Expand&amp;Play 설명 Command
        /// </summary>
        private RelayCommand _aboutTnPCommnad;

        /// <summary>
        /// QrCode 전송 Command
        /// </summary>
        private RelayCommand _makeQrCodeCommand;

        /// <summary>
        /// 나머지 버튼 항목 선택 Command
        /// </summary>
        private RelayCommand _moreToolSelectCommand;

        /// <summary>
        /// 태그 선택 Command
        /// </summary>
        private RelayCommand _selectTagCommand;

        /// <summary>
        /// 판매자 정보 Command
        /// </summary>
        private RelayCommand _sellerInformationCommand;

        #endregion

        #region Private Field

        /// <summary>
        /// DataProperty - 사용가능 단말 구분 적용 여부
        /// </summary>
        private string _availableDeviceDP = string.Empty;

        /// <summary>
        /// DataProperty - 적용된 연령제한 값
        /// </summary>
        private string _ageLimitDP = string.Empty;

        /// <summary>
        /// DataProperty - 적용된 OS 호환 여부
        /// </summary>
        private string _osCompatibleStr = string.Empty;

        /// <summary>
        /// DataProperty - 연령제한 아이콘 URL
        /// </summary>
        private string _ageLimitIcon = string.Empty;

        /// <summary>
        /// DataProperty - 상품 상세 GradeImgUrl
        /// </summary>
        private string _contentGradeImgUrl = string.Empty;

        /// <summary>
        /// DataProperty - 재요청 시 추천 이유 보관
        /// </summary>
        private string _tempReasonType = string.Empty;

        /// <summary>
        /// Data Property - 무료체험 기간
        /// </summary>
        private string _tryTerm = string.Empty;

        /// <summary>
        /// Data Property - 나머지 버튼 임시 index
        /// </summary>
        private int _moreToolIndex = -1;

        /// <summary>
        /// DataProperty - 상품 2차 카테고리
        /// </summary>
        private Visibility _category2Visibility = Visibility.Collapsed;

        /// <summary>
        /// Data Property - 페이스북 EXPOSE 여부
        /// </summary>
        private Visibility _facebookVisibility = Visibility.Collapsed;

        /// <summary>
        /// Data Property - 트위터 EXPOSE 여부
        /// </summary>
        private Visibility _twitterVisiblity = Visibility.Collapsed;

        /// <summary>
        /// Data Property - 적용되는 OS 표시 여부
        /// </summary>
        private Visibility _compatibleOSVisiblity = Visibility.Collapsed;

        /// <summary>
        /// Data Property - 이용 등급 아이콘 테두리 Visible 여부
        /// </summary>
        private Visibility _gradeImgBorderVisibility = Visibility.Collapsed;

        /// <summary>
        /// Data Property - 19+ Restricted Age Visibility
        /// </summary>
        private Visibility _restrictedAgeVisiblity = Visibility.Collapsed;

        #endregion

        #region Public Property Member

        /// <summary>
        /// 상세화면의 하단을 채우는 상품 리스트에 대한 ViewModel
        /// </summary>
        public DetailProductListViewModel DetailProductListVM { get; private set; }

        /// <summary>
        /// 상세화면의 탭에서 상단에 셀렉트될 설명 탭의 ViewModel
        /// </summary>
        public DetailTabDescriptionViewModel DescriptionViewModel
        {
            get { return this._descriptionViewModel; }
            set
            {
                this._descriptionViewModel = value;
                this.OnPropertyChanged("DescriptionViewModel");
            }
        }

        /// <summary>
        /// 상세화면의 탭에서 스크린샷 탭의 ViewModel
        /// </summary>
        public DetailTabScreenShotViewModel ScreenShotViewModel
        {
            get { return this._screenShotViewModel; }
            set
            {
                this._screenShotViewModel = value;
                this.OnPropertyChanged("ScreenShotViewModel");
            }
        }

        /// <summary>
        /// 상세화면의 탭에서 스크린무비 탭의 ViewModel
        /// </summary>
        public DetailTabScreenMovieViewModel ScreenMovieViewModel
        {
            get { return this._screenMovieViewModel; }
            set
            {
                this._screenMovieViewModel = value;
                this.OnPropertyChanged("ScreenMovieViewModel");
            }
        }

        /// <summary>
        /// 상세화면의 탭에서 상품평 탭의 ViewModel
        /// </summary>
        public DetailTabCommentsViewModel CommentsViewModel
        {
            get { return this._commentsViewModel; }
            set
            {
                this._commentsViewModel = value;
                this.OnPropertyChanged("CommentsViewModel");
            }
        }

        /// <summary>
        /// [Optional]상세화면의 탭에서 아체크 탭의 ViewModel - 아체크 서비스 표출이 되는 경우 추가로 생성됨.
        /// </summary>
        public DetailTabEventViewModel EventViewModel
        {
            get { return this._eventViewModel; }
            set
            {
                this._eventViewModel = value;
                this.OnPropertyChanged("EventViewModel");
            }
        }

        /// <summary>
        /// 상세화면의 탭에서 관련앱 탭의 ViewModel
        /// </summary>
        public DetailTabRelatedAppsViewModel RelatedAppsViewModel
        {
            get { return this._relatedAppsViewModel; }
            set
            {
                this._relatedAppsViewModel = value;
                this.OnPropertyChanged("RelatedAppsViewModel");
            }
        }

        /// <summary>
        /// 상세화면에서 태그 항목이 선택되는 경우 사용되는 Command
        /// </summary>
        public ICommand SelectTagCommand
        {
            get
            {
                if (this._selectTagCommand == null)
                {
                    // Each command is created on the first get and cached, so every binding shares
                    // one instance.
                    this._selectTagCommand = new RelayCommand((param) => this.OnTagItemSelected(param));
                }

                return this._selectTagCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 나머지 버튼의 항목이 선택되는 경우 사용되는 Command
        /// </summary>
        public ICommand MoreToolSelectCommand
        {
            get
            {
                if (this._moreToolSelectCommand == null)
                {
                    this._moreToolSelectCommand = new RelayCommand((param) => this.OnMoreToolSelected(param));
                }

                return this._moreToolSelectCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 OS 명이나 API 버전을 클릭하는 경우 사용되는 Command
        /// </summary>
        public ICommand CompatibleOSCommand
        {
            get
            {
                if (this._compatibleOSCommand == null)
                {
                    this._compatibleOSCommand = new RelayCommand((param) => this.OnCompatibleOSView(param));
                }

                return this._compatibleOSCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 자세히 보기 및 판매자 정보 하단의 연결 링크 클릭시 사용되는 Command
        /// </summary>
        public ICommand MoreProductCommand
        {
            get
            {
                if (this._moreProductCommand == null)
                {
                    this._moreProductCommand = new RelayCommand((param) => this.OnMoreProductView(param));
                }

                return this._moreProductCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 판매자 정보 링크 클릭시 사용되는 Command
        /// </summary>
        public ICommand SellerInformationCommand
        {
            get
            {
                if (this._sellerInformationCommand == null)
                {
                    this._sellerInformationCommand = new RelayCommand((param) => this.OnSellerInformationLayer(param));
                }

                return this._sellerInformationCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 친구에게 추천하기 레이어 띄우는 Command
        /// </summary>
        public ICommand OpenEmailRecommandLayerCommand
        {
            get
            {
                if (this._openEmailRecommandLayerCommand == null)
                {
                    this._openEmailRecommandLayerCommand = new RelayCommand((param) => this.OnOpenEmailRecommandLayer(param));
                }

                return this._openEmailRecommandLayerCommand;
            }
        }

        /// <summary>
        /// 상세화면에서 Expand&Play란을 클릭시 Tooltip을 출력하는 Command
        /// </summary>
        public ICommand AboutTnPCommnad
        {
            get
            {
                if (this._aboutTnPCommnad == null)
                {
                    this._aboutTnPCommnad = new RelayCommand((param) => this.OnAboutTnP(param));
                }

                return this._aboutTnPCommnad;
            }
        }

        /// <summary>
        /// 상세화면에서 단말 설치형 상품 다운로드 요청시 QrCode 전송을 요청하는 Command
        /// </summary>
        public ICommand MakeQrCodeCommand
        {
            get
            {
                if (this._makeQrCodeCommand == null)
                {
                    this._makeQrCodeCommand = new RelayCommand((param) => this.OnMakeQRCode(param));
                }

                return this._makeQrCodeCommand;
            }
        }

        /// <summary>
        /// Product테이터 컬렉션
        /// </summary>
        public Product Product
        {
            get
            {
                return this._product;
            }

            set
            {
                this._product = value;
                this.OnPropertyChanged("Product");
            }
        }

        /// <summary>
        /// Binding 키워드 - 사용가능 단말 구분
        /// </summary>
        public string AvailableDeviceDP
        {
            get
            {
                return this._availableDeviceDP;
            }

            set
            {
                this._availableDeviceDP = value;
                this.OnPropertyChanged("AvailableDeviceDP");
            }
        }

        /// <summary>
        /// Binding 키워드 - 연령제한 숫자
        /// </summary>
        public string AgeLimitDP
        {
            get
            {
                return this._ageLimitDP;
            }

            set
            {
                this._ageLimitDP = value;
                this.OnPropertyChanged("AgeLimitDP");
            }
        }

        /// <summary>
        /// 무료사용 기간
        /// </summary>
        public string TryTerm
        {
            get { return this._tryTerm; }
            set
            {
                this._tryTerm = value;
                this.OnPropertyChanged("TryTerm");
            }
        }

        /// <summary>
        /// 상품상세 Type 
        /// </summary>
        public AStoreDetailViewType DetailViewPeriodType
        {
            get
            {
                return this._detailViewPeriodType;
            }

            set
            {
                this._detailViewPeriodType = value;
                this.OnPropertyChanged("DetailViewPeriodType");
            }
        }

        /// <summary>
        /// TermPrice Collection
        /// </summary>
        public ObservableCollection<TermPrice> TermPriceList
        {
            get
            {
                return this._termPriceList;
            }

            set
            {
                this._termPriceList = value;
                this.OnPropertyChanged("TermPriceList");
            }
        }

        /// <summary>
        /// 상품상세에 표출될 태그리스트
        /// </summary>
        public ObservableCollection<Tag> TagList
        {
            get
            {
                return this._tagList;
            }

            set
            {
                this._tagList = value;
                this.OnPropertyChanged("TagList");
            }
        }

        /// <summary>
        /// 연령제한 아이콘 Visible
        /// </summary>
        public bool IsAgeLimitIcon
        {
            get
            {
                return this._isAgeLimitIcon;
            }

            set
            {
                this._isAgeLimitIcon = value;
                this.OnPropertyChanged("IsAgeLimitIcon");
            }
        }

        /// <summary>
        /// 연령제한 아이콘 Path
        /// </summary>
        public string AgeLimitIcon
        {
            get
            {
                return this._ageLimitIcon;
            }

            set
            {
                this._ageLimitIcon = value;
                this.OnPropertyChanged("AgeLimitIcon");
            }
        }

        /// <summary>
        /// Binding 키워드 - 디바이스 연결 여부
        /// </summary>
        public bool DeviceConnectFlag
        {
            get
            {
                return this._deviceConnectFlag;
            }

            set
            {
                this._deviceConnectFlag = value;
                this.OnPropertyChanged("DeviceConnectFlag");
            }
        }

        /// <summary>
        /// Binding 키워드 - 호환 OS
        /// </summary>
        public string OsCompatibleStr
        {
            get
            {
                return this._osCompatibleStr;
            }

            set
            {
                this._osCompatibleStr = value;
                this.OnPropertyChanged("OsCompatibleStr");
            }
        }

        /// <summary>
        /// Binding 키워드 - 판매자 활성화
        /// </summary>
        public bool IsSellerMoreInfo
        {
            get
            {
                return this._isSellerMoreInfo;
            }

            set
            {
                this._isSellerMoreInfo = value;
                this.OnPropertyChanged("IsSellerMoreInfo");
            }
        }

        /// <summary>
        /// Binding 키워드 - 상품 상세 이용 등급 URL
        /// </summary>
        public string ContentGradeImgUrl
        {
            get
            {
                return this._contentGradeImgUrl;
            }

            set
            {
                this._contentGradeImgUrl = value;
                this.OnPropertyChanged("ContentGradeImgUrl");
            }
        }

        /// <summary>
        /// Binding 키워드 - 추천이유 활성화
        /// </summary>
        public bool IsRecommendReason
        {
            get
            {
                return this._isRecommendReason;
            }

            set
            {
                this._isRecommendReason = value;
                this.OnPropertyChanged("IsRecommendReason");
            }
        }

        /// <summary>
        /// Binding 키워드 - API - 상품 상세 관련한 모든 API를 수신했는지 여부(수신시 TRUE)
        /// </summary>
        /// <remarks>이 변수는 C# 코드의 OnModelLoaded()메소드 안에서만 사용됨.</remarks>
        public bool IsAllReceived { get { return this._isDetailReceived; } }

        /// <summary>
        /// Binding 키워드 - 상품 상세 상품 목록 활성화 여부(true면 상품 목록을 보여줌) - 이 플래그가 false면 상세 화면 자체가 스토어 빌보드 등에서 사용됨.
        /// </summary>
        public bool IsEnableCategoryList { get; set; }

        /// <summary>
        /// 상세화면에서 아체크 정보를 요청했는지 여부 체크 플래그
        /// </summary>
        public bool IsEventYn
        {
            get
            {
                return this._isEventYn;
            }

            set
            {
                this._isEventYn = value;
                this.OnPropertyChanged("IsEventYn");
            }
        }

        /// <summary>
        /// 상세화면에서 페이스북 항목의 표출 여부
        /// </summary>
        public Visibility FacebookVisibility
        {
            get
            {
                return this._facebookVisibility;
            }

            set
            {
                this._facebookVisibility = value;
                this.OnPropertyChanged("FacebookVisibility");
            }
        }

        /// <summary>
        /// 상세화면에서 트위터 항목의 표출 여부
        /// </summary>
        public Visibility TwitterVisiblity
        {
            get
            {
                return this._twitterVisiblity;
            }

            set
            {
                this._twitterVisiblity = value;
                this.OnPropertyChanged("TwitterVisiblity");
            }
        }

        /// <summary>
        /// 상세화면에서 상품 소분류 카테고리명 표출 항목의 표출 여부
        /// </summary>
        public Visibility CategoryName2Visiblity
        {
            get
            {
                return this._category2Visibility;
            }

            set
            {
                this._category2Visibility = value;
                this.OnPropertyChanged("CategoryName2Visiblity");
            }
        }

        /// <summary>
        /// 상세화면에서 적용된 OS 항목의 표출 여부
        /// </summary>
        public Visibility CompatibleOSVisiblity
        {
            get
            {
                return this._compatibleOSVisiblity;
            }

            set
            {
                this._compatibleOSVisiblity = value;
                this.OnPropertyChanged("CompatibleOSVisiblity");
            }
        }

        /// <summary>
        /// 상세화면에서 이용 등급 아이콘 테두리 표출여부
        /// </summary>
        public Visibility GradeImgBorderVisibility
        {
            get
            {
                return this._gradeImgBorderVisibility;
            }

            set
            {
                this._gradeImgBorderVisibility = value;
                this.OnPropertyChanged("GradeImgBorderVisibility");
            }
        }

        /// <summary>
        /// 상세화면에서 19+ Restricted Age Visibility
        /// </summary>
        public Visibility RestrictedAgeVisiblity
        {
            get
            {
                return this._restrictedAgeVisiblity;
            }

            set
            {
                this._restrictedAgeVisiblity = value;
                this.OnPropertyChanged("RestrictedAgeVisiblity");
            }
        }

        /// <summary>
        /// 나머지 버튼 index
        /// </summary>
        public int MoreToolIndex
        {
            get
            {
                return this._moreToolIndex;
            }

            set
            {
                this._moreToolIndex = value;
                this.OnPropertyChanged("MoreToolIndex");
            }
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// 인자가 할당되는 생성자(디폴트)
        /// </summary>
        /// <param name="args">ViewModelBase에 기본적으로 전송되어야 하는 Manager Args</param>
        /// <param name="pageTitle">PageViewModelBase의 pageTitle에 해당</param>
        public DetailInfoFrameViewModel(AStoreManagedArgs args, string pageTitle) : base(pageTitle)
        {
            this._currentArgument = args;          

            // Only detail request args with a Products list get the bottom product list. Any other
            // argument type, or a null Products, disables it and leaves DetailProductListVM null.
            AStoreProductDetailRequestArgs tmpArgs = args as AStoreProductDetailRequestArgs;
            if (tmpArgs != null && tmpArgs.Products != null)
            {
                this.IsEnableCategoryList = true;
                this.DetailProductListVM = new DetailProductListViewModel(args);
            }
            else
            {
                this.IsEnableCategoryList = false;
            }

            // SNS visibility is read from StoreCommon once, at construction; later changes there
            // are not reflected.
            this.OnSnsVisible();
        }
        #endregion

        #region Methods

        /// <summary>
        /// 디바이스의 연결 여부에 따라 다운로드 항목을 제어하는 함수.
        /// </summary>
        /// <param name="availableYn">적용 여부</param>
        private void CheckDeviceCompatibility(string availableYn)
        {
            if (Manager != null)
            {
                // Only a user-selected or connected phone can mark the product unavailable. With
                // no phone, or a null Manager, DeviceConnectFlag ends up true.
                if ((Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected) ||
                     (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected))
                {
                    // Only the exact lowercase string "false" counts as unavailable. Null, "N" or
                    // "False" leave the flag true.
                    if (availableYn == "false")
                    {
                        this.DeviceConnectFlag = false;

                        //// Device Disconnected
                        if ((Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected) ||
                             (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected))
                        {
                            // Loading is stopped and both popup layers are closed before the
                            // message opens. Confirming the message navigates home.
                            this.IsLoading = false;
                            this.CloseLayerPopup(LayerPopupType.Normal);
                            this.CloseLayerPopup(LayerPopupType.Top);

                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps154), (innerResult) => { Manager.NavigateHome(); });
                        }

                        // Returning here keeps DeviceConnectFlag false; falling through would set
                        // it back to true.
                        return;
                    }
                }
            }

            this.DeviceConnectFlag = true;
        }

        /// <summary>
        /// 사용 가능한 디바이스 종류를 텍스트로 변환
        /// </summary>
        /// <param name="availableDevice">사용가능 디바이스</param>
        private void SetAvailableDeviceDP(string availableDevice)
        {
            //// DataProperty는 문제가 될 수 있으므로 한꺼번에 대입해야 한다.
            if (Manager != null)
            {
                string output = Manager.GetAvailDeviceID(availableDevice);

                //// E05
                //// E05s는 해외 스펙에서 추가삭제해야함.(스펙이 E05s이지만 해외 App에서 E05로 사용하도록 함.)
                //// 해외인 경우만 아래 라인을 실행
                if (Manager.CurrentGALSAREN == "466")
                {
                    string tmpStr = "Wave578";
                    if (output.Contains(tmpStr))
                    {
                        output = output.Replace(tmpStr, "Wave588");
                    }

                    tmpStr = "(GT-S5780)";
                    if (output.Contains(tmpStr))
                    {
                        output = output.Replace(tmpStr, string.Empty);
                    }
                }

                this.AvailableDeviceDP = output;
            }
        }

        /// <summary>
        /// OS 호환에 대한 부분을 텍스트로 변환
        /// </summary>
        /// <param name="apiVer">API 버전</param>
        /// <param name="osName">호환되는 OS명</param>
        private void SetOsCompatibility(string apiVer, string osName)
        {
            //// DataProperty는 문제가 될 수 있으므로 한꺼번에 대입해야 한다.
            if (osName.ToUpperInvariant() == "Windows Mobile".ToUpperInvariant())
            {
                // Windows Mobile hides the OS row and returns without touching OsCompatibleStr,
                // which stays empty after LoadModel.
                this.CompatibleOSVisiblity = Visibility.Collapsed;
                return;
            }

            this.CompatibleOSVisiblity = Visibility.Visible;

            if (osName.ToUpperInvariant() == "Android".ToUpperInvariant())
            {
                // Android API levels are converted first. A conversion that yields an empty string
                // falls through to the "1" default below.
                apiVer = AStoreUtil.ConvertAndroidApiVerToVersion(apiVer);
            }

            // Android 버전이 공백이면 관리자페이지에서 수기입력 해주도록 요청
            if (string.IsNullOrEmpty(apiVer))
            {
                // Defaults when no version is known: LiMo "2.0", BADA "1.0", Android "1", any
                // other OS "1.0".
                if (osName.ToUpperInvariant() == "LiMo".ToUpperInvariant())
                {
                    apiVer = "2.0";
                }
                else if (osName.ToUpperInvariant() == "BADA".ToUpperInvariant())
                {
                    apiVer = "1.0";
                }
                else if (osName.ToUpperInvariant() == "Android".ToUpperInvariant())
                {
                    apiVer = "1";
                }
                else
                {
                    apiVer = "1.0";
                }
            }

            //// 문구 Case-sensitive
            this.OsCompatibleStr = string.Format(StringResource.AQuavilorApps280, AStoreUtil.ConvertStringToTitleCase(osName), apiVer);
        }

        /// <summary>
        /// 판매자 정보 항목의 활성화 여부 확인
        /// </summary>
        /// <param name="sellerId">판매자 ID</param>
        private void SetSellerMoreDP(string sellerId)
        {
            // Only a non-empty seller ID enables the seller information link.
            if (string.IsNullOrEmpty(sellerId))
            {
                this.IsSellerMoreInfo = false;
                return;
            }

            this.IsSellerMoreInfo = true;
        }

        /// <summary>
        /// Fills AgeLimitDP and, for name-auth categories under GALSAREN "450", the age icon. Every '+'
        /// is removed before parsing, so "12+" becomes 12. Anything int.TryParse rejects becomes 0.
        /// </summary>
        private void SetAgeLimitDP(string categoryId, string ageLimit)
        {
            this.IsAgeLimitIcon = false;

            try
            {
                // A null Manager returns early and leaves AgeLimitDP at its previous value.
                if (Manager == null)
                {
                    return;
                }

                // A null ageLimit throws here. The catch below handles it and ends with the same
                // text as age 0, AQuavilorApps289.
                string tmpAgeLimitValue = ageLimit.Contains("+") ? ageLimit.Replace("+", string.Empty) : ageLimit;
                int newAgeLimit = 0;
                int.TryParse(tmpAgeLimitValue, out newAgeLimit);

                if (Manager.CurrentGALSAREN == "450")
                {
                    if (Manager.NameAuthCategoryIDList.Contains(categoryId))
                    {
                        switch (newAgeLimit)
                        {
                            case 0:
                                this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                            case 12:
                                this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_02_12.png";
                                break;
                            case 15:
                                this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_03_15.png";
                                break;
                            case 18:
                                this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_04_18.png";
                                break;
                            // Values other than 0, 12, 15 and 18, for example 7, use the same icon
                            // as 0.
                            default:
                                this.AgeLimitIcon = "pack://application:,,,/AStorePlugin;component/Images/AgeLimit/age_01_all.png";
                                break;
                        }

                        this.IsAgeLimitIcon = true;
                    }
                    else
                    {
                        // Outside the name-auth categories, ages up to 4 count as 0, so "4+" shows
                        // the age-0 text. Outside GALSAREN "450" the same "4+" is shown as 4 through
                        // AQuavilorApps290.
                        if (newAgeLimit <= 4)
                        {
                            newAgeLimit = 0;
                        }
                    }
                }

                if (newAgeLimit == 0)
                {
                    this.AgeLimitDP = StringResource.AQuavilorApps289;
                }
                else if (Manager.CurrentGALSAREN == "450" && newAgeLimit >= 18)
                {
                    this.AgeLimitDP = StringResource.AQuavilorApps322;
                }
                else
                {
                    this.AgeLimitDP = string.Format(StringResource.AQuavilorApps290, newAgeLimit);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while process SetAgeLimitDP()!", ex);

                //// 방어 로직
                this.AgeLimitDP = StringResource.AQuavilorApps289;
            }
        }

        /// <summary>
        /// 이용등급 아이콘 URL값 Binding
        /// </summary>
        /// <param name="gradeImageUrl">이용등급 아이콘 URL</param>
        private void SetContentGradeImgUrlDP(string gradeImageUrl)
        {
            this.ContentGradeImgUrl = gradeImageUrl;

            // ContentGradeImgUrl is assigned even when the URL is invalid; only the border depends
            // on validity. The border is only ever switched on here, and LoadModel switches it
            // off.
            if (AStoreUtil.IsValidUrl(gradeImageUrl))
            {
                this.GradeImgBorderVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 상세화면의 하부탭을 구성하기 위해 하부 ViewModel을 생성하는 함수.
        /// </summary>
        /// <param name="product">Product Model</param>
        /// <param name="eventYn">이벤트 활성화 여부</param>
        private void SetSubViewModels(Product product, string eventYn)
        {
            // Each tab ViewModel is created and activated on the first load only. Later loads
            // reuse it, with the request args built from the first product, and only call
            // LoadModel again.
            if (this.DescriptionViewModel == null)
            {
                this.DescriptionViewModel = new DetailTabDescriptionViewModel(new AStoreDetailDescriptionArgs(product));
                this.DescriptionViewModel.Activate();
            }

            this.DescriptionViewModel.LoadModel();

            if (this.ScreenShotViewModel == null)
            {
                this.ScreenShotViewModel = new DetailTabScreenShotViewModel(new AStoreDetailSubRequestArgs(product.ProductID));
                this.ScreenShotViewModel.Activate();
            }

            this.ScreenShotViewModel.LoadModel();

            if (this.ScreenMovieViewModel == null)
            {
                this.ScreenMovieViewModel = new DetailTabScreenMovieViewModel(new AStoreDetailSubRequestArgs(product.ProductID));
                this.ScreenMovieViewModel.Activate();
            }

            this.ScreenMovieViewModel.LoadModel();

            if (this.CommentsViewModel == null)
            {
                this.CommentsViewModel = new DetailTabCommentsViewModel(new AStoreDetailCommentListRequestArgs(product.ProductID, "1", "10"));
                this.CommentsViewModel.Activate();
            }

            this.CommentsViewModel.LoadModel();

            this.IsEventYn = AStoreDataParsingUtil.ParseBooleanValue(eventYn);
            // The event tab is created only when EventYN parses as true. An event ViewModel
            // created on an earlier load is kept, but it is not reloaded when EventYN parses as
            // false.
            if (this.IsEventYn)
            {
                if (this.EventViewModel == null)
                {
                    this.EventViewModel = new DetailTabEventViewModel(new AStoreDetailSubRequestArgs(product.ProductID));
                    this.EventViewModel.Activate();
                }

                this.EventViewModel.LoadModel();
            }

            if (this.RelatedAppsViewModel == null)
            {
                // Related apps are requested by SellerId; the ProductID is passed as a separate
                // argument.
                this.RelatedAppsViewModel = new DetailTabRelatedAppsViewModel(new AStoreDetailRelatedAppsRequestArgs(product.SellerId, "01", Manager.GetDeviceID(), "20"), product.ProductID);
                this.RelatedAppsViewModel.Activate();
            }

            this.RelatedAppsViewModel.LoadModel();
        }

        /// <summary>
        /// 상품 상세의 타입
        /// </summary>
        /// <param name="product">Product Model</param>
        private void SetDetailViewType(Product product)
        {
            // Logged-out users always get BEFORE_BUY, whatever the product data says. A null
            // Manager skips this check.
            if (Manager != null && Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                this.DetailViewPeriodType = AStoreDetailViewType.BEFORE_BUY;
                return;
            }

            bool tnbYn = AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn);
            bool rentalYn = AStoreDataParsingUtil.ParseBooleanValue(product.RentalYn);

            // Without a ValidDate, a product that is not bought is BEFORE_BUY. A bought product is
            // PERMANENT_BUY; TNB products are then priced from the first non-trial term and marked
            // PAID, and rental products are marked RENT. With a ValidDate, TNB-only products
            // become EXPIRED_TRY or WITHIN_TRY, and everything else becomes EXPIRED_RENT or
            // WITHIN_RENT.
            if (string.IsNullOrEmpty(product.ValidDate))
            {
                bool buyYN = AStoreDataParsingUtil.ParseBooleanValue(product.BuyYN);
                if (buyYN == true)
                {
                    this.DetailViewPeriodType = AStoreDetailViewType.PERMANENT_BUY;
                    if (tnbYn == true)
                    {
                        // The price comes from the first term that is not a free trial. If every
                        // term is a trial, SellingPrice and BizType stay as received.
                        foreach (TermPrice term in product.TermPriceList)
                        {
                            if (term.IsFreeTrial() == false)
                            {
                                product.SellingPrice = term.Price;
                                product.BizType = AStoreProductBizType.PAID;
                                break;
                            }
                        }
                    }
                    else if (rentalYn == true)
                    {
                        product.BizType = AStoreProductBizType.RENT;
                        string tmpPrice = string.Empty;
                        string tmpPrice2 = string.Empty;
                        // Example: terms [trial, "30" → 1000, "99999999" → 2000] give 2000.
                        // Without a "99999999" term the first non-trial price, 1000, is used. With
                        // only trials, SellingPrice becomes an empty string.
                        foreach (TermPrice term in product.TermPriceList)
                        {
                            // The tmpPrice == string.Empty test keeps the first non-trial price. A
                            // term of exactly "99999999" overrides it and ends the loop.
                            if (term.IsFreeTrial() == false && tmpPrice == string.Empty)
                            {
                                tmpPrice = term.Price;
                            }

                            if (term.Term == "99999999")
                            {
                                tmpPrice2 = term.Price;
                                break;
                            }
                        }

                        product.SellingPrice = tmpPrice2 == string.Empty ? tmpPrice : tmpPrice2;

                        return;
                    }
                }
                else
                {
                    this.DetailViewPeriodType = AStoreDetailViewType.BEFORE_BUY;
                    return;
                }
            }
            else
            {
                //// TNB인 경우
                if (tnbYn == true && rentalYn == false)
                {
                    if (product.IsValidDateExpired == true)
                    {
                        this.DetailViewPeriodType = AStoreDetailViewType.EXPIRED_TRY;

                        foreach (TermPrice term in product.TermPriceList)
                        {
                            if (term.IsFreeTrial() == false)
                            {
                                product.SellingPrice = term.Price;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.DetailViewPeriodType = AStoreDetailViewType.WITHIN_TRY;
                        return;
                    }
                }
                else
                {
                    if (product.IsValidDateExpired == true)
                    {
                        this.DetailViewPeriodType = AStoreDetailViewType.EXPIRED_RENT;
                    }
                    else
                    {
                        this.DetailViewPeriodType = AStoreDetailViewType.WITHIN_RENT;
                    }

                    // Only a price that parses to 0 is replaced, using the first non-trial term
                    // price. A non-zero SellingPrice from the server is kept.
                    if (AStoreDataParsingUtil.ParseDoubleValue(product.SellingPrice) == 0)
                    {
                        foreach (TermPrice term in product.TermPriceList)
                        {
                            if (term.IsFreeTrial() == false)
                            {
                                product.SellingPrice = term.Price;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 상품 상세의 Term Price List에서 체험을 제외한 Price로 Binding
        /// </summary>
        /// <param name="termPriceList">Term Price List</param>
        private void SetTermPriceList(IEnumerable<TermPrice> termPriceList)
        {
            // A new collection is always assigned: empty for a null list, and without free-trial
            // terms. After a detail response is handled, the bound list is never null.
            ObservableCollection<TermPrice> tmpTermPriceList = new ObservableCollection<TermPrice>();

            if (termPriceList != null)
            {
                foreach (var item in termPriceList)
                {
                    if (item.IsFreeTrial() == false)
                    {
                        tmpTermPriceList.Add(item);
                    }
                }
            }

            this.TermPriceList = tmpTermPriceList;
        }

        /// <summary>
        /// 체험기간 항목에 표시 될 무료 체험 기간 Binding
        /// </summary>
        /// <param name="product">Product Model</param>
        private void SetTryTerm(Product product)
        {
            try
            {
                ////체험경험 상품 또는 대여상품
                if (product.TnbYn == "true" || product.RentalYn == "true")
                {
                    foreach (var item in product.TermPriceList)
                    {
                        if (item.IsFreeTrial() == true)
                        {
                            this.TryTerm = item.Term;
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, for example from a null TermPriceList, is logged and shown as a
                // network-error popup. The rest of OnModelLoaded still runs.
                AStoreLogger.Error("[DetailInfoFrameViewModel] An exception has occurred while get TermPriceList!", ex);
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// 추천 이유 항목에 표시 될 문구 Bind
        /// </summary>
        /// <param name="productId">Product Id</param>
        private string SetRecommendReasonDP(string productId)
        {
            string tmpRecommendReason = string.Empty;

            // User Case : 로그인 시 추천이유, 상품 ID가 일치했음. 
            if (RecommendReasonType.ProductId == productId)
            {
                tmpRecommendReason = RecommendReasonType.RecommendType;
                RecommendReasonType.ProductId = RecommendReasonType.RecommendType = string.Empty;
            }
            // User Case : 로그인 화면에서 로그인 하지 않고 상세화면으로 넘어 왔을 경우 추천 이유를 표출하기 위함
            else if (!string.IsNullOrEmpty(this._tempReasonType))
            {
                tmpRecommendReason = this._tempReasonType;
                this._tempReasonType = string.Empty;
            }

            // 추천 이유 문구에 문제가 없으면 descriptionYN 활성화 상세 정보에서 TAB, Description, Globalization 처리.
            if (!string.IsNullOrEmpty(tmpRecommendReason))
            {
                this.IsRecommendReason = true;
            }

            return tmpRecommendReason;
        }

        /// <summary>
        /// 저작권자 정보 문구 Bind
        /// </summary>
        /// <param name="copyrightHolder">Copyright Holder</param>
        private string SetCopyrightHolderDP(string copyrightHolder)
        {
            string tmpCopyrightHolder = string.Empty;

            // "Holder" becomes "ⓒ Holder". Null or empty input gives an empty string, never null.
            if (!string.IsNullOrEmpty(copyrightHolder))
            {
                tmpCopyrightHolder = string.Format("{0} {1}", "ⓒ", copyrightHolder);
            }

            return tmpCopyrightHolder;
        }

        /// <summary>
        /// Wish List 아이템 ID Bind
        /// </summary>
        private string SetWishListItemId()
        {
            string itemId = string.Empty;

            // Only detail request args carry a wish item ID; any other argument type gives an
            // empty string.
            AStoreProductDetailRequestArgs tmpCurrentArgument = this._currentArgument as AStoreProductDetailRequestArgs;
            if (tmpCurrentArgument != null)
            {
                itemId = tmpCurrentArgument.WishItemId;
            }

            return itemId;
        }

        /// <summary>
        /// 상품 상세에 표출될 태크 리시트 binding
        /// </summary>
        /// <param name="tagList">상품 태그 List</param>
        private void SetTagList(IEnumerable<Tag> tagList)
        {
            // A new collection is always assigned; a null tag list gives an empty one.
            ObservableCollection<Tag> tmpTagList = new ObservableCollection<Tag>();

            if (tagList != null)
            {
                foreach (var item in tagList)
                {
                    tmpTagList.Add(item);
                }
            }

            this.TagList = tmpTagList;
        }        
        
        /// <summary>
        /// 상세화면 컨텐츠들의 서버제어(노출 대상 아님.)에 따른 이벤트 처리.
        /// </summary>
        /// <remarks>[AStore_V260][1U] 상세(미로그인) - 개발요청 - 36433 참조</remarks>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            if (e.SelectType == SelectedPhoneStatus.UserSelected ||
                e.SelectType == SelectedPhoneStatus.DeviceConnected)
            {
                // Same rule as CheckDeviceCompatibility, but without the popup. While Product is
                // null during a reload, any phone change sets the flag to true.
                if (this.Product != null && this.Product.AvailableYN == "false")
                {
                    this.DeviceConnectFlag = false;
                    return;
                }
            }

            this.DeviceConnectFlag = true;
        }

        private void Manager_PurchaseCompleted(object sender, PurchaseCompleteEventArgs e)
        {
            if (e.IsPurchaseComplete == true)
            {
                // A completed purchase reloads the whole detail. DetailViewPeriodType,
                // SellingPrice and the tabs are rebuilt from a fresh response.
                LoadModel();
            }
        }

        /// <summary>
        /// 호환 OS의 클릭하는 경우 웹 링크로 연결시키는 함수.
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnCompatibleOSView(object param)
        {
            if (this.Product != null)
            {
                string url = string.Format("http://www.market.example/topApps/topAppsDetail.as?productId={0}&OS={1}", this.Product.ProductID, this.Product.OSName);

                AStoreUtil.LaunchWebUrl(url);
            }
        }

        /// <summary>
        /// 상세화면에서 '자세히 보기'를 선택하는 경우 판매자의 상품 목록으로 진입하는 함수.
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnMoreProductView(object param)
        {
            // Navigation happens only for a Product parameter; anything else is ignored.
            if (param is Product)
            {
                Product product = param as Product;
                if (product != null)
                {
                    string itemPriceType = string.Empty;
                    ////itemPriceType 01 - 유료(프리미엄), 02 - 무료(프리미엄체험), 03 - 무료(프리미엄외)

                    if (!StoreCommon.IsGlobalFree)
                    {
                        itemPriceType = "01";
                    }
                    else
                    {
                        itemPriceType = (StoreCommon.IsFreeFirst) ? "02" : "03";
                    }

                    AStoreProductListBySellerRequestArgs args = new AStoreProductListBySellerRequestArgs(product.SellerId, itemPriceType, Manager.GetDeviceID());

                    this.Navigate(PageName.SellerMore, args);
                }
            }
        }        
        
        /// <summary>
        /// 상세화면에서 '판매자 정보' 항목을 눌러 버튼을 열때 판매자 정보 Layer를 여는 함수.
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnSellerInformationLayer(object param)
        {
            // Only a non-empty string parameter opens the seller layer.
            if (param is string && !string.IsNullOrEmpty(param as string))
            {
                this.OpenLayerPopup(LayerPopupName.SellerInformation, new AStoreSellerDetailRequestArgs(param as string));
            }
        }

        /// <summary>
        /// 상세화면에서 '친구에게 추천하기' Layer를 여는 함수.
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnOpenEmailRecommandLayer(object param)
        {
            // The description text goes into the mail args, so the command does nothing until the
            // description tab has loaded it.
            if (this.DescriptionViewModel == null || string.IsNullOrEmpty(this.DescriptionViewModel.ProductDetailDescriptionString))
            {
                return;
            }

            AStoreEmailRecommendArgs tmpArgs = new AStoreEmailRecommendArgs(this.Product, this.DescriptionViewModel.ProductDetailDescriptionString);

            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                // Logged-out users get the sign-in layer, with RecommendEmail as the next job and
                // the prepared args attached.
                this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.RecommendEmail, tmpArgs));
            }
            else
            {
                // A logged-in user with no e-mail ID gets no layer at all.
                if (!string.IsNullOrEmpty(Manager.CurrentEMailID))
                {
                    this.OpenLayerPopup(LayerPopupName.EmailRecommended, tmpArgs);
                }
            }
        }        
        
        /// <summary>
        /// Expand & Play에 대한 설명을 표시하는 팝업 레이어를 오픈
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnAboutTnP(object param)
        {
            this.OpenLayerPopup(LayerPopupName.AboutTnP);
        }

        /// <summary>
        /// 단말 설치형 상품 다운로드 요청시 QR코드 전송 요청
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnMakeQRCode(object param)
        {
            // A product without a ProductID opens nothing.
            if (this.Product != null && this.Product.ProductID != null)
            {
                AStoreObjectArgs tmpArgs = new AStoreObjectArgs(this.Product);

                this.OpenLayerPopup(LayerPopupName.QrCodeGenerator, tmpArgs);
            }
        }

        /// <summary>
        /// 태그 항목을 선택하는 경우 검색 결과 화면으로 이동하는 함수.
        /// </summary>
        /// <param name="param">전달 인자</param>
        private void OnTagItemSelected(object param)
        {
            if (param != null)
            {
                string tagName = (param as Tag).TagName;

                if (!string.IsNullOrEmpty(tagName))
                {
                    //// 검색 시 전달되는 키워드에 대한 금칙어 처리 - Jira.510 [문의] 금칙어 처리 방식 관련 문의(공통)
                    if (AStoreFieldValidUtil.IsContainProhibitString(tagName))
                    {
                        tagName = AStoreFieldValidUtil.EncodeContainProhibitString(tagName);
                    }

                    AStoreSearchResultListRequestArgs args = null;

                    // The global free store adds fixed extra search arguments; otherwise only the
                    // tag name is passed.
                    if (IsGlobalFreeStore)
                    {
                        args = new AStoreSearchResultListRequestArgs(tagName, "1", "02", "08");
                    }
                    else
                    {
                        args = new AStoreSearchResultListRequestArgs(tagName);
                    }

                    // The selected device ID is set in both branches.
                    args.DeviceId = Manager.CurrentSelectedDeviceID;            

                    this.Navigate(PageName.SearchResultList, args);
                }
            }
        }

        private void OnMoreToolSelected(object param)
        {
            if (param != null)
            {
                ComboBoxItem item = param as ComboBoxItem;

                if (item != null && this.Product != null)
                {
                    string url = string.Empty;

                    // Item tags: "W" wish list, "T" Twitter, "F" Facebook, "S" embed code. Any
                    // other tag only resets the index.
                    switch (item.Tag.ToString())
                    {
                        case "W":
                            this.OnWishListClick(this.Product);
                            break;
                        case "T":
                            {
                                // The name and the link are URL-encoded separately, so the
                                // brackets, spaces and the link's own query string each travel as
                                // a single parameter value.
                                url = string.Format("http://twitter.com/intent/tweet?text={0}&url={1}", HttpUtility.UrlEncode("[" + this.Product.ProductName + "]"),
                                HttpUtility.UrlEncode(string.Format("http://market.example/t.as?k={0}", this.Product.ProductID)));
                            }
                            AStoreUtil.LaunchWebUrl(url);
                            break;
                        case "F":
                            {
                                // The Facebook title starts with a space before the bracket; the
                                // Twitter one does not.
                                url = string.Format("http://www.facebook.com/sharer.php?t={0}&u={1}",
                                HttpUtility.UrlEncode(" [" + this.Product.ProductName + "]"),
                                HttpUtility.UrlEncode(string.Format("http://www.market.example/topApps/topAppsDetail.as?productId={0}", this.Product.ProductID)));
                            }
                            AStoreUtil.LaunchWebUrl(url);
                            break;
                        case "S":
                            // This text becomes a string.Format pattern: {0} big image, {1}
                            // category name, {2} product ID, {3} product name. A literal brace
                            // added to the markup must be doubled, or Format throws
                            // FormatException.
                            string sourceTable = "<table width='520' border='0' cellpadding='0' cellspacing='0'>";
                            sourceTable += "<col width='90'/>";
                            sourceTable += "<col width='20'/>";
                            sourceTable += "<col width='410'/>";

                            sourceTable += "<tr><td colspan='3' height='35'></td></tr>";
                            sourceTable += "<tr valign='top'>";
                            sourceTable += "<td>";
                            sourceTable += "<a href='http://www.market.example/topApps/topAppsDetail.as?productId={2}'><img src='{0}' style='border:0; width:88px; height:90px;'/></a>";
                            sourceTable += "</td>";
                            sourceTable += "<td width='20'></td>";

                            sourceTable += "<td width='410'>";
                            sourceTable += "<table width='410' border='0' cellpadding='0' cellspacing='0'>";

                            sourceTable += "<tr>";
                            sourceTable += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#1d53b6; padding-bottom:5px;'>";
                            sourceTable += "<a href='http://www.market.example/topApps/topAppsDetail.as?productId={2}'>{3}</a>"; //ProductName
                            sourceTable += "</td>";
                            sourceTable += "</tr>";

                            sourceTable += "<tr valign='top'>";
                            sourceTable += "<td style='font-weight:bold; font-size:12px; font-family:Arial; color:#5b5b5b; height:22px;'>{1}</td>";
                            sourceTable += "</tr>";
                            sourceTable += "<tr valign='top'>";

                            string tmpProductCode = string.Format(sourceTable, this.Product.ContentImgBig, HttpUtility.HtmlEncode(this.Product.CategoryName), this.Product.ProductID, HttpUtility.HtmlEncode(this.Product.ProductName));

                            this.OpenLayerPopup(LayerPopupName.SourceCodeCopy, new AStoreSimpleArgs(tmpProductCode));
                            break;
                        default:
                            break;
                    }

                    // Reset to the initial -1 after every handled item, unknown tags included.
                    this.MoreToolIndex = -1;
                }
            }
        }

        /// <summary>
        /// SNS 서비스에 대한 Expose 여부에 따라 표시
        /// </summary>
        private void OnSnsVisible()
        {
            if (StoreCommon.IsServiceFaceBook == true)
            {
                this.FacebookVisibility = Visibility.Visible;
            }
            else
            {
                this.FacebookVisibility = Visibility.Collapsed;
            }

            if (StoreCommon.IsServiceTwitter == true)
            {
                this.TwitterVisiblity = Visibility.Visible;
            }
            else
            {
                this.TwitterVisiblity = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 폐기 처리 로직
        /// </summary>
        protected override void OnDispose()
        {
            // Each child is disposed and then nulled. The tab setters raise PropertyChanged, so
            // bindings drop the disposed instances.
            if (this.DetailProductListVM != null)
            {
                this.DetailProductListVM.Dispose();
                this.DetailProductListVM = null;
            }

            if (this.DescriptionViewModel != null)
            {
                this.DescriptionViewModel.Dispose();
                this.DescriptionViewModel = null;
            }

            if (this.ScreenShotViewModel != null)
            {
                this.ScreenShotViewModel.Dispose();
                this.ScreenShotViewModel = null;
            }

            if (this.ScreenMovieViewModel != null)
            {
                this.ScreenMovieViewModel.Dispose();
                this.ScreenMovieViewModel = null;
            }

            if (this.CommentsViewModel != null)
            {
                this.CommentsViewModel.Dispose();
                this.CommentsViewModel = null;
            }

            if (this.EventViewModel != null)
            {
                this.EventViewModel.Dispose();
                this.EventViewModel = null;
            }

            if (this.RelatedAppsViewModel != null)
            {
                this.RelatedAppsViewModel.Dispose();
                this.RelatedAppsViewModel = null;
            }

            this.Product = null;
        }

        /// <summary>
        /// 상품상세 첫 요청시 Host화면에서 메시지 출력에 대한 Pending 방식.
        /// 상품 Category 체크에 대한 block.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.productDetail && e.RequestID == this._requestID)
            {
                //// [Community][상세페이지] 치명적결함 - 문의 답변 - JIRA.18405 참조
                if (e.Model != null && e.Model is Product)
                {
                    Product tmpModel = e.Model as Product;
                    if (tmpModel == null)
                    {
                        AStoreLogger.Error("[DetailInfoFrameViewModel] curProduct is null when process OnModelLoaded()!");
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, (innerResult) => { if (Manager != null) { Manager.NavigateHome(); } });
                    }
                    else
                    {
                        // Applies only when the GALSAREN is "450" and CheckAdultCertification accepts
                        // RestrictedAge. A logged-out user, a user without name authentication, or
                        // one whose UserRealAge is below ParseAgeLimit(RestrictedAge) gets an
                        // error popup, and dismissing it navigates home.
                        if (Manager.CurrentGALSAREN == "450" &&                       
                        AStoreUtil.CheckAdultCertification(tmpModel.RestrictedAge))
                        {
                            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                            {
                                //// 로그아웃 상태에서 연령제한이 19인 컨텐츠의 상세화면으로 진입 시 홈화면으로 튕기게 처리
                                AStoreLogger.Error("[DetailInfoFrameViewModel] The user can not move the age limit of Page - OnModelLoaded()!");
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, (innerResult) => { if (Manager != null) { Manager.NavigateHome(); } });
                            }
                            else if (!Manager.UserNameAuthYn)  //// name 인증이 되어있지 않은 경우
                            {
                                AStoreLogger.Error("[DetailInfoFrameViewModel] The user can not move the age limit of Page -  OnModelLoaded()!");
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, (innerResult) => { if (Manager != null) { Manager.NavigateHome(); } });
                            }
                            else if (Manager.UserRealAge < AStoreUtil.ParseAgeLimit(tmpModel.RestrictedAge))
                            {
                                ////로그인 상태이나, Name 인증을 통과한 사용자임에도 불구하고 그 사용자의 연령이 해당 컨텐츠의 연령제한을 넘지 못하는 경우
                                AStoreLogger.Error("[DetailInfoFrameViewModel] The user can not move the age limit of Page -  OnModelLoaded()!");
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, (innerResult) => { if (Manager != null) { Manager.NavigateHome(); } });
                            }
                        }
                        
                        // An empty RestrictedAge leaves RestrictedAgeVisiblity at whatever value
                        // it already had. LoadModel does not touch it, so it starts Collapsed only
                        // on a new instance.
                        if (!string.IsNullOrEmpty(tmpModel.RestrictedAge))
                        {
                            if (AStoreUtil.CheckAdultCertification(tmpModel.RestrictedAge))
                            {
                                //// 19+ 배지를 노출함.
                                this.RestrictedAgeVisiblity = Visibility.Visible; 
                            }
                            else
                            {
                                this.RestrictedAgeVisiblity = Visibility.Collapsed;
                            }
                        }
                        
                        if (string.IsNullOrEmpty(tmpModel.CategoryName2))
                        {
                            //// 소분류 카테고리명 항목을 비노출 시킴.
                            this.CategoryName2Visiblity = Visibility.Collapsed;                        
                        }
                        else
                        {
                            this.CategoryName2Visiblity = Visibility.Visible;
                        }

                        // An invalid seller URL is logged and blanked, so the view binds an empty
                        // string instead of the rejected value.
                        if (!AStoreUtil.IsValidUrl(tmpModel.SellerUri))
                        {
                            AStoreLogger.Error(string.Format("[DetailInfoFrameViewModel] Invalid URL : {0}", tmpModel.SellerUri));
                            tmpModel.SellerUri = string.Empty;
                        }

                        // Only the breadcrumb item flagged as last gets the product name; earlier
                        // items keep their titles.
                        if (this.LineMapNavigation != null)
                        {
                            foreach (AStoreLineMapItem item in this.LineMapNavigation)
                            {
                                if (item.IsLastItem == true)
                                {
                                    item.LineMapTitle = tmpModel.ProductName;
                                }
                            }
                        }

                        this.CheckDeviceCompatibility(tmpModel.AvailableYN);
                        this.SetAvailableDeviceDP(tmpModel.AvailableDevice);
                        this.SetOsCompatibility(tmpModel.ApiVer, tmpModel.OSName);
                        this.SetSellerMoreDP(tmpModel.SellerId);
                        this.SetAgeLimitDP(tmpModel.CategoryID, tmpModel.AgeLimit);
                        this.SetContentGradeImgUrlDP(tmpModel.ContentGradeImgUrl);
                        this.SetSubViewModels(tmpModel, tmpModel.EventYN);
                        this.SetTermPriceList(tmpModel.TermPriceList);
                        this.SetTagList(tmpModel.Tags);
                        this.SetDetailViewType(tmpModel);
                        this.SetTryTerm(tmpModel);
                        // SetRecommendReasonDP consumes its source: the shared RecommendReasonType
                        // or the saved _tempReasonType is cleared once read. A second call for the
                        // same product returns an empty string.
                        tmpModel.RecommendReasonType = this.SetRecommendReasonDP(tmpModel.ProductID);
                        tmpModel.CopyrightHolder = this.SetCopyrightHolderDP(tmpModel.CopyrightHolder);
                        tmpModel.WishListItemID = this.SetWishListItemId();
                        this.Product = tmpModel;
                    }
                }
                else
                {
                    // A missing or non-Product model shows a network error, and dismissing it
                    // navigates home. The received flag is still set, so base.OnModelLoaded runs
                    // for this response as well.
                    AStoreLogger.Error("[DetailInfoFrameViewModel] e.Model is null when process OnModelLoaded()!");
                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, (innerResult) => { if (Manager != null) { Manager.NavigateHome(); } });
                }

                // Set only for the productDetail response that carries this page's own request ID.
                // With the reset below, base.OnModelLoaded runs once per matching detail response,
                // and every other loaded event stops here.
                this._isDetailReceived = true;
            }

            // The flag is cleared right after the base call. A later response for another service,
            // or for another request ID, therefore cannot reach base.OnModelLoaded through a
            // leftover true value.
            if (this.IsAllReceived)
            {
                base.OnModelLoaded(sender, e);

                //// 탭뷰에 Child ViewModel이 Binding되는 시점에 내부 탭뷰 컴포넌트 UI에 대한 OnModelLoaded 이벤트 및 Flag 사용.
                this._isDetailReceived = false;
            }
        }

        /// <summary>
        /// 로드 모델 재정의
        /// </summary>
        public override void LoadModel()
        {
            this.IsLoading = true;

            // User Case : 로그인 화면 이동 후 추천이유 화면으로 오는 경우
            if (this.Product != null && !string.IsNullOrEmpty(this.Product.RecommendReasonType))
            {
                // Saved before Product is cleared. SetRecommendReasonDP falls back to this value
                // when the shared RecommendReasonType does not match, so a reload, for example
                // after PurchaseCompleted, keeps the reason on screen.
                this._tempReasonType = this.Product.RecommendReasonType;
            }

            // Every bound value is cleared before base.LoadModel, so the previous product's price,
            // age and OS text are not shown while the new response is pending.
            // SetContentGradeImgUrlDP only ever switches its border on and relies on this reset to
            // switch it off.
            this.Product = null;

            this.AgeLimitDP = string.Empty;
            this.AvailableDeviceDP = string.Empty;

            this.AgeLimitIcon = null;            
            
            this.OsCompatibleStr = string.Empty;
            this.IsSellerMoreInfo = false;
            this.GradeImgBorderVisibility = Visibility.Collapsed;
            this.CompatibleOSVisiblity = Visibility.Collapsed;
            this.IsAgeLimitIcon = false;
            this.ContentGradeImgUrl = null;
            this.IsRecommendReason = false;
            this.TryTerm = null;
            this.TermPriceList = null;
            this.TagList = null;
            this.DetailViewPeriodType = AStoreDetailViewType.None;

            base.LoadModel();
        }

        /// <summary>
        /// 뷰모델 활성화 로직
        /// </summary>
        public override void Activate()
        {
            // Manager events are attached only when _canActivate is set. Child ViewModels are
            // activated regardless.
            if (this._canActivate && Manager != null)
            {
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(this.Manager_SelectedPhoneChanged);
                Manager.PurchaseCompleted += new EventHandler<PurchaseCompleteEventArgs>(this.Manager_PurchaseCompleted);
            }

            if (this.DetailProductListVM != null)
            {
                this.DetailProductListVM.Activate();
            }

            if (this.DescriptionViewModel != null)
            {
                this.DescriptionViewModel.Activate();
            }

            if (this.ScreenShotViewModel != null)
            {
                this.ScreenShotViewModel.Activate();
            }

            if (this.ScreenMovieViewModel != null)
            {
                this.ScreenMovieViewModel.Activate();
            }

            if (this.CommentsViewModel != null)
            {
                this.CommentsViewModel.Activate();
            }

            if (this.EventViewModel != null)
            {
                this.EventViewModel.Activate();
            }

            if (this.RelatedAppsViewModel != null)
            {
                this.RelatedAppsViewModel.Activate();
            }

            base.Activate();
        }

        /// <summary>
        /// 뷰모델 비활성화 로직
        /// </summary>
        public override void DeActivate()
        {
            if (Manager != null)
            {
                // A new delegate for the same instance method compares equal to the attached one,
                // so -= removes it. Removing a handler that was never attached does nothing.
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(this.Manager_SelectedPhoneChanged);
                Manager.PurchaseCompleted -= new EventHandler<PurchaseCompleteEventArgs>(this.Manager_PurchaseCompleted);
            }

            if (this.DetailProductListVM != null)
            {
                this.DetailProductListVM.DeActivate();
            }

            if (this.DescriptionViewModel != null)
            {
                this.DescriptionViewModel.DeActivate();
            }

            if (this.ScreenShotViewModel != null)
            {
                this.ScreenShotViewModel.DeActivate();
            }

            if (this.ScreenMovieViewModel != null)
            {
                this.ScreenMovieViewModel.DeActivate();
            }

            if (this.CommentsViewModel != null)
            {
                this.CommentsViewModel.DeActivate();
            }

            if (this.EventViewModel != null)
            {
                this.EventViewModel.DeActivate();
            }

            if (this.RelatedAppsViewModel != null)
            {
                this.RelatedAppsViewModel.DeActivate();
            }

            base.DeActivate();
        }
        #endregion
    }
}
