using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// The store's small helpers: download item states, web links, the plug-in's version, the
    /// start request's random key and this PC's address for the purchase completion.
    /// </summary>
    public static class AStoreUtil
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// True while an item is on its way: waiting, downloading, being put on the phone or
        /// installed there.
        /// </summary>
        public static bool IsActiveItem(SideLoadingStatus status)
        {
            return status == SideLoadingStatus.Ready
                || status == SideLoadingStatus.Download
                || status == SideLoadingStatus.Sideloading
                || status == SideLoadingStatus.Install;
        }

        /// <summary>
        /// Opens url in the default web browser.
        /// </summary>
        public static void LaunchWebUrl(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsValidUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The version of this plug-in's assembly, e.g. "2.1.0.0".
        /// </summary>
        public static string GetCurrentPluginVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// A random number from min to max, both included.
        /// </summary>
        public static int GetRandomNumInt(int min, int max)
        {
            lock (_random)
            {
                return _random.Next(min, max + 1);
            }
        }

        /// <summary>
        /// This PC's first IPv4 address, or an empty string when it has none.
        /// </summary>
        public static string GetIPAddress()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Each word with a capital first letter and the rest in lower case, e.g. "ANDROID" gives
        /// "Android".
        /// </summary>
        public static string ConvertStringToTitleCase(string text)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
        }
    }
}
