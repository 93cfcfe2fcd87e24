using System;
using System.Collections.ObjectModel;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Static hub that forwards download and install updates to two registered view models, the
    /// download status list and the my downloads list. Almost every method does nothing, or returns
    /// null, 0 or false, until both view models are set, so calls made before registration or after
    /// Dispose are dropped without error.
    /// </summary>
    public static partial class DownloadManager
    {

#region Register or Remove View Model
#endregion
#region Add Download Item from manage download
#endregion
#region Update From AStoreManager, GalaxyApplication, Kies2WrapperAdvanced
#endregion
#region Remove Item
#endregion
#region Download Complete From Non-Connected Device
#endregion
#region Refresh MyDownloads Count
#endregion
#region Get Item or ItemIndex
#endregion
#region Get or Set Count of List Given Type
        #endregion

        #region Send Notify Event to ViewModel
        /// <summary>
        /// Only needs the status list to be registered. Calling it with DownloadStatus before
        /// registration or after Dispose does nothing. Other types do nothing.
        /// </summary>
        public static void OnModelChanged(DownloadManagerType type)
        {
            if (type == DownloadManagerType.DownloadStatus && DownloadStatusViewModel != null)
            {
                DownloadStatusViewModel.OnModelChanged();
            }
        }

#endregion
#region Insert HashCode to DownloadItem
#endregion
    }
}
