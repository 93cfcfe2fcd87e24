/*
 * Sets up the description tab's request arguments for one product and turns a description response
 * into display text. The constructor stores the product ID in the request arguments and marks the
 * tab as loading. The callback reads the result code, sets the description text only when the code
 * is "0", and logs anything else. Loading is cleared whatever the outcome.
 */
using System;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabDescriptionViewModel
    {
        #region Private/Protected Member
        private string productDetailDescriptionString;
        private AStoreDetailTabRequestArgs _args;

#endregion
#region Public Member - Properties
#endregion
#region Override Functions
        #endregion
        #region Constructor and Destructor and Init
        public DetailTabDescriptionViewModel(string productID)
        {
            // The two empty strings and "1" are fixed for every description request; only the
            // product ID varies.
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");
            IsLoading = true;
        }
        ~DetailTabDescriptionViewModel()
        {
        }
        #endregion
        #region The Callback for Description.as
        /// <summary>
        /// requestID is not read. The response document alone decides the result.
        /// </summary>
        private void CallbackDescription(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string strDescription = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    // Any other code, including an empty one, is logged and leaves the current
                    // description unchanged.
                    case "0":
                        strDescription = AStoreXmlUtil.GetElementValue(xDoc.Root, "singleStringValue");
                        ProductDetailDescriptionString = strDescription;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabDescriptionViewModel] An unhandled resultCode for description.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[DetailTabDescriptionViewModel] An exception has occurred while parse response of description.as!", ex);
            }

            // Placed after the try/catch, so the loading state ends even on an error code or a
            // parse exception.
            IsLoading = false;
        }
        #endregion
    }
}
