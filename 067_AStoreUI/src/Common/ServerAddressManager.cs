/*
 * Works out the store server host name and saves it in the widget's registry key. A "nation" value
 * left in the HKCU Java prefs key takes priority: it becomes "<nation>-ms.appstore.example", is
 * saved, and is then cleared so it applies only once. Otherwise the saved ServerAddr is reused. If
 * there is none, one is built from the Region value and saved. ServerAddrStr is separate static
 * storage that GetCurrentServerAddr neither reads nor writes.
 */
using System;
using Microsoft.Win32;

namespace AStoreUI.Common
{
    public static class ServerAddressManager
    {
        private static string m_serverAddr;

        public static string ServerAddrStr
        {
            get
            {
                return m_serverAddr;
            }
            set
            {
                m_serverAddr = value;
            }
        }

        public static string GetCurrentServerAddr()
        {
            // check country
            string nationStr = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\JavaSoft\Prefs\appket\ms", "nation", "") as string;
            if (!string.IsNullOrEmpty(nationStr))
            {
                string serverAddrStr;
                // The nation is lowercased, so "DE" becomes "de-ms.appstore.example".
                serverAddrStr = nationStr.ToLower() + "-ms.appstore.example";
                CalleVex.Common.Util.RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.AStore.AStoreWidget", "ServerAddr", serverAddrStr);
                // clear nation from registry
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\JavaSoft\Prefs\appket\ms", "nation", "");
                return serverAddrStr;
            }

            // check \Widgets\CalleVex.Widget.AStore.AStoreWidget to retrieve the last ServerAddr
            string addr = CalleVex.Common.Util.RegistryManager.GetData(@"\Widgets\CalleVex.Widget.AStore.AStoreWidget", "ServerAddr");
            // Only an empty or missing saved address falls back to Region, so a saved address wins
            // on every call after the first.
            if (string.IsNullOrEmpty(addr))
            {
                // check Region
                string country = CalleVex.Common.Util.RegistryManager.GetData(@"", "Region");
                if (string.IsNullOrEmpty(country))
                {
                    addr = "uk-ms.appstore.example";
                }
                else
                {
                    // The comparison is case-insensitive: "GB" and "gb" both give
                    // "uk-ms.appstore.example". An empty Region also falls back to the uk host.
                    if (country.ToLower() == "gb")
                        country = "uk";
                    addr = country.ToLower() + "-ms.appstore.example";
                }
                CalleVex.Common.Util.RegistryManager.SetValue(@"\Widgets\CalleVex.Widget.AStore.AStoreWidget", "ServerAddr", addr);
            }
            return addr;
        }
    }
}
