/*
 * Hosts the SignIn view in a layer popup. When the popup is closed with a named reason, it cancels
 * the step the sign-in was set to run next, then closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Dialogs;

namespace Kies.Plugin.AStore.ViewModels
{
    public sealed partial class SignInViewModel : LayerPopupViewModelBase
    {
        private UserControl _signInVM;

        protected override void Close(object param)
        {
            // A null or non-string parameter becomes empty, which skips the cancel step and only
            // closes.
            string closeCodeName = (param as string) ?? string.Empty;
            if (!string.IsNullOrEmpty(closeCodeName))
            {
                SignIn rootView = _signInVM as SignIn;
                if (rootView != null)
                {
                    switch (rootView.GetNextJobType())
                    {
                        case AStoreSignInNextJobType.Purchase:
                            {
                                string productID = rootView.GetPurchaseItemProductId();
                                // For a pending purchase, the product's download status item is
                                // removed.
                                Manager.RemoveDownloadStatusItemFromSignIn(productID);
                            }
                            break;
                        case AStoreSignInNextJobType.AddWishList:
                            {
                                // For a pending wish-list add, its callback is called with a
                                // default response built here, request id 0 and null state.
                                XDocument cancelXDoc = AStoreXmlUtil.CreateDefaultResponse("2A", string.Empty);
                                rootView.GetAddWishListCallback()(0, cancelXDoc, null);
                            }
                            break;
                    }
                }
            }

            base.Close(param);
        }

        public SignInViewModel(AStoreManagedArgs args)
        {
            _signInVM = new SignIn(Manager, args);
        }

        public UserControl SignInVM
        {
            get { return _signInVM; }
        }
    }
}
