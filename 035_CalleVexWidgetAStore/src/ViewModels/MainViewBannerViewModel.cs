using System;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.UI.Common;
using System.Diagnostics;

namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// 메인화면의 좌측 상단 배너를 표현하는 ViewModel 입니다.
    /// </summary>
    public class MainViewBannerViewModel : PageItemViewModelBase
    {
        #region Fields
        //정보 전송을 위한 Property
        private BannerList banners;

        private RelayCommand _bannerListItemClickCommand;
        #endregion

        #region Properties
        /// <summary>
        /// 배너 ListItem에 대한 정책 정보를 가져오거나 설정합니다.
        /// </summary>
        public BannerList ListItems
        {
            get
            {
                return banners;
            }

            set
            {
                // The new BannerList created here is overwritten on the next line, so ListItems
                // can still end up null.
                if (this.banners == null)
                {
                    banners = new BannerList();
                }

                this.banners = value;
                this.OnPropertyChanged("ListItems");
            }
        }

        /// <summary>
        /// 배너 리스트에 대한 command를 가져옵니다.
        /// </summary>
        public System.Windows.Input.ICommand BannerListItemClickCommand
        {
            get
            {
                if (_bannerListItemClickCommand == null)
                {
                    _bannerListItemClickCommand = new RelayCommand((param) => this.OnBannerListItemClick(param));
                }

                return _bannerListItemClickCommand;
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// MainViewBannerViewModel 클래스의 인스턴스를 초기화하는 생성자입니다.
        /// </summary>
        /// <param name="parentRegionViewModel">header 를 가진 부모 RegionViewModel 입니다.</param>
        /// <param name="args">argument object 입니다.</param>
        public MainViewBannerViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            _currentArgument = args;
        }

        /// <summary>
        /// MainViewBannerViewModel 클래스의 소멸자입니다.
        /// </summary>
        ~MainViewBannerViewModel()
        {
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// 모델을 바인딩할때 처리되는 함수입니다.
        /// </summary>
        /// <param name="sender">이벤트가 발생한 모델 인스턴스</param>
        /// <param name="e">발생한 이벤트 데이터</param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            //API 명칭(mainBanner)
            //HomeView에 필요한 Banner 정보에 해당하는 모델이 로딩 되었는지 체크
            if (e.ServiceType == AStoreServiceRequest.mainBanner && e.Model is BannerList && e.RequestID == this._requestID)
            {
                //부모 함수 호출
                base.OnModelLoaded(sender, e);
                
                //모델 할당
                this.ListItems = e.Model as BannerList;
            }
            else if (e.ServiceType == AStoreServiceRequest.mainBanner && e.Model == null)
            {
                //부모 함수 호출
                base.OnModelLoaded(sender, e);
            }
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Banner 리스트에서 클릭한 아이템에 대한 이벤트 핸들러 함수 입니다.
        /// </summary>
        /// <param name="sender">Band Item의 이벤트 발생 객체</param>
        private void OnBannerListItemClick(object sender)
        {
            Banner bannerItem = sender as Banner;
            if (bannerItem == null) { return; }

            // The comparison is case sensitive, so "True" goes to the external link branch.
            if ("true".Equals(bannerItem.LinkFlag))
            {
                //메뉴 정보를 받을때 해당 메뉴 사이트가 사용 가능 LinkFlag에 대한 정보는 Response 로 받는다.
                // 로 받는것을 참조해 자체적인 직접상품 상셰보기 페이지로 넘어가도록 한다.
                // 외부 링크 깨짐 현상과 같은 문제를 방지하기 위해 해당 UI는 사용하지 않는다.      
               

                //QueryString중 상품코드만 넘겨준다.
                string[] uri = bannerItem.BannerDataUri.Split('?');
                // This assumes a URI of the form path?key=value; without '?' or '=' it is
                // reported as a network error. Only the value after the first '=' is used as
                // the product code.
                string[] qrString = uri.Length > 1 ? uri[1].Split('=') : new string[0];  
                // An empty product code, as in "...?code=", is reported as a network error instead
                // of opening an empty detail page.
                if (qrString.Length < 2 || string.IsNullOrEmpty(qrString[1]))
                {
                    ManagedViewModelBase.Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                    return;
                }
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(qrString[1], CommonResource.StringResource.DproductInformationStr, string.Empty, string.Empty);
                this.Navigate(PageName.DirectProductDetail, args);
               
            }
            else if (!string.IsNullOrEmpty(bannerItem.BannerLink))
            {
                Uri link;
                // Only absolute http or https links are handed to the shell, so other schemes or
                // relative strings are ignored.
                if (Uri.TryCreate(bannerItem.BannerLink, UriKind.Absolute, out link)
                    && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(link.AbsoluteUri);
                }
            }
        }
        #endregion
    }
}
