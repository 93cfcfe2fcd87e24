/*
 * Turns a requested personal-menu section into the matching checked flag. One flag is set per
 * call, and anything unrecognised falls back to the profile section.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Views;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class MyPageMenuControlViewModel
    {

#region # Binding Command Handlers #
#endregion # Binding Command Handlers #
        /// <summary>
        /// Only the flag that matches is set to true. The other flags are not cleared here, so they
        /// keep whatever values they already had.
        /// </summary>
        private void PersonalizeInfoSetting(PersonalizeInfo personalizeInfo)
        {
            switch (personalizeInfo)
            {
                case PersonalizeInfo.PersonalProfile:
                    IsCheckedPersonalProfile = true;
                    break;
                case PersonalizeInfo.PurchaseHistoryList:
                    IsCheckedPurchaseHistoryList = true;
                    break;
                case PersonalizeInfo.MyCouponList:
                    IsCheckedMyCouponList = true;
                    break;
                case PersonalizeInfo.WishList:
                    IsCheckedWishList = true;
                    break;
                case PersonalizeInfo.QnAList:
                    IsCheckedQnAList = true;
                    break;
                // Any value not listed above, such as a new enum member, opens the personal
                // profile tab.
                default:
                    IsCheckedPersonalProfile = true;
                    break;
            }
        }
    }
}
