using System.Collections.Generic;
using Kies.Interface.Framework;
using Kies.Interface.StoreService;

namespace Kies.Common.StoreManager
{
    /// <summary>
    /// The host's register of store plug-ins (IStoreManager): each store plug-in registers itself
    /// under its store type, and other plug-ins reach it through its type.
    /// </summary>
    public class StoreManager : IStoreManager
    {
        private readonly Dictionary<StoreType, IPlugin> _storePlugins = new Dictionary<StoreType, IPlugin>();
        private readonly IPluginHost _pluginHost;

        public StoreManager(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;
        }

        public IPlugin FindStorePlugin(StoreType storeType)
        {
            IPlugin plugin;
            return _storePlugins.TryGetValue(storeType, out plugin) ? plugin : null;
        }

        /// <summary>
        /// A plug-in registered later under the same type takes the place of the earlier one.
        /// </summary>
        public bool RegisterStorePlugin(StoreType storeType, IPlugin plugin)
        {
            if (plugin == null)
                return false;
            _storePlugins[storeType] = plugin;
            return true;
        }

        public bool DeRegisterStorePlugin(StoreType storeType)
        {
            return _storePlugins.Remove(storeType);
        }

        /// <summary>
        /// False when no store of this type is registered or it refuses the message.
        /// </summary>
        public bool SendMessageToStorePlugin(StoreType storeType, object param)
        {
            IPlugin plugin = FindStorePlugin(storeType);
            return plugin != null && plugin.OnReceivePluginMessage(param);
        }

        public bool IsStoreAvailable(StoreType storeType)
        {
            IPlugin plugin = FindStorePlugin(storeType);
            return plugin != null && plugin.IsServiceAvailable;
        }
    }
}
