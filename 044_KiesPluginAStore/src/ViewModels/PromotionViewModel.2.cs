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
    public partial class PromotionViewModel
    {

        #region Constructor, Destructor
        public PromotionViewModel()
        {
        }

#endregion
#region Event Handler

        #endregion


    }
}
