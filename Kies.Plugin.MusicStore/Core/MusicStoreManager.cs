using Kies.Interface.Framework;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// The music store core of a content provider's plug-in: the plug-in creates it with its
    /// provider info when it is constructed and destroys it when it is unloaded.
    /// </summary>
    public static class MusicStoreManager
    {
        public static PluginBase Plugin { get; private set; }
        public static ContentsProviderInfo CPInfo { get; private set; }

        public static void Create(PluginBase plugin, ContentsProviderInfo cpInfo)
        {
            Destroy();
            Plugin = plugin;
            CPInfo = cpInfo;
        }

        /// <summary>
        /// Disposes the provider info, which disposes its providers.
        /// </summary>
        public static void Destroy()
        {
            if (CPInfo != null)
            {
                CPInfo.Dispose();
            }
            CPInfo = null;
            Plugin = null;
        }
    }
}
