/*
 * Adds a private products field to the partial SubProductListViewModel; the named regions in this
 * part contain no code.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SubProductListViewModel
    {

        /// <summary>
        /// Typed as IEnumerable&lt;Product&gt;, so any product sequence can be stored here, not
        /// only a collection.
        /// </summary>
        private IEnumerable<Product> products;

#region Best Products
#endregion
#region Initializaitons
#endregion
#region implementaion
#region Data Binding
#endregion
#endregion
#region OnDetailView
#endregion
#region Sorting, Filtering
        #endregion
    }
}
