/*
 * Object exposed to other processes through .NET remoting. Each call runs its work on the WPF
 * dispatcher with a blocking Invoke, so the caller waits until the UI thread finishes.
 * NormalTermination tells the plugin host to terminate. SendAStoreEvent reads the type and id
 * values from a registry key and clears the nation, type and id values. It then forwards the
 * nation code with the values it read to the store plugin.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using Kies.Interface.Framework;
using Kies.Interface.StoreService;

namespace Kies
{
    /// <summary>
    /// 외부 프로세스에서 호출하는 Remoting 객체
    /// </summary>
    internal class RemotingObj : MarshalByRefObject
    {
        /// <summary>
        /// Value names read and cleared under the key path in _ASTORE_REGISTRY_MARKETINGWEB.
        /// </summary>
        private readonly string _ASTORE_REGKEY_NATION = "nation";
        private readonly string _ASTORE_REGKEY_TYPE = "type";
        private readonly string _ASTORE_REGKEY_ID = "id";
        /// <summary>
        /// Full path including the hive name, which is the form Registry.GetValue and
        /// Registry.SetValue take.
        /// </summary>
        private readonly string _ASTORE_REGISTRY_MARKETINGWEB = "HKEY_CURRENT_USER\\SOFTWARE\\JavaSoft\\Prefs\\appket\\ms";

        public RemotingObj()
        {
        }

        public void NormalTermination()
        {
            // Invoke is used rather than BeginInvoke, so the remote caller returns only after
            // termination has been requested.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                IPluginHost pluginHost = ((App)Application.Current).PluginHost;
                pluginHost.NormalTerminate();
            }));
        }

        public void SendAStoreEvent(string nationCode)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                IPluginHost pluginHost = ((App)Application.Current).PluginHost;
                if (pluginHost != null)
                {
                    string type = string.Empty;
                    string id = string.Empty;
                    try
                    {
                        // Registry.GetValue returns null when the key does not exist, and the
                        // as-cast gives null for a value that is not a string. Any exception
                        // resets both values to empty.
                        type = Registry.GetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_TYPE, string.Empty) as string;
                        id = Registry.GetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_ID, string.Empty) as string;
                    }
                    catch
                    {
                        type = string.Empty;
                        id = string.Empty;
                    }

                    AStoreMarketingWebEventArgs args = new AStoreMarketingWebEventArgs(nationCode, type, id);

                    try
                    {
                        // The values are cleared after being read so the same values are not sent
                        // again. Failures are ignored and the event is still sent.
                        Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_NATION, string.Empty);
                        Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_TYPE, string.Empty);
                        Registry.SetValue(_ASTORE_REGISTRY_MARKETINGWEB, _ASTORE_REGKEY_ID, string.Empty);
                    }
                    catch
                    {
                    }

                    // Sent even when the registry read failed, in which case type and id are empty
                    // strings.
                    pluginHost.StoreManager.SendMessageToStorePlugin(StoreType.App, args);
                }
            }));
        }
    }
}
