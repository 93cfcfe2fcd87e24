/*
 * Holds the screenshot tab of a product detail page: LoadModel clears ListScreenShotImg and starts
 * the base load, and OnModelLoaded stores the ScreenShotImgList from a response matching the
 * screenshot service and the latest request ID.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabScreenShotViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Starts as an empty list, but the constructor sets it to null when given sub-request
        /// arguments.
        /// </summary>
        private ScreenShotImgList _listScreenShotImg = new ScreenShotImgList();

        public DetailTabScreenShotViewModel(AStoreManagedArgs args)
        {
            var argChecked = args as AStoreDetailSubRequestArgs;
            if (argChecked != null)
            {
                ListScreenShotImg = null;
                _currentArgument = argChecked;
            }
        }

        public ScreenShotImgList ListScreenShotImg
        {
            get { return _listScreenShotImg; }
            set { _listScreenShotImg = value; OnPropertyChanged("ListScreenShotImg"); }
        }
               
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.screenShot && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ScreenShotImgList)
                {
                    var _screenShotImg = e.Model as ScreenShotImgList;
                    // A list whose ScreenShotImgs is null is swapped for a new empty
                    // ScreenShotImgList before it is bound.
                    if (_screenShotImg == null || _screenShotImg.ScreenShotImgs == null)
                    {
                        _screenShotImg = new ScreenShotImgList();
                    }
                    ListScreenShotImg = _screenShotImg;
                }
                // Runs for every matching response, with or without a usable model.
                base.OnModelLoaded(sender, e);
            }
        }
        
        public override void LoadModel()
        {
            IsLoading = true;
            ListScreenShotImg = null;
            base.LoadModel();
        }

        public override void Activate()
        {
            // Reloads when activated again while a load is still flagged as running.
            if (_isActivatedOnce && IsLoading) LoadModel();
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }

        protected override void OnDispose()
        {
            ListScreenShotImg = null;
        }  
    }
}
