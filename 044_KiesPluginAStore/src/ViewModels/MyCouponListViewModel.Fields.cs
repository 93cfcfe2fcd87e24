/*
 * Declares the coupon list view model's data field and three command fields, for list paging,
 * registering a coupon and viewing eligible items. No code here creates or uses them.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class MyCouponListViewModel
    {

#region Private/Protected
        /// <summary>
        /// Starts as null; nothing here assigns it.
        /// </summary>
        private CouponList couponList;

        /// <summary>
        /// These three command fields stay null until code elsewhere creates them.
        /// </summary>
        RelayCommand listPagingChangedCommand;
        RelayCommand registerCouponCommand;
        RelayCommand viewEligibleItemsCommand;

#endregion
#region Public Member - Properties
#endregion
#region Constructor and Destructor and Init
#endregion
#region Command

        #endregion
    }

}
