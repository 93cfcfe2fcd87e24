using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Evvinor.Plugin.AStore.Controllers;
using Evvinor.Plugin.AStore.Controllers.Utils;
using Evvinor.Plugin.AStore.Models;
using System.Windows;

namespace Evvinor.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Loads the product's screenshots for the screenshot tab.
    /// </summary>
    public class DetailTabScreenShotViewModel : PageItemViewModelBase
    {
        #region Private Member
        private AStoreDetailTabRequestArgs _args;
        private ScreenShotImgList _listScreenShotImg;
        #endregion

        #region Public Member - Properties
        public ScreenShotImgList ListScreenShotImg
        {
            // Returns an empty list rather than null before the first load, so bindings always
            // have a list to read.
            get
            {
                if (_listScreenShotImg == null)
                {
                    // This lazy creation raises no change notification.
                    _listScreenShotImg = new ScreenShotImgList();
                }
                return _listScreenShotImg;
            }
            set
            {
                _listScreenShotImg = value;
                OnPropertyChanged("ListScreenShotImg");
            }
        }
        #endregion

        #region Override Functions
        public override void LoadModel()
        {
            ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.ProductScreenShot, this, _args, CallbackScreenShot);
        }
        #endregion

        #region Constructor and Destructor and Init
        public DetailTabScreenShotViewModel(string productID)
        {
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");
            IsLoading = true;
        }

        ~DetailTabScreenShotViewModel()
        {
        }
        #endregion

        #region The Callback for ScreenShot.as

        List<ScreenShotImg> ImagSourceList;
        /// <summary>
        /// On a non-zero resultCode or an exception, the earlier list is kept and only the loading
        /// flag changes.
        /// </summary>
        private void CallbackScreenShot(int requestID, XDocument xDoc)
        {
            ScreenShotImg item = null;
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        // Always yields exactly four entries, img1b to img4b, even when some of
                        // those elements carry no value.
                        ImagSourceList = new List<ScreenShotImg>();
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreUtil.GetElementValue(xDoc.Root, "img1b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreUtil.GetElementValue(xDoc.Root, "img2b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreUtil.GetElementValue(xDoc.Root, "img3b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreUtil.GetElementValue(xDoc.Root, "img4b");
                        ImagSourceList.Add(item);

                        // A new list object is built and assigned, so the property raises change
                        // notification and the view rebinds.
                        ScreenShotImgList screenshotimgList = new ScreenShotImgList();
                        screenshotimgList.ScreenShotImgs = ImagSourceList;
                        ListScreenShotImg = screenshotimgList;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabScreenShotViewModel] An unhandled resultCode for screenShot.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[DetailTabScreenShotViewModel] An exception has occurred while parse response of screenShot.as!", ex);
            }
            IsLoading = false;
        }
        #endregion
    }
}
