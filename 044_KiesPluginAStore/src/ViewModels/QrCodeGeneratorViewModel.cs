/*
 * Builds the text for a product's QR code and decides whether an extra message is shown. Both are
 * set once in the constructor from the Product carried by AStoreObjectArgs. Arguments of another
 * type leave everything at its defaults. A missing product leaves QrData empty and the message
 * hidden.
 */
using System;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    public class QrCodeGeneratorViewModel : LayerPopupViewModelBase
    {
        #region Fields
        private Product _productData;
        private bool _messageVisibility;
        #endregion
        #region Properties
        public string QrData
        {
            get { return _qrData; }
            set   
                { _qrData = value;
                OnPropertyChanged("QrData");
            }
        }

        public bool MessageVisibility
        {
            get { return _messageVisibility; }
            set
            {
                _messageVisibility = value;
                OnPropertyChanged("MessageVisibility");
            }
        }

        public Product ProductData
        {
            get { return _productData; }
            set
            {
                _productData = value;
                OnPropertyChanged("ProductData");

            }
        }
        #endregion

        #region Constructor
		/// <summary>
		/// The empty start value remains the QR text whenever no product arrives.
		/// </summary>
		private string _qrData = string.Empty; 
		public QrCodeGeneratorViewModel(AStoreManagedArgs args)
        {
            AStoreObjectArgs objArgs = args as AStoreObjectArgs;

            if (objArgs != null)
            {
                ProductData = objArgs.DeliveryObject as Product;

                if (ProductData != null)
                {
                    // Products with the first compared OS name, or without an AppID, get the
                    // product-ID-only format; all others also get the AppID in the second format.
                    // Both sides are lowered, so the OS name matches in any letter case.
                    if (ProductData.OSName.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant() ||
                        string.IsNullOrEmpty(ProductData.AppID))
                    {
                        QrData = string.Format("{0}?{1}={2}", 
                            "http://www.appstore.example/topApps/topAppsDetail.as",
                            "productId",
                            ProductData.ProductID);
                    }
                    else
                    {
                        QrData = string.Format(
                            "http://www.appstore.example/topApps/topAppsDetail.as?productId={0}&quavilorapps://ProductDetail/{1}",
                            ProductData.ProductID, 
							ProductData.AppID);
                    }
                }

                // The message is shown in one case only: a product whose OS name matches the first
                // name compared below and whose trimmed ApiVer differs from the value checked
                // there. Every other case hides it.
                if (ProductData == null)
                {
                    MessageVisibility = false;
                }
                else if (ProductData.OSName.ToLowerInvariant() == "BADA".ToLowerInvariant())
                {
                    // Trimming lets the version match even with surrounding spaces, such as " 1.1
                    // ".
                    if (ProductData.ApiVer.Trim() == "1.1")
                    {
                        MessageVisibility = false;
                    }
                    else
                    {
                        MessageVisibility = true;
                    }
                }
                else if (ProductData.OSName.ToLowerInvariant() == "Android".ToLowerInvariant())
                {
                    MessageVisibility = false;

                }
                else
                {
                    MessageVisibility = false;
                }
            }
        }
        #endregion
   }
}
