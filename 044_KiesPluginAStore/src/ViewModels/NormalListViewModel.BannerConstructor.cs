/*
 * Adds a NormalListViewModel constructor for list pages opened from a banner. It passes the title
 * to the base constructor, keeps the banner request arguments as the current argument, and hides
 * the paging and list-setting controls.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /*
        목록 뷰 ( AStoreNormalListViewControl ) 에서 사용
     */
    public partial class NormalListViewModel
    {

#region # UI Event Callbacks #
#endregion # UI Event Callbacks #
#region # Binding Properties #
#endregion # Binding Properties #
#region # Binding Variables #
#endregion # Binding Variables #
#region # Constructors #

        /// <summary>
        /// 배너에서 넘어온 목록 페이지를 위해 만들었으니 수정 불가
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageTitle"></param>
        public NormalListViewModel(AStoreBannerProductListRequestArgs args, string pageTitle) : base(pageTitle)
        {
            _currentArgument = args;
            // Both visibilities are set after the base constructor has run, so they override
            // anything it assigned.
            PagingControlVisibility = Visibility.Collapsed;
            ListSettingControlVisibility = Visibility.Collapsed;
        }

#endregion # Constructors #
#region # Command Handlers #

        #endregion # Command Handlers #
    }
}
