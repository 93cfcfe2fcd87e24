using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 페이지 프레임 ViewModel
    /// </summary>
    public sealed class PageFrameViewModel : ManagedViewModelBase
    {
        /// <summary>
        /// 페이지 전역 변수를 선언합니다.
        /// </summary>
        private PageViewModelBase _currentPage;

        /// <summary>
        /// 현재 페이지
        /// </summary>
        public PageViewModelBase CurrentPage
        {
            get { return this._currentPage; }
            set
            {
                this._currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// ViewModel의 Activate 시 불리는 메서드입니다.
        /// </summary>
        public override void Activate()
        {
            // Listen to the Page Navigating event
            if (Manager != null)
            {
                // Each Activate adds a subscription. Calling it twice without DeActivate makes
                // PageNavigating run twice per navigation.
                Manager.PageNavigated += this.PageNavigating;
            }
            base.Activate();
        }

        /// <summary>
        /// ViewModel의 Activate 해제 시 불리는 메서드입니다.
        /// </summary>
        public override void DeActivate()
        {
            if (Manager != null)
            {
                Manager.PageNavigated -= this.PageNavigating;
            }
            base.DeActivate();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void OnDispose()
        {
            if (this.CurrentPage != null)
            {
                // Only drops the reference; the page view model itself is not disposed here.
                this.CurrentPage = null;
            }
        }

        /// <summary>
        /// 화면을 갱신합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageNavigating(object sender, NavigatingPageArgs e)
        {
            // Refresh the page with a new when the page moves
            if (e.PageViewModel != null && e.PageViewModel != this._currentPage)
            {
                // Null and the page already shown are skipped, so re-navigating to the same
                // instance raises no CurrentPage change and writes no log line.
                this.CurrentPage = e.PageViewModel;
                // 사용중인지 확인할수있는 로그
                AStoreLogger.Success(string.Format("[{0}] {1} page is navigated.", GetType().Name, this.CurrentPage.GetType().Name));
            }
        }
    }
}
