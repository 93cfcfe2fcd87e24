/*
 * Reads values from the current user's registry under a fixed application key and three
 * store-specific subkeys. The static constructor opens all four keys once, read-only, the first
 * time the class is used. Each getter then reads from its cached key and returns null when that
 * key did not exist or the name has no value. The keys stay open for the life of the process and
 * are never reopened, so keys created after that first use are not seen.
 */
using Microsoft.Win32;
using Kies.Interface.Util;

namespace Kies.Plugin.StoreLib.Utils
{
    public static class StoreRegistryUtil
    {
        private const string REG_CURRENT_USER_KIES_KEY = @"Software\Quavilor\Kies2.0";
        /// <summary>
        /// Appending one of these public subkey constants to the base key gives the same path that
        /// the static constructor opens with a literal string.
        /// </summary>
        public const string REG_CURRENT_USER_KIES_SUBKEY_MUSICSTORE = @"\Plugin\MusicStore";
        public const string REG_CURRENT_USER_KIES_SUBKEY_EBOOKSTORE = @"\Plugin\EBookStore";
        public const string REG_CURRENT_USER_KIES_SUBKEY_VIDEOSTORE = @"\Plugin\VideoStore";

        private static RegistryKey _kiesDefaultRegKey;
        private static RegistryKey _musicStoreRegSubKey;
        private static RegistryKey _ebookStoreRegSubKey;
        private static RegistryKey _videoStoreRegSubKey;

        static StoreRegistryUtil()
        {
            _kiesDefaultRegKey = Registry.CurrentUser.OpenSubKey(REG_CURRENT_USER_KIES_KEY);
            _musicStoreRegSubKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\Plugin\MusicStore");
            _ebookStoreRegSubKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\Plugin\EBookStore");
            _videoStoreRegSubKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0\Plugin\VideoStore");
        }

        /// <summary>
        /// Reads only the base key and never looks in the store subkeys.
        /// </summary>
        public static object GetValue(string name)
        {
            if (_kiesDefaultRegKey != null)
                return _kiesDefaultRegKey.GetValue(name);

            return null;
        }

        public static object GetMusicStoreValue(string name)
        {
            if (_musicStoreRegSubKey != null)
                return _musicStoreRegSubKey.GetValue(name);

            return null;
        }

        public static object GetEBookStoreValue(string name)
        {
            if (_ebookStoreRegSubKey != null)
                return _ebookStoreRegSubKey.GetValue(name);

            return null;
        }

        public static object GetVideoStoreValue(string name)
        {
            if (_videoStoreRegSubKey != null)
                return _videoStoreRegSubKey.GetValue(name);

            return null;
        }
    }
}
