#pragma warning disable 1998
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Os.WindowsApi;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;
using System;
using System.Linq;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStoreCore
    {

#region Handler
#endregion
#region ModelFactory Handler

        private void _modelFactory_GetSellerCompleted(object sender, SellerArgs e)
        {
            ShootModelLoaded<Seller>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.sellerDetail));
        }

        private void _modelFactory_GetSellerInformationCompleted(object sender, SellerArgs e)
        {
            ShootModelLoaded<Seller>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.sellerInfoDetail));
        }

        private void _modelFactory_GetMainProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainProductList));
        }

        private void _modelFactory_GetProductDetailDescCompleted(object sender, ProductDetailDescArgs e)
        {
            ShootModelLoaded<SingleString>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.description));
        }

        private void _modelFactory_GetProductDetailSShotCompleted(object sender, ScreenShotArgs e)
        {
            ShootModelLoaded<ScreenShotImgList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.screenShot));
        }

        private void _modelFactory_GetProductDetailMovieCompleted(object sender, ScreenMovieArgs e)
        {
            ShootModelLoaded<ScreenMovie>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.screenMovie));
        }

        private void _modelFactory_GetProductDetailEventCompleted(object sender, ProductEventArgs e)
        {
            ShootModelLoaded<ProductEvent>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productEvent));
        }

        private void _modelFactory_GetProductDetailCommentCompleted(object sender, CommentListArgs e)
        {
            ShootModelLoaded<CommentList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productCommentList));
        }

        private void _modelFactory_GetRelatedAppsCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.relatedApps));
        }

        #endregion
    }
}
