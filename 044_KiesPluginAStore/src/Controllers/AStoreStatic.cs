/*
 * Holds static state shared across the whole store plugin: the registry and GALSAREN values, a
 * free-store flag and the current manager reference. One call drops these references and disposes
 * the download manager.
 */
using System;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	public static class AStoreStatic
	{
        public static bool IsRegistryGALSAREN { get; set; }
        public static AStoreManager AStoreManagerRef { get; set; }

        // Current GALSAREN currently(last time of launch) assigned to USIM installed on MTP device. 
        public static String CurrentGALSAREN
        {
            get;
            set;
        }

        public static Boolean IsGlobalFreeStore
        {
            get;
            set;
        }
        
        public static void DisposeStaticReferencesAll()
		{
            AStoreManagerRef = null;
			DownloadManager.Dispose();
			ManagedViewModelBase.Manager = null;
		}
	}
}
