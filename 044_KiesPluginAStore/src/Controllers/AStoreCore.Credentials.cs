/*
 * Exposes the user's cached e-mail and password as read-write properties that pass straight
 * through to the registry engine, so this class keeps no copy of its own and every get or set
 * reaches that engine. CurrentUserPW is stored separately and can only be assigned inside the
 * class, so it can differ from the cached password. A protected helper lets derived classes
 * recount pending updates and not-installed items by handing the stored purchase-history XML to
 * the local data engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {

#region Service Callback
#region Common
#region Main Page
#endregion
#region Product Detail
#endregion
#region Category
#endregion
#region New
#endregion
#region Featured
#endregion
#region Banner
#endregion
#region Purchage History
#endregion
#region QNA
#endregion
#region Search Result
#endregion
#region Settings
#endregion
#region My Wish List
#endregion
#region Coupon
#endregion
#region Purchase / Download
#endregion
#region Select Phone
#endregion
#region Others
#endregion
#region Notification
#endregion
#region Default
#endregion
#endregion
#endregion
#region IDisposable Members
#endregion
#region Properties

        /// <summary>
        /// Gets the cached user e-mail address.
        /// </summary>
        public string UserEmail
        {
            get
            {
                return this._registryEngine.CachedEmail;
            }
            // Setting writes straight to the registry engine, so a later get returns whatever that
            // engine now holds rather than a value kept here.
            set
            {
                this._registryEngine.CachedEmail = value;
            }
        }

        /// <summary>
        /// Gets the cached user password.
        /// </summary>
        public string UserPassword
        {
            get
            {
                return this._registryEngine.CachedPassword;
            }
            // As with UserEmail, the setter adds no checks of its own and forwards the value
            // unchanged.
            set
            {
                this._registryEngine.CachedPassword = value;
            }
        }

        /// <summary>
        /// Gets the current server user password.
        /// This may not be always same to the cached password.
        /// </summary>
        public string CurrentUserPW
        { get; private set; }

#endregion
#region Protected methods

        /// <summary>
        /// Refreshes the update and not-installed count from local data
        /// </summary>
        protected void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, string imei = "", string emailId = "")
        {
            // Both counts come from the local data engine; imei and emailId are passed through as
            // given, along with the purchase-history XML this class holds.
            this._localDataEngine.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount, this._updatedPurchaseHistoryListXML, imei, emailId);
        }

        #endregion
    }
}
