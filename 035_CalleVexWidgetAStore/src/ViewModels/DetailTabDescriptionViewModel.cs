/*
 * Loads a product's description text for a detail tab. The constructor builds the request
 * arguments from the product id and marks the view model as loading. LoadModel hands those
 * arguments and CallbackDescription to the manager, and the callback reads the response XML into
 * ProductDetailDescriptionString. A result code other than "0" is logged and leaves the
 * description empty. A parse failure is logged and shows a network error popup, and IsLoading is
 * cleared after either outcome.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    using System;
    using System.Xml.Linq;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;

    public class DetailTabDescriptionViewModel : PageItemViewModelBase
    {
        private string productDetailDescriptionString;

        public string ProductDetailDescriptionString
        {
            get { return productDetailDescriptionString; }
            set
            {
                productDetailDescriptionString = value;
                // The change notification lets bound views pick up the text once
                // CallbackDescription assigns it.
                this.OnPropertyChanged("ProductDetailDescriptionString");
            }
        }

        private AStoreDetailTabRequestArgs  _args;

        public override void LoadModel()
        {
            // The request reuses the arguments built in the constructor, and CallbackDescription
            // receives the request id and the response document.
            Manager.DoManagerJob(AStoreManagerJob.ProductDesc, this, this._args, new Action<int, XDocument>(this.CallbackDescription));
        }

        public DetailTabDescriptionViewModel(string productID)
        {
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");
            // Stays true until CallbackDescription finishes, so the view can show a loading state
            // in the meantime.
            IsLoading = true;
        }

        ~DetailTabDescriptionViewModel()
        { 
            
        }

        private void CallbackDescription(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string descriptionContent = string.Empty;

            try
            {
                // If Root or the resultCode element is missing, this throws, and the catch below
                // turns that into the network error popup.
                resultCode = xDoc.Root.Element(XName.Get("resultCode")).Value;
                switch (resultCode)
                { 
                    case "0":
                        descriptionContent = xDoc.Root.Element(XName.Get("singleStringValue")).Value;
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[DetailTabDescriptionViewModel] An unhandled resultCode for description.as - resultCode : {0}", resultCode));
                        break;
                }

                // Runs for every result code, so a non-zero code replaces any earlier description
                // with an empty string.
                this.ProductDetailDescriptionString = descriptionContent;
            }
            catch
            {
                AStoreLogger.Error("[DetailTabDescriptionViewModel] Failed to parse response of description.as!");
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Sits outside the try so loading ends whether parsing succeeded or failed.
            this.IsLoading = false;
        }
    }
}
