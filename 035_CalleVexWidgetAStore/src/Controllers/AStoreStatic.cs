/*
 * Holds process-wide static references shared across the store widget: the manager, a settings
 * string and a free-store flag. DisposeStaticReferencesAll releases the manager, the download
 * manager and the view-model manager together.
 */
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Controllers
{
    public static class AStoreStatic
    {
        public static AStoreManager AStoreManagerRef
        {
            get;
            set;
        }

        public static string CurrentGALSAREN
        {
            get;
            set;
        }

        public static bool IsGlobalFreeStore
        {
            get;
            set;
        }

        #region Public

        /// <summary>
        /// Clears the shared references and disposes the download manager, so anything that reads
        /// them afterwards sees null until they are assigned again.
        /// </summary>
        public static void DisposeStaticReferencesAll()
        {
            AStoreManagerRef = null;
            DownloadManager.Dispose();
            ManagedViewModelBase.Manager = null;
        }
        #endregion
    }
}
