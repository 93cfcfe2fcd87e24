/*
 * Gives PromotionViewModel an empty public parameterless constructor, so creating one runs only
 * field initializers and base construction.
 */
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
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
