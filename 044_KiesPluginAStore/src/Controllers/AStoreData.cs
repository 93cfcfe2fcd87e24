/*
 * Declares three exception types that carry only a message, with AStoreCloseException also taking
 * an inner exception. Also declares AStoreStatic, a static holder of process-wide values: the
 * manager reference and three store flags that any code can read or replace at any time.
 */
using System;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStoreCloseException : Exception
    {
        public AStoreCloseException() { }
        public AStoreCloseException(string message)   : base(message) { }
        public AStoreCloseException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class AStoreSessionException : Exception
    {
        public AStoreSessionException() { }
        public AStoreSessionException(string message) : base(message) { }
    } 

    public sealed class AStoreParsingException : Exception
    {
        public AStoreParsingException() { }
        public AStoreParsingException(string message) : base(message) { }
    }

    /// <summary>
    /// Its members are global mutable state shared by every caller, and nothing here sets them
    /// apart from DisposeStaticReferencesAll.
    /// </summary>
    public static class AStoreStatic
    {
        public static bool IsRegistryGALSAREN { get; set; }
        public  static AStoreManager AStoreManagerRef { get; set; }
        
        // Global Freestore Package
        public static string CurrentGALSAREN { get; set; }

        // Global Freestore Package
        public static bool IsGlobalFreeStore { get; set; }

        /// <summary>
        /// Clears only the manager references and disposes DownloadManager. IsRegistryGALSAREN,
        /// CurrentGALSAREN and IsGlobalFreeStore keep their values.
        /// </summary>
        public static void DisposeStaticReferencesAll()
        {
            AStoreManagerRef = null;
            // Runs between the two null assignments, so if Dispose throws,
            // ManagedViewModelBase.Manager keeps its previous value.
            DownloadManager.Dispose();
            ManagedViewModelBase.Manager = null;
        }
    }
}
