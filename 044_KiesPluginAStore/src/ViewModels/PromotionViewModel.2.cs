using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Promotion popup built from notice args. Selecting it routes by promotion type and always
    /// closes the popup afterwards.
    /// </summary>
    public class PromotionViewModel : LayerPopupViewModelBase
    {
        private Promotion _promotion;
        private RelayCommand _selectPromotionCommand;

        public ICommand SelectPromotionCommand
        {
            get { return _selectPromotionCommand ?? (_selectPromotionCommand = new RelayCommand(param => OnselectPromotionProcess(param))); }
        }

        public Promotion Promotion
        {
            get { return _promotion; }
            set { _promotion = value; OnPropertyChanged("Promotion"); }
        }

        #region Constructor, Destructor
        public PromotionViewModel()
        {
        }

        public PromotionViewModel(NoticeRequestArgs args)
        {
            Promotion promo = new Promotion();
            // Falls back to the packaged banner image when the args carry no image URL.
            if (string.IsNullOrEmpty(args.PromotionImgUrl))
            {
                promo.ImgUrl = "/AStorePlugin;component/Images/PromotionBannerImg.png";
            }
            else
            {
                promo.ImgUrl = args.PromotionImgUrl;
            }
            promo.Title = args.PromotionTitle;
            promo.Description = args.PromotionContent;
            promo.Type = args.PromotionType;
            promo.Value = args.PromotionValue;
            Promotion = promo;
        }
        #endregion

        #region Event Handler
        private void OnselectPromotionProcess(object param)
        {
            if (Promotion != null)
            {
                // Every type needs Value (a product-list key, a product id or a URL), so an empty
                // Value is logged and nothing is opened.
                if (!string.IsNullOrEmpty(Promotion.Value))
                {
                    // Unknown type codes are ignored silently and the popup still closes.
                    switch (Promotion.Type)
                    {
                        case "03":
                            {
                                // Type "03" opens a banner product list for the currently selected
                                // device.
                                AStoreBannerProductListRequestArgs args = new AStoreBannerProductListRequestArgs(Promotion.Value, Promotion.Title, Manager.CurrentSelectedDeviceID, true);
                                Navigate(PageName.BannerProductList, args);
                            }
                            break;
                        case "02":
                            {
                                // Type "02" opens a product detail with the fixed information
                                // title and empty extra fields.
                                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(Promotion.Value, StringResource.DproductInformationStr, string.Empty, string.Empty);
                                Navigate(PageName.DirectProductDetail, args);
                            }
                            break;

                        case "04":
                            {
                                // Type "04" opens the URL in the default browser only after it
                                // passes validation. A launch failure is logged and not rethrown,
                                // so Close still runs.
                                if (AStoreUtil.IsValidUrl(Promotion.Value))
                                {
                                    try
                                    {
                                        System.Diagnostics.Process.Start(Promotion.Value);
                                    }
                                    catch (Exception e)
                                    {
                                        AStoreLogger.Error("[PromotionViewModel] An exception has occurred whilt start process!", e);
                                    }
                                }
                                else
                                {
                                    AStoreLogger.Error(string.Format("[PromotionViewModel] Web Promotion URL is invalid! URL : {0}", Promotion.Value));
                                }
                            }
                            break;
                    }
                }
                else
                {
                    AStoreLogger.Error(string.Format("[PromotionViewModel] Web Promotion URL is NULL!!"));
                }
            }
            // Runs on every path, including a null Promotion.
            Close(null);
        }

        #endregion


    }
}
