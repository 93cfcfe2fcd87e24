using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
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
            /// <summary>
        /// The stores of the European Economic Area (their sign-up asks for the data-outside
        /// agreement).
        /// </summary>
        private static readonly HashSet<string> _eeaStores = new HashSet<string>
        {
            AXMLSTRING.GALSAREN.Austria, AXMLSTRING.GALSAREN.Belgium, AXMLSTRING.GALSAREN.Bulgaria,
            AXMLSTRING.GALSAREN.Croatia, AXMLSTRING.GALSAREN.Cyprus, AXMLSTRING.GALSAREN.CzechRepublic,
            AXMLSTRING.GALSAREN.Denmark, AXMLSTRING.GALSAREN.Estonia, AXMLSTRING.GALSAREN.Finland,
            AXMLSTRING.GALSAREN.France, AXMLSTRING.GALSAREN.Germany, AXMLSTRING.GALSAREN.Greece,
            AXMLSTRING.GALSAREN.Hungary, AXMLSTRING.GALSAREN.Ireland, AXMLSTRING.GALSAREN.Italy,
            AXMLSTRING.GALSAREN.Latvia, AXMLSTRING.GALSAREN.Lithuania, AXMLSTRING.GALSAREN.Luxembourg,
            AXMLSTRING.GALSAREN.Malta, AXMLSTRING.GALSAREN.Netherlands, AXMLSTRING.GALSAREN.Norway,
            AXMLSTRING.GALSAREN.Poland, AXMLSTRING.GALSAREN.Portugal, AXMLSTRING.GALSAREN.Romania,
            AXMLSTRING.GALSAREN.Slovakia, AXMLSTRING.GALSAREN.Slovenia, AXMLSTRING.GALSAREN.Spain,
            AXMLSTRING.GALSAREN.Sweden, AXMLSTRING.GALSAREN.UnitedKingdom
        };

        /// <summary>
        /// Android version of each API level, for the compatible OS shown and compared.
        /// </summary>
        private static readonly string[] _androidVersions =
        {
            "", "1.0", "1.1", "1.5", "1.6", "2.0", "2.0.1", "2.1", "2.2", "2.3", "2.3.3",
            "3.0", "3.1", "3.2", "4.0", "4.0.3", "4.1", "4.2", "4.3", "4.4"
        };

        public static bool IsEEACheck(string galsaren)
        {
            return galsaren != null && _eeaStores.Contains(galsaren);
        }

        /// <summary>
        /// The age a product's RestrictedAge names ("18", "18+", "19세"); 0 when it names none.
        /// </summary>
        public static int ParseAgeLimit(string restrictedAge)
        {
            if (string.IsNullOrEmpty(restrictedAge))
            {
                return 0;
            }

            string digits = new string(restrictedAge.Trim().TakeWhile(char.IsDigit).ToArray());
            int age;
            return int.TryParse(digits, out age) ? age : 0;
        }

        /// <summary>
        /// True when the product has an age limit, so the buyer's verified age must be checked.
        /// </summary>
        public static bool CheckAdultCertification(string restrictedAge)
        {
            return ParseAgeLimit(restrictedAge) > 0;
        }

        /// <summary>
        /// Apps for Me (the recommended list) is offered by every store but the global free one,
        /// once the store's common data is in.
        /// </summary>
        public static bool IsSmartAvailable()
        {
            return CommonResource.StoreCommon != null && !CommonResource.StoreCommon.IsGlobalFree;
        }

        /// <summary>
        /// A device name as the store knows it: without the trademark signs it is shown with.
        /// </summary>
        public static string GetRawPetName(string petName)
        {
            if (petName == null)
            {
                return string.Empty;
            }

            return petName.Replace("\u2122", string.Empty).Replace("\u00AE", string.Empty).Trim();
        }

        /// <summary>
        /// The platform (DevicePlatform) of the first device group in groupIdList (ids separated by
        /// ',', ';' or '|') that the store's device list holds; empty when none.
        /// </summary>
        public static string GetDevicePlatformFromDeviceGroupIdList(string groupIdList)
        {
            AStoreManager manager = AStoreStatic.AStoreManagerRef;
            if (string.IsNullOrEmpty(groupIdList) || manager == null)
            {
                return string.Empty;
            }

            foreach (string groupId in groupIdList.Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                foreach (AStoreDeviceGroup group in manager.DeviceGroupList)
                {
                    if (string.Equals(group.DeviceGroupId, groupId.Trim(), StringComparison.OrdinalIgnoreCase) && group.DeviceList != null)
                    {
                        AStoreDevice device = group.DeviceList.FirstOrDefault(d => !string.IsNullOrEmpty(d.DevicePlatform));
                        if (device != null)
                        {
                            return device.DevicePlatform;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The Android version of an API level ("8" gives "2.2"); empty for an unknown level.
        /// </summary>
        public static string ConvertAndroidApiVerToVersion(string apiVer)
        {
            int level;
            if (int.TryParse(apiVer, out level) && level > 0 && level < _androidVersions.Length)
            {
                return _androidVersions[level];
            }

            return string.Empty;
        }

        /// <summary>
        /// Compares an app's platform version with the device's: above 0 when the app needs a
        /// higher version, 0 when equal, below 0 when the device's is higher. An Android app's API
        /// level is turned into its version first; a version that can't be read counts as equal.
        /// </summary>
        public static int ComparePlatformVersion(string platform, string appPlatformVer, string devicePlatformVer)
        {
            string appVer = appPlatformVer;
            if (string.Equals(platform, "Android", StringComparison.OrdinalIgnoreCase) && appVer != null && appVer.IndexOf('.') < 0)
            {
                appVer = ConvertAndroidApiVerToVersion(appVer);
            }

            try
            {
                AStoreVersion app = new AStoreVersion(appVer);
                AStoreVersion device = new AStoreVersion(devicePlatformVer);
                if (app > device)
                {
                    return 1;
                }

                return app < device ? -1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// A product's ValidDate part ("yyyyMMddHHmmss", or a date and time the culture reads).
        /// </summary>
        public static DateTime ConvertValidDateToDateTime(string validDate)
        {
            DateTime result;
            if (DateTime.TryParseExact(validDate, new string[] { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ||
                DateTime.TryParse(validDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            return default(DateTime);
        }

        /// <summary>
        /// A download or install date as the properties window shows it; text that is no date is
        /// shown as it is.
        /// </summary>
        public static string GetParsingDate(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return string.Empty;
            }

            DateTime parsed = ConvertValidDateToDateTime(date);
            return parsed == default(DateTime) ? date : parsed.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The version of the host's SDK (Kies.Interface) that the plug-in runs on.
        /// </summary>
        public static string GetCurrentSdkVersion()
        {
            return typeof(Kies.Interface.Device.VolumeInfo).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// True when at least one of the terms can be paid by card (not only by phone message);
        /// a product without terms has nothing that stops it.
        /// </summary>
        public static bool CheckCanPurchaseByCreditCard(IEnumerable<TermPrice> termPrices)
        {
            if (termPrices == null || !termPrices.Any())
            {
                return true;
            }

            return termPrices.Any(tp => !tp.IsPsmsOnlyTier);
        }

        /// <summary>
        /// The banner rotation shows three banners: a list of one or two repeats them up to
        /// three; an empty list stays empty.
        /// </summary>
        public static BannerList GetTempBanner(BannerList bannerList)
        {
            List<Banner> banners = bannerList.Banners.ToList();
            if (banners.Count == 0)
            {
                return bannerList;
            }

            List<Banner> filled = new List<Banner>(banners);
            for (int i = 0; filled.Count < 3; i++)
            {
                filled.Add(banners[i % banners.Count]);
            }

            return new BannerList { Banners = filled };
        }
    }
}
